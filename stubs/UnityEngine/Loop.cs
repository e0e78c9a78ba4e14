// Stands in for Unity's engine: the player loop (Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate, coroutines,
// Invoke, end-of-frame destroys and level loads), Time, Debug, and the yield instructions.
// EngineLoop is not Unity API: it is the entry the host and the tests use to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		internal static string pendingLevel;
		static float fixedAcc;
		internal class Timer { public float at; public MonoBehaviour owner; public Action action; }

		/// <summary>Builds the objects of the scene being loaded, as its scene file would (no scene files
		/// exist: the host sets it). Not Unity API.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Set by Application.Quit: the player loop runs no more frames. Not Unity API.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>Exceptions caught in messages and coroutines (and logged), as Unity does; cleared by Reset.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame(float deltaTime = 1f / 60f)
		{
			if (HasQuit) return;
			Time.Advance(deltaTime);
			foreach (AsyncOperation op in asyncOps.ToArray())
				if (Time.frameCount >= op.doneFrame) { asyncOps.Remove(op); op.onDone?.Invoke(); op.done = true; }
			foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
			fixedAcc += Time.deltaTime;
			float dt = Time.deltaTime;
			// Every whole fixed step in the accumulated time runs in this frame with no cap,
			// whereas Unity limits the steps per frame through Time.maximumDeltaTime, which this
			// stub lacks.
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Physics.Step(Time.fixedDeltaTime);
				foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Call(b, "FixedUpdate");
			}
			Time.deltaTime = dt;
			foreach (MonoBehaviour b in Live())
			{
				if (!Alive(b)) continue;
				if (!b.started) { b.started = true; Call(b, "Start"); }
				if (Alive(b)) Call(b, "Update");
			}
			foreach (Timer t in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToArray())
			{
				timers.Remove(t);
				if (t.owner == null && !ReferenceEquals(t.owner, null)) continue;
				try { t.action(); } catch (Exception e) { LogException(e); }
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Call(b, "LateUpdate");
			EndOfFrame();
		}

		/// <summary>Runs frames for the given (unscaled) number of seconds.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Frame(deltaTime);
		}

		/// <summary>Destroys every object at once and resets time, level, timeScale, input, PlayerPrefs cache and Random.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.m_parent == null) DoDestroy(g);
			foreach (GameObject g in objects.ToArray()) DoDestroy(g);
			objects.Clear(); coroutines.Clear(); timers.Clear(); destroyQueue.Clear(); asyncOps.Clear();
			pendingLevel = null; fixedAcc = 0; HasQuit = false;
			Time.Reset();
			Application.loadedLevel = 0; Application.loadedLevelName = "";
			PlayerPrefs.cache = null;
			Input.Reset();
			Random.rng = new System.Random(1);
			Exceptions.Clear();
		}

		static List<MonoBehaviour> Live()
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed) l.Add(b);
			return l;
		}
		static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.go.activeInHierarchy;

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DoDestroy(o);
			}
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LevelLoaded(l); }
		}

		internal static void LevelLoaded(string name)
		{
			// The objects of the scene left behind, the top-level ones not kept by DontDestroyOnLoad, go; then the
			// loaded scene's are built. Every load gives index 1.
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.m_parent == null && !g.keepOnLoad) DoDestroy(g);
			SceneBuilder?.Invoke(name);
			Application.loadedLevelName = name;
			Application.loadedLevel = 1;
			foreach (MonoBehaviour b in Live()) if (!b.destroyed) Call(b, "OnLevelWasLoaded", 1);
		}

		// ---- lifecycle ----
		internal static void Wake(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (c is Behaviour b) { if (b.enabled) { Call(c, "OnEnable"); c.EngineEnable(); } }
			else c.EngineEnable();
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(g); else Deactivate(g);
		}
		static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray()) Wake(c);
			foreach (Transform t in g.transform.children.ToArray()) if (t.go.m_active) Activate(t.go);
		}
		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed) Call(c, "OnDisable");
				if (c is MonoBehaviour) StopCoroutines(c);
			}
			foreach (Transform t in g.transform.children.ToArray()) if (t.go.m_active) Deactivate(t.go);
		}

		internal static void DoDestroy(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				DestroyTree(g);
				if (g.transform.m_parent != null) g.transform.m_parent.children.Remove(g.transform);
				g.transform.m_parent = null;
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.enabled && c.awoken && c.go.activeInHierarchy) Call(c, "OnDisable");
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
				StopCoroutines(c);
			}
		}
		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
				c.destroyed = true;
				StopCoroutines(c);
			}
			foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.go);
			g.destroyed = true;
			objects.Remove(g);
		}

		// ---- messages by name ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] r)) return r;
			var found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters
						&& !found.Any(f => f.GetParameters().Length == m.GetParameters().Length)) found.Add(m);
			return methodCache[(type, name)] = found.ToArray();
		}

		internal static object Invoke(object target, string name, object arg, out bool found)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			MethodInfo m0 = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			MethodInfo m1 = ms.FirstOrDefault(m => m.GetParameters().Length == 1);
			MethodInfo pick;
			if (arg != null) pick = m1 != null && m1.GetParameters()[0].ParameterType.IsInstanceOfType(arg) ? m1 : m0;
			else pick = m0 ?? m1;
			found = pick != null;
			if (pick == null) return null;
			object[] args = null;
			if (pick.GetParameters().Length == 1)
			{
				Type pt = pick.GetParameters()[0].ParameterType;
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { return pick.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		internal static bool Call(Component target, string name, object arg = null)
		{
			object r = Invoke(target, name, arg, out bool found);
			if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
			return found;
		}

		internal static void CallAny(object target, string name) => Invoke(target, name, null, out _);

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutines(Component owner, string name = null)
		{
			foreach (Coroutine c in coroutines) if (c.owner == owner && (name == null || c.name == name)) c.done = true;
		}
		static void Step(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { Finish(c); return; }
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}
		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine p in coroutines.ToArray()) if (!p.done && p.wait == c && !p.owner.destroyed) Step(p);
		}
		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.time >= c.until;
				case Coroutine n: return n.done;
				case AsyncOperation a: return a.isDone;
				default: return Time.frameCount > c.frame;
			}
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal int doneFrame;
		internal bool done;
		internal Action onDone;
		public bool isDone => done;
		/// <summary>
		/// Progress is only 0 or 1 here, whereas Unity reports fractional progress while an
		/// operation runs.
		/// </summary>
		public float progress => done ? 1f : 0f;
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static void Advance(float dt)
		{
			frameCount++;
			// Real time advances by the step handed to Frame rather than by the wall clock, and
			// deltaTime has no maximum, unlike in Unity.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
