// Stand-in for the Unity engine: time, input, screen, application, logging, JSON and small statics.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		internal static double scaled;
		public static float deltaTime => Engine.FrameStep * timeScale;
		public static float unscaledDeltaTime => Engine.FrameStep;
		public static int frameCount => Engine.FrameCount;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape, Return, Space, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		static List<Touch> nextTouches = new List<Touch>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), upNext = new HashSet<KeyCode>();
		static HashSet<string> nextButtons = new HashSet<string>(), buttons = new HashSet<string>();
		static Touch[] current = new Touch[0];

		public static Touch[] touches => current;
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetButtonDown(string name) => buttons.Contains(name);

		public static void SimulateTouch(Vector2 pixelPos, TouchPhase phase = TouchPhase.Began) => nextTouches.Add(new Touch { position = pixelPos, phase = phase });
		public static void SimulateKey(KeyCode k) => nextDown.Add(k);
		public static void SimulateButton(string name) => nextButtons.Add(name);

		internal static void BeginFrame()
		{
			current = nextTouches.ToArray(); nextTouches.Clear();
			(down, nextDown) = (nextDown, down);
			(up, upNext) = (upNext, up);
			// A key reads as released exactly one frame after its simulated press, because the
			// next BeginFrame swaps this set into up; in Unity, key up comes from the real release
			// of the key.
			upNext.UnionWith(down);
			(buttons, nextButtons) = (nextButtons, buttons);
		}

		internal static void EndFrame()
		{
			current = new Touch[0]; down.Clear(); up.Clear(); buttons.Clear();
		}

		internal static void Clear()
		{
			EndFrame(); nextTouches.Clear(); nextDown.Clear(); upNext.Clear(); nextButtons.Clear();
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeRight, AutoRotation }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int height = 1920;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait = true, autorotateToPortraitUpsideDown;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum SystemLanguage { English, French, German, Italian, Spanish, Portuguese, Russian, Japanese, Korean, Chinese }

	public static class Application
	{
		public static string persistentDataPath = "./save";
		public static string version = "1.0";
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		/// <summary>
		/// Only prints the URL, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
		public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers = { ti => {
					if (ti.Kind != JsonTypeInfoKind.Object) return;
					for (int i = ti.Properties.Count - 1; i >= 0; i--)
						if (!(ti.Properties[i].AttributeProvider is System.Reflection.FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute), false))
							ti.Properties.RemoveAt(i);
				} }
			}
		};
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the sphere in the scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
