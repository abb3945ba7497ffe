// Stand-in for the game engine (UnityEngine): time, input, screen, logging, GUI, settings, resources and a plain physics query layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max (0, value); } }
	}

	public enum KeyCode
	{
		None, Space, A, D, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> (), before = new HashSet<KeyCode> ();
		internal static Vector2[] fingers = new Vector2[0], fingersBefore = new Vector2[0];
		public static Touch[] touches { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches [index]; }
		public static bool GetKey (KeyCode key) { return held.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return held.Contains (key) && !before.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return !held.Contains (key) && before.Contains (key); }
		public static bool GetMouseButton (int button) { return GetKey (KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown (int button) { return GetKeyDown (KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp (int button) { return GetKeyUp (KeyCode.Mouse0 + button); }

		// Finger i is at fingers[i]; a finger that is gone reports Ended for one frame.
		internal static void NewFrame ()
		{
			var list = new List<Touch> ();
			for (int i = 0; i < Math.Max (fingers.Length, fingersBefore.Length); i++) {
				bool now = i < fingers.Length, was = i < fingersBefore.Length;
				Vector2 p = now ? fingers [i] : fingersBefore [i];
				Vector2 d = now && was ? p - fingersBefore [i] : Vector2.zero;
				TouchPhase phase = !was ? TouchPhase.Began : !now ? TouchPhase.Ended : d == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				list.Add (new Touch { fingerId = i, position = p, phase = phase });
			}
			touches = list.ToArray ();
		}
		internal static void EndFrame ()
		{
			before = new HashSet<KeyCode> (held);
			fingersBefore = fingers;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 here, while Unity reports the real window or display
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		public static void LogError (object message) { Console.Error.WriteLine (message); }
		public static void LogException (Exception e) { Console.Error.WriteLine (e); }
		/// <summary>
		/// DrawLine and DrawRay draw nothing here, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) { }
		public static void DrawRay (Vector3 start, Vector3 dir) { }
	}

	public static class GUI
	{
		/// <summary>
		/// Only the text is recorded for the host; the position is ignored and nothing is drawn,
		/// unlike Unity.
		/// </summary>
		public static void Label (Rect position, string text) { EngineHost.GuiLabels.Add (text); }
	}

	public static class Application
	{
		// Scenes are not written: the level asked for is recorded for the host.
		public static void LoadLevel (int index) { EngineHost.LevelRequested = index; }
		public static void LoadLevel (string name) { EngineHost.LevelRequested = name; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this in-memory dictionary for the life of the process and are never
		/// written to disk as Unity's PlayerPrefs are.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static T Get<T> (string key, T defaultValue) { object v; return values.TryGetValue (key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0) { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Resources
	{
		public static Object Load (string path) { Object o; return Engine.resources.TryGetValue (path, out o) ? o : null; }
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			return Engine.Raycast (new Ray (origin, direction), out hit, maxDistance);
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			RaycastHit hit;
			return Raycast (origin, direction, out hit, maxDistance);
		}
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			return Engine.Raycast (ray, out hit, maxDistance);
		}
		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return Engine.Boxes ().Where (b => {
				Vector3 local = b.transform.InverseTransformPoint (position);
				return (b.transform.TransformPoint (Vector3.Max (b.center - b.size / 2, Vector3.Min (local, b.center + b.size / 2))) - position).magnitude <= radius;
			}).ToArray ();
		}
		public static void IgnoreCollision (Collider a, Collider b, bool ignore = true)
		{
			if (ignore)
				Engine.ignored.Add (Tuple.Create<Collider, Collider> (a, b));
			else
				Engine.ignored.RemoveWhere (p => (p.Item1 == a && p.Item2 == b) || (p.Item1 == b && p.Item2 == a));
		}
	}
}
