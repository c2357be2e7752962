// Stand-in for the Unity engine: inert components that only keep their state, and the attributes.
using System;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>
		/// Play has an empty body here, while Unity's Animator.Play switches the animator to the
		/// named state.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
		public void Play(int stateNameHash, int layer = -1) { }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Empty here, while Unity's ParticleSystem.Play starts emission.
		/// </summary>
		public void Play() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public bool flipX;
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f, time = 5f;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
	}

	public class Camera : Behaviour
	{
		public float depth;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
