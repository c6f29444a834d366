// Stand-in for the Unity engine's value types, static services (Time, Input, Screen,
// Application, Resources, Debug), sound, meshes and yield instructions, written from the calls.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public override string ToString() { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public enum KeyCode { Escape }

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public static class Mathf
	{
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	/// <summary>Game time and real time are one clock here: the sum of the frame steps.</summary>
	public static class Time
	{
		/// <summary>
		/// A fixed step every frame, unlike Unity, where deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameStep; } }
		public static float realtimeSinceStartup { get { return (float)Engine.Now; } }
	}

	public static class Input
	{
		/// <summary>
		/// The key and button arguments are ignored, so any back press or tap reports true. Unity
		/// tracks each key and button separately.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return Engine.KeyUp; }
		public static bool GetMouseButtonUp(int button) { return Engine.MouseUp; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, unlike Unity, which reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Engine.SaveFolder; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static int loadedLevel { get { return Engine.SceneIndex; } }
		public static void LoadLevel(string name) { Engine.LoadLater(name); }
		public static void LoadLevel(int index) { Engine.LoadLater(Engine.SceneAt(index)); }
		public static void Quit() { Engine.Quit(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Convert.ToString(message)); }
	}

	/// <summary>Assets under Resources/ beside the program; prefabs are builders the player registers.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject)) { return Engine.Prefab(path) as T; }
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (typeof(T) == typeof(Sprite)) { return File.Exists(file + ".png") ? new Sprite() as T : null; }
			if (!File.Exists(file + ".json")) { return null; }
			return (T)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), typeof(T), new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public class ScriptableObject : Object { }

	public class Sprite : Object { }

	public class PropertyAttribute : Attribute { }

	public class AnimationCurve
	{
		private readonly Keyframe[] _Keys;

		public AnimationCurve(params Keyframe[] keys) { _Keys = keys.OrderBy(k => k.time).ToArray(); }

		/// <summary>Linear between the keys, flat beyond them.</summary>
		public float Evaluate(float time)
		{
			if (time <= _Keys[0].time) { return _Keys[0].value; }
			for (int i = 1; i < _Keys.Length; i++)
			{
				Keyframe a = _Keys[i - 1], b = _Keys[i];
				if (time <= b.time) { return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time); }
			}
			return _Keys[_Keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public readonly float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>No speaker here: playing and stopping are logged; a clip not looped ends after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private bool _Playing;
		private double _End;

		public bool isPlaying { get { return _Playing && (loop || Engine.Now < _End); } }

		public void Play()
		{
			_Playing = true;
			_End = Engine.Now + clip.length;
			Debug.Log("Sound: play " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying) { Debug.Log("Sound: stop " + clip.name); }
			_Playing = false;
		}

		public void Pause() { _Playing = false; }
		/// <summary>
		/// Time spent paused still counts toward the clip's end here. Unity resumes the clip from
		/// where it was paused.
		/// </summary>
		public void UnPause() { _Playing = true; }
	}

	public class Animator : Behaviour
	{
		public readonly System.Collections.Generic.Dictionary<string, bool> Bools = new System.Collections.Generic.Dictionary<string, bool>();
		public void SetBool(string name, bool value) { Bools[name] = value; }
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		private Mesh _Mesh;
		public Mesh mesh { get { return _Mesh ?? (_Mesh = new Mesh()); } set { _Mesh = value; } }
	}

	public class MeshRenderer : Component
	{
		public int sortingOrder;
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>Reads a local file path (or file:// URL) at once.</summary>
	public class WWW
	{
		public readonly byte[] bytes;
		/// <summary>
		/// Only file paths are read here. Unity's WWW also fetches http URLs and fills bytes
		/// asynchronously.
		/// </summary>
		public WWW(string url) { bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
	}
}
