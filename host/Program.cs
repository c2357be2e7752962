/*
 * Runs the game from standard input. It reads --seed and --save, points the persistent data path
 * at the save folder, registers the scene builders, loads scene 0, and then runs one text command
 * per line until input ends or "quit" is read. Each command injects simulated input or platform
 * events and then advances the engine with Engine.Step, so the next command sees the result. Press
 * reaches a target through the Scenes.Buttons wiring list or by reflecting over live components,
 * and Show prints the open menus and labelled objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: plays the engine's player and the device. Loads scene 0, then reads one command a line.
public static class Program
{
	public static void Main(string[] args)
	{
		string save = "./save";
		// The loop stops one short of the end so that a flag always has a value after it, and a
		// trailing "--seed" with no value is ignored. For example, {"--seed","7"} seeds Random
		// with 7 before any scene is built.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
			else if (args[i] == "--save") save = args[++i];
		}
		// The folder must exist before anything writes saves under the persistent data path.
		Directory.CreateDirectory(save);
		Application.persistentDataPath = save;
		// Builders must be registered before LoadScene(0), or scene 0 has nothing to build.
		Scenes.Register();
		SceneManager.LoadScene(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Text after '#' is a comment, so "wait 2 # settle" becomes "wait 2". Blank results
			// are skipped, and each kept command is echoed with "> " so that output lines up with
			// input.
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			if (!Run(line)) break;
		}
	}

	// Runs one command; false on quit.
	public static bool Run(string line)
	{
		// Main passes only trimmed, non-empty lines, so words[0] exists and is a prefix of line.
		// arg is the rest of the line, trimmed, so arguments with spaces keep them.
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string arg = line.Length > words[0].Length ? line.Substring(words[0].Length).Trim() : "";
		switch (words[0])
		{
			// Seconds are parsed with a dot decimal in any culture, as in "wait 1.5".
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "tap": Input.SimulateTouch(new Vector2(540, 960)); Engine.Step(); break;
			case "swipe":
				// A direction becomes a 400 offset on one axis, with up as positive y. "left"
				// starts at (540,960) and ends at (140,960). Any other word gives a touch that
				// ends where it began.
				float dx = arg == "left" ? -400 : arg == "right" ? 400 : 0, dy = arg == "up" ? 400 : arg == "down" ? -400 : 0;
				Input.SimulateTouch(new Vector2(540, 960)); Engine.Step();
				Input.SimulateTouch(new Vector2(540 + dx, 960 + dy), TouchPhase.Ended); Engine.Step(); break;
			case "key":
				// "back" maps to Escape. Anything else must name a KeyCode, case-insensitively, or
				// Enum.Parse throws. Two frames follow the key.
				Input.SimulateKey(arg.ToLower() == "back" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.Step(); Engine.Step(); break;
			case "button": Input.SimulateButton(arg); Engine.Step(); break;
			case "press": Press(words); Engine.Step(); break;
			case "show": Show(arg); break;
			// Pause sends both pause and focus loss, and resume sends the reverse, each followed
			// by one frame.
			case "pause": Engine.SendApplicationPause(true); Engine.SendApplicationFocus(false); Engine.Step(); break;
			case "resume": Engine.SendApplicationPause(false); Engine.SendApplicationFocus(true); Engine.Step(); break;
			// The second argument tells SimulateRoomActive whether this side hosts: true for
			// room-host, false for room-join.
			case "room-host": GooglePlayRTM.SimulateRoomActive(arg, true); Engine.Step(); break;
			case "room-join": GooglePlayRTM.SimulateRoomActive(arg, false); Engine.Step(); break;
			case "recv": GooglePlayRTM.SimulateData(arg); Engine.Step(); break;
			case "leave": GooglePlayRTM.SimulateOpponentLeft(); Engine.Step(); break;
			case "invite": GooglePlayInvitationManager.SimulateInvitation(arg); Engine.Step(); break;
			// Any answer other than "yes" counts as no.
			case "answer": AndroidDialog.SimulateAnswer(arg == "yes"); Engine.Step(); break;
			case "quit": return false;
			// An unknown command is reported and the loop continues.
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
		return true;
	}

	// press Type.Method [args]: the wired button's onClick, else the public method by reflection.
	static void Press(string[] words)
	{
		// The name splits at its last dot, so "MenuMain.ClickPlay" gives type "MenuMain" and
		// method "ClickPlay". With no dot, dot is -1 and both type and method are the whole name.
		string name = words.Length > 1 ? words[1] : "";
		int dot = name.LastIndexOf('.');
		string type = dot > 0 ? name.Substring(0, dot) : name, method = name.Substring(dot + 1);
		// The UI camera switched to 2D events (the purchase overlay) hits none of the 3D UI: no touch gets through.
		if (UnityEngine.Object.FindObjectsOfType<UICamera>().Any(c => c.eventType == UICamera.EventType.UI_2D)) { Console.WriteLine("press: touches blocked"); return; }
		// Wired buttons are tried first, so a press runs the same onClick a tap would. If matching
		// buttons exist but none is active, wired stays true and the reflection fallback is
		// skipped.
		bool wired = false;
		foreach (Scenes.Wired b in Scenes.Buttons)
		{
			if (b.Target == null || b.Button == null || b.Target.GetType().Name != type || b.Method != method) continue;
			wired = true;
			if (b.Button.gameObject.activeInHierarchy)
			{
				EventDelegate.Execute(b.Button.onClick);
				return;
			}
		}
		if (wired) { Console.WriteLine("press: no active " + name); return; }
		// The fallback calls the first active component whose type name matches and that has a
		// public instance method with that name and as many parameters as extra words. It iterates
		// a snapshot of Engine.Objects.
		foreach (GameObject go in Engine.Objects.ToList())
		{
			if (go == null || !go.activeInHierarchy) continue;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c == null || c.GetType().Name != type) continue;
				MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == words.Length - 2);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				// Each extra word is converted to its parameter's type. For example, "press
				// Hud.RefreshScore 12 true" passes 12 and true.
				for (int i = 0; i < ps.Length; i++) args[i] = Parse(words[i + 2], ps[i].ParameterType);
				m.Invoke(c, args);
				return;
			}
		}
		Console.WriteLine("press: no active " + name);
	}

	/// <summary>
	/// Enums match by name case-insensitively and floats use the invariant culture. Everything else
	/// goes through Convert.ChangeType, which throws when the text does not fit the type.
	/// </summary>
	static object Parse(string s, Type t)
	{
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Builds the slash-separated path from the root down, e.g. "UI Root/MenuMain/BtnPlay".
	/// </summary>
	static string Path(Transform t)
	{
		string p = t.gameObject.name;
		for (Transform q = t.parent; q != null; q = q.parent) p = q.gameObject.name + "/" + p;
		return p;
	}

	/// <summary>
	/// Prints at most two decimals per axis, e.g. (0,0,-9).
	/// </summary>
	static string V(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##})", v.x, v.y, v.z);
	}

	// show [NAME]: open menus, then active objects with a label (all objects under NAME).
	static void Show(string name)
	{
		// Null entries are dropped once, so both passes see the same list.
		List<GameObject> all = Engine.Objects.Where(g => g != null).ToList();
		List<string> open = new List<string>();
		foreach (GameObject go in all)
			foreach (MenuBase m in go.GetComponents<MenuBase>())
				if (m != null && m.IsActive) open.Add(m.GetType().Name);
		// A menu counts as open when its MenuBase reports IsActive. The time scale is appended
		// only when it differs from 1.
		Console.WriteLine("menu: " + string.Join(" ", open) + (Time.timeScale != 1f ? " (timeScale " + Time.timeScale + ")" : ""));
		foreach (GameObject go in all)
		{
			if (!go.activeInHierarchy) continue;
			string path = Path(go.transform);
			// Wrapping the path in slashes matches whole segments only: "Btn" does not match
			// "BtnPlay", while "MenuMain" matches everything under it, and "MenuMain/BtnPlay" also
			// works.
			if (name.Length > 0 && !("/" + path + "/").Contains("/" + name + "/")) continue;
			string extra = "";
			UILabel lab = go.GetComponent<UILabel>();
			if (lab != null) extra += " \"" + lab.text + "\"";
			TextMesh tm = go.GetComponent<TextMesh>();
			if (tm != null && !string.IsNullOrEmpty(tm.text)) extra += " \"" + tm.text + "\"";
			PadButton pad = go.GetComponent<PadButton>();
			if (pad != null) extra += pad.IsActive ? " [button, focus]" : " [button]";
			Timer timer = go.GetComponent<Timer>();
			// Prints the line's world z and a window running from the rect's z to that z plus its
			// y scale. A rect at z 2 with y scale 0.5 gives [2,2.5].
			if (timer != null)
				extra += string.Format(CultureInfo.InvariantCulture, " timer line z={0:0.##} window z=[{1:0.##},{2:0.##}]",
					timer.TransLine.position.z, timer.TransRect.position.z, timer.TransRect.position.z + timer.TransRect.localScale.y);
			// Without a filter, only objects with some detail are listed. With a filter, every
			// active match is printed.
			if (extra.Length == 0 && name.Length == 0) continue;
			Console.WriteLine(path + " " + V(go.transform.position) + extra);
		}
	}
}
