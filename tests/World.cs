using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a fresh engine world the way the start program does, and drives it with the same commands.
static class World
{
	public static string Save;

	public static void Start(int seed = 1, string save = null)
	{
		Engine.Reset();
		Save = save ?? Directory.CreateTempSubdirectory("tennis").FullName;
		Application.persistentDataPath = Save;
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Run(6);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
	}

	// Runs the commands and returns what the game printed meanwhile.
	public static string Output(params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { Do(commands); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}

	// Runs a step as on a device of that culture (de-DE: a comma is the decimal mark).
	public static void InCulture(string culture, Action step)
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		try { step(); }
		finally { CultureInfo.CurrentCulture = old; }
	}

	public static SaveData Data => PersistenceData.Instance.SaveData;

	public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>(true)[0];

	public static bool IsOpen<T>() where T : MenuBase => Get<T>().IsActive;

	static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	// The moving timer whose line is in its rect (in the middle fifth when perfect), or null.
	static Timer Ready(bool perfect)
	{
		foreach (Timer t in UnityEngine.Object.FindObjectsOfType<Timer>())
		{
			if (!Field<bool>(t, "move")) continue;
			float z = t.TransLine.position.z, r = t.TransRect.position.z, h = Field<float>(t, "height");
			float lo = perfect ? r + h * 0.45f : r + h * 0.05f, hi = perfect ? r + h * 0.55f : r + h * 0.95f;
			if (z > lo && z < hi) return t;
		}
		return null;
	}

	// Runs frames until a timer is ready, then taps; false if none came within the time.
	public static bool TapInTime(float seconds = 10f, bool perfect = false)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (Ready(perfect) != null)
			{
				Do("tap");
				return true;
			}
			Engine.Step();
		}
		return false;
	}
}
