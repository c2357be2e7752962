using UnityEngine;

/// <summary>
/// Finds the object in the scene (inactive included) and caches it; creates one only when none exists and create is asked.
/// </summary>
public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get { return GetInstance(true); }
	}

	public static T GetInstance(bool create)
	{
		if (instance != null)
			return instance;
		T[] found = FindObjectsOfType<T>(true);
		if (found.Length > 0)
			instance = found[0];
		else if (create)
			instance = new GameObject(typeof(T).Name).AddComponent<T>();
		return instance;
	}
}
