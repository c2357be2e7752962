// Stand-in for the Unity engine: the player loop (lifecycle, Invoke, coroutines, scenes) run by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int ran;
		internal bool done;
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int frame = Engine.FrameCount;
		public string text = "";
		/// <summary>
		/// The url is ignored here: unlike Unity, nothing is downloaded, text stays empty, and the
		/// request counts as done one frame after it is made.
		/// </summary>
		public WWW(string url) { }
		public override bool keepWaiting => Engine.FrameCount <= frame;
		public void Dispose() { }
	}

	public static class Engine
	{
		public const float FrameStep = 1f / 60f;
		public static int FrameCount;
		public static bool Building;
		public static event Action Resetting;

		internal static List<GameObject> all = new List<GameObject>();
		internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int pendingScene = -1;
		internal static bool inStep;

		class Invocation { public MonoBehaviour mb; public MethodInfo m; public double due; public float rate; public bool cancelled; }
		class Deferred { public int due; public Action action; }
		static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Deferred> later = new List<Deferred>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed).ToArray();

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step();
		}

		public static void Step()
		{
			inStep = true;
			FrameCount++;
			Time.scaled += Time.deltaTime;
			Input.BeginFrame();
			var mbs = all.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (var mb in mbs)
				if (!mb.started && Runs(mb)) { mb.started = true; Magic(mb, "Start"); }
			foreach (var mb in mbs) if (mb.started && Runs(mb)) Magic(mb, "Update");
			foreach (var mb in mbs) if (mb.started && Runs(mb)) Magic(mb, "LateUpdate");

			// Coroutines resume here, after LateUpdate, whereas Unity resumes coroutines that
			// yield null after Update and before LateUpdate.
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);

			foreach (var inv in invokes.ToArray())
			{
				if (inv.cancelled) continue;
				if (inv.mb.destroyed) { inv.cancelled = true; continue; }
				if (Time.scaled + 1e-6 < inv.due) continue;
				if (inv.rate > 0) inv.due += inv.rate; else inv.cancelled = true;
				Call(inv.mb, inv.m, null);
			}
			invokes.RemoveAll(i => i.cancelled);

			foreach (var d in later.ToArray())
			{
				if (FrameCount < d.due) continue;
				later.Remove(d);
				try { d.action(); } catch (Exception e) { LogException(e); }
			}
			Input.EndFrame();
			inStep = false;
			if (pendingScene >= 0) LoadScene(pendingScene);
		}

		public static void Later(int frames, Action a) => later.Add(new Deferred { due = FrameCount + Math.Max(frames, 1), action = a });

		public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);
		public static void SendApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
		static void Broadcast(string name, bool arg)
		{
			foreach (var mb in all.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
			{
				var m = Method(mb.GetType(), name, 1);
				if (m != null && mb.awoken && !mb.destroyed) Call(mb, m, new object[] { arg });
			}
		}

		public static void Reset()
		{
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			all.Clear(); invokes.Clear(); coroutines.Clear(); later.Clear(); scenes.Clear();
			pendingScene = -1; Building = false; inStep = false; FrameCount = 0;
			Time.timeScale = 1f; Time.scaled = 0;
			Input.Clear();
			Screen.orientation = ScreenOrientation.Portrait;
			Resetting?.Invoke();
		}

		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

		internal static void LoadScene(int index)
		{
			if (inStep) { pendingScene = index; return; }
			pendingScene = -1;
			foreach (var g in all.Where(g => !g.destroyed && g.transform.parent == null && !g.keep).ToArray()) Destroy(g);
			if (!scenes.TryGetValue(index, out var builder)) { Debug.LogError("Scene " + index + " is not registered"); return; }
			Building = true;
			try { builder(); } catch (Exception e) { LogException(e); } finally { Building = false; }
			Activate(all.Where(g => !g.destroyed && g.transform.parent == null && g.active).ToList());
		}

		// Awake for every behaviour reached (first activation), then OnEnable for the enabled ones.
		internal static void Activate(List<GameObject> roots)
		{
			var gos = new List<GameObject>();
			void Reach(GameObject g) { gos.Add(g); foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.active) Reach(ch.gameObject); }
			foreach (var r in roots) Reach(r);
			var mbs = gos.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (var mb in mbs)
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.awoken = true; Magic(mb, "Awake"); }
			foreach (var mb in mbs) EnabledChanged(mb);
		}

		internal static void Activate(MonoBehaviour mb)
		{
			mb.awoken = true;
			Magic(mb, "Awake");
			EnabledChanged(mb);
		}

		static void Deactivate(GameObject g)
		{
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
			{
				foreach (var c in coroutines) if (c.owner == mb) c.done = true;
				if (mb.onEnabled) { mb.onEnabled = false; Magic(mb, "OnDisable"); }
			}
			foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.active) Deactivate(ch.gameObject);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (Building || g.destroyed || was == g.activeInHierarchy) return;
			if (was) Deactivate(g); else Activate(new List<GameObject> { g });
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (Building || !mb.awoken || mb.destroyed || mb.gameObject == null) return;
			bool on = mb.enabled && mb.gameObject.activeInHierarchy;
			if (on == mb.onEnabled) return;
			mb.onEnabled = on;
			Magic(mb, on ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy && !Building) Deactivate(g);
				g.transform._parent?.children.Remove(g.transform);
				g.transform._parent = null;
				MarkDestroyed(g);
				all.RemoveAll(x => x.destroyed);
			}
			else if (o is Transform) Debug.LogError("Destroying the Transform is not allowed");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Magic(mb, "OnDisable"); }
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
			foreach (var ch in g.transform.children) MarkDestroyed(ch.gameObject);
		}

		// Most derived method of that name, any access; paramCount 1 takes one parameter.
		internal static MethodInfo Method(Type type, string name, int paramCount)
		{
			if (methods.TryGetValue((type, name, paramCount), out var m)) return m;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.ContainsGenericParameters);
			return methods[(type, name, paramCount)] = m;
		}

		static void Magic(MonoBehaviour mb, string name)
		{
			var m = Method(mb.GetType(), name, 0);
			if (m != null) Call(mb, m, null);
		}

		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { m.Invoke(mb, args); }
			catch (Exception e) { LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		// One line: the exception and the game's frames (the reflection frames cut off).
		static void LogException(Exception e)
		{
			var frames = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).TakeWhile(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"));
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + string.Join(" ", frames));
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			var m = Method(mb.GetType(), name, 0);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
			invokes.Add(new Invocation { mb = mb, m = m, due = Time.scaled + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (var i in invokes) if (i.mb == (object)mb && (name == null || i.m.Name == name)) i.cancelled = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.ran = FrameCount;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; LogException(e); return; }
			c.wait = c.routine.Current;
		}

		static bool Ready(Coroutine c)
		{
			if (c.ran >= FrameCount) return false;
			// Any yield other than a CustomYieldInstruction resumes on the next frame here, a
			// yielded Coroutine or IEnumerator included, whereas Unity waits for a yielded
			// coroutine to finish and runs a yielded IEnumerator as a nested coroutine.
			if (c.wait is CustomYieldInstruction y) return !y.keepWaiting;
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void Register(int index, System.Action builder) => Engine.scenes[index] = builder;
		/// <summary>
		/// Called outside a step, this loads at once in this stub, whereas Unity finishes LoadScene
		/// in the next frame.
		/// </summary>
		public static void LoadScene(int index) => Engine.LoadScene(index);
		/// <summary>
		/// Synchronous and returns nothing in this stub, unlike Unity, which returns an
		/// AsyncOperation and loads over later frames.
		/// </summary>
		public static void LoadSceneAsync(int index) => Engine.LoadScene(index);
	}
}
