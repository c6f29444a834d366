// Stand-in for the Unity engine's player loop: scenes, lifecycle calls, coroutines, frames and
// input. Engine is its own driver (not a Unity API) for the console player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal int Frame;
		internal double Until;
	}

	public static class Engine
	{
		/// <summary>
		/// Every frame advances the clock by exactly this step, so game time is the frame count
		/// times 1/30 s. In Unity, by contrast, a frame lasts as long as the real time it takes.
		/// </summary>
		public const float FrameStep = 1f / 30f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly List<MonoBehaviour> _Behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> _Pending = new List<MonoBehaviour>();
		private static readonly List<(int Frame, double Time, Action Action)> _Timers = new List<(int, double, Action)>();
		private static readonly List<(string Name, Action Build)> _Scenes = new List<(string, Action)>();
		private static readonly Dictionary<string, Func<GameObject>> _Prefabs = new Dictionary<string, Func<GameObject>>();
		private static readonly Dictionary<(Type, string), MethodInfo> _Methods = new Dictionary<(Type, string), MethodInfo>();
		private static int _Building;
		private static string _NextScene;
		internal static bool _KeyPressed, _Tapped, KeyUp, MouseUp;

		/// <summary>Every log line since the last Reset.</summary>
		public static readonly List<string> Logs = new List<string>();
		public static int FrameCount { get; private set; }
		public static double Now { get { return FrameCount * (double)FrameStep; } }
		public static string SaveFolder = ".";
		public static string SceneName { get; private set; }
		public static int SceneIndex { get; private set; }
		public static bool HasQuit { get; private set; }
		public static IEnumerable<GameObject> Roots { get { return Objects.Where(o => o.transform.parent == null).ToList(); } }

		/// <summary>Destroys every object and forgets scenes and prefabs; the clock runs on.</summary>
		public static void Reset()
		{
			foreach (GameObject o in Roots) { o.DestroyTree(); }
			_Behaviours.Clear(); Coroutines.Clear(); _Timers.Clear(); _Scenes.Clear(); _Prefabs.Clear(); Logs.Clear();
			_NextScene = null; HasQuit = false; _KeyPressed = _Tapped = false;
		}

		public static void AddScene(string name, Action build) { _Scenes.Add((name, build)); }

		public static void AddPrefab(string path, Func<GameObject> build) { _Prefabs[path] = build; }

		public static void Log(string line)
		{
			Logs.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>Calls action on the first frame that is both later and at least seconds away.</summary>
		public static void Schedule(float seconds, Action action) { _Timers.Add((FrameCount, Now + seconds, action)); }

		public static void Back() { _KeyPressed = true; }

		public static void Tap() { _Tapped = true; }

		/// <summary>Clicks the active button named so, or labelled so by a child Text; Input reports the tap's release in the next frame too.</summary>
		public static bool Click(string name)
		{
			Button button = Objects.Where(o => o.activeInHierarchy && (o.name == name || Label(o) == name))
				.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
			if (button == null || !button.interactable || !button.enabled) { return false; }
			_Tapped = true;
			button.onClick.Invoke();
			return true;
		}

		/// <summary>Text of a child Text component, as a user reads it on a button.</summary>
		public static string Label(GameObject o)
		{
			return o.transform._Children.Select(c => c.GetComponent<Text>()).FirstOrDefault(t => t != null && t.gameObject.activeSelf)?.text;
		}

		public static bool Drag(string name, float dy)
		{
			ScrollRect scroll = GameObject.Find(name)?.GetComponent<ScrollRect>();
			if (scroll == null) { return false; }
			PointerEventData e = new PointerEventData { delta = new Vector2(0, dy) };
			scroll.OnBeginDrag(e);
			scroll.OnDrag(e);
			scroll.OnEndDrag(e);
			return true;
		}

		public static void Pause(bool pause)
		{
			foreach (MonoBehaviour b in Live()) { Call(b, "OnApplicationPause", pause); }
		}

		public static void Quit()
		{
			if (HasQuit) { return; }
			Log("Application.Quit");
			foreach (MonoBehaviour b in Live()) { Call(b, "OnApplicationQuit"); }
			HasQuit = true;
		}

		/// <summary>Destroys every object not kept and builds the scene of that name.</summary>
		public static void LoadScene(string name)
		{
			int index = _Scenes.FindIndex(s => s.Name == name);
			if (index < 0) { Log(string.Format("Scene '{0}' couldn't be loaded", name)); return; }
			foreach (GameObject o in Roots.Where(o => !o._Kept)) { o.DestroyTree(); }
			SceneName = name;
			SceneIndex = index;
			Build(() => { _Scenes[index].Build(); return null; });
		}

		internal static void LoadLater(string name) { _NextScene = name; }

		internal static string SceneAt(int index) { return _Scenes[index].Name; }

		internal static GameObject Prefab(string path)
		{
			return _Prefabs.TryGetValue(path, out Func<GameObject> build) ? new GameObject(path, build) : null;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / FrameStep - 0.001); i > 0 && !HasQuit; i--) { RunFrame(); }
		}

		public static void RunFrame()
		{
			if (HasQuit) { return; }
			FrameCount++;
			KeyUp = _KeyPressed; MouseUp = _Tapped;
			_KeyPressed = _Tapped = false;
			_Behaviours.RemoveAll(b => b._Destroyed);
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live.Where(b => !b._Started))
			{
				b._Started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in live) { if (b && b.enabled && b.gameObject.activeInHierarchy) { Call(b, "Update"); } }
			StepCoroutines(false);
			foreach (var t in _Timers.Where(t => t.Frame < FrameCount && t.Time <= Now + 1e-4).ToList())
			{
				_Timers.Remove(t);
				t.Action();
			}
			StepCoroutines(true);
			if (_NextScene != null)
			{
				string next = _NextScene;
				_NextScene = null;
				LoadScene(next);
			}
			KeyUp = MouseUp = false;
		}

		internal static GameObject Build(Func<GameObject> build)
		{
			_Building++;
			GameObject root = build();
			if (--_Building == 0)
			{
				List<MonoBehaviour> pending = _Pending.ToList();
				_Pending.Clear();
				foreach (MonoBehaviour b in pending) { if (b && b.gameObject.activeInHierarchy) { Awake(b); } }
			}
			return root;
		}

		internal static void Added(MonoBehaviour b)
		{
			_Behaviours.Add(b);
			if (_Building > 0) { _Pending.Add(b); }
			else if (b.gameObject.activeInHierarchy) { Awake(b); }
		}

		internal static void AwakeTree(GameObject o)
		{
			if (_Building > 0) { return; }
			foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>()) { if (b && !b._Awoken && o.activeInHierarchy) { Awake(b); } }
			foreach (Transform child in o.transform._Children.ToList()) { if (child.gameObject.activeSelf) { AwakeTree(child.gameObject); } }
		}

		private static void Awake(MonoBehaviour b)
		{
			if (b._Awoken) { return; }
			b._Awoken = true;
			Call(b, "Awake");
		}

		private static List<MonoBehaviour> Live()
		{
			return _Behaviours.Where(b => b && b._Awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { Owner = owner, Routine = routine };
			Step(c);
			return c;
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in Coroutines.ToList())
			{
				if (!Coroutines.Contains(c)) { continue; }
				bool atEnd = c.Routine.Current is WaitForEndOfFrame;
				if (atEnd == endOfFrame && (atEnd || (c.Frame < FrameCount && c.Until <= Now + 1e-4))) { Step(c); }
			}
		}

		private static void Step(Coroutine c)
		{
			bool more;
			// Only a destroyed owner ends a coroutine here. Unity also stops an object's
			// coroutines when its GameObject is deactivated.
			try { more = c.Owner && c.Routine.MoveNext(); }
			catch (Exception e) { LogException(e, c.Owner, "coroutine"); more = false; }
			Coroutines.Remove(c);
			if (!more) { return; }
			c.Frame = FrameCount;
			// A yielded Coroutine or IEnumerator counts only as a one-frame wait here. Unity
			// instead resumes the caller once the nested routine has finished.
			c.Until = Now + (c.Routine.Current is WaitForSeconds w ? w.Seconds : 0);
			Coroutines.Add(c);
		}

		/// <summary>Finds a method by name on the class or its base classes, private ones too.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (_Methods.TryGetValue((type, name), out MethodInfo found)) { return found; }
			MethodInfo m = null;
			for (Type t = type; m == null && t != null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			}
			return _Methods[(type, name)] = m;
		}

		/// <summary>A lifecycle call; an exception is logged and the game goes on, as in Unity.</summary>
		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) { return; }
			// A Start written as an IEnumerator is only invoked here, so its body never runs.
			// Unity runs a Start of that kind as a coroutine.
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { LogException(e.InnerException, b, name); }
		}

		private static void LogException(Exception e, MonoBehaviour b, string where)
		{
			Log(string.Format("{0}: {1} ({2}.{3})", e.GetType().Name, e.Message, b.GetType().Name, where));
		}
	}
}
