using System;
using System.Collections.Generic;
using UnityEngine;

// Back key: only the newest listener runs.
public static class HardwareButtonService
{
	private class Runner : MonoBehaviour
	{
		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && listeners.Count > 0)
			{
				listeners[listeners.Count - 1]();
			}
		}
	}

	private static List<Action> listeners = new List<Action>();

	private static Runner runner;

	public static void AddListener(Action listener)
	{
		if (runner == null)
		{
			// A new runner means a fresh engine world: the old listeners are gone with it.
			listeners.Clear();
			GameObject go = new GameObject("HardwareButtonService");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public static void RemoveListener(Action listener)
	{
		listeners.Remove(listener);
	}
}
