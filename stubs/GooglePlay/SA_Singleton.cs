// Stand-in for the Android native plug-in's singleton base (SA_Singleton<T>): a lazily created plain instance, dropped on engine reset.
using System;
using System.Reflection;
using UnityEngine;

public class SA_Singleton<T> where T : class, new() {
	static T instance;
	static SA_Singleton() { Engine.Resetting += () => instance = null; }
	public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
}

// Shared by the stand-ins: clears every static delegate (event) of a type, and runs extra clean-up, when the engine resets.
internal static class StandIn {
	public static void ClearOnReset(Type t, Action more = null) {
		Engine.Resetting += () => {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			if (more != null) more();
		};
	}
}
