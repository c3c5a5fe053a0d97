// Stand-in for the Unity engine's player loop and services (UnityEngine): frames of a fixed 1/60 s, Time,
// Input with pointer events, Application's scene loading, PlayerPrefs in memory, GUI, Ping, Resources, Debug.
// Host is the host side, used by the start program and the tests: the scene list, frames, the pointer,
// the GUI drawn last frame and the count of script exceptions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		public class Drawn
		{
			public Rect rect;
			public string text;
			public bool button;
		}

		/// <summary>The player's scenes, in build order: name and the action that builds its objects.</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>> ();
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static List<Drawn> Gui = new List<Drawn> ();
		/// <summary>Script exceptions caught and printed, as Unity's console shows them.</summary>
		public static int Exceptions;
		public static bool QuitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static int frame;
		internal static int pendingLevel = -1;
		static bool building;
		static List<Drawn> drawing = new List<Drawn> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		public static IEnumerable<GameObject> Objects { get { return objects.Where (o => o.activeInHierarchy); } }

		/// <summary>Builds a scene now, as the player does at start with scene 0.</summary>
		public static void Load (int index)
		{
			pendingLevel = index;
			EndOfFrame ();
		}

		public static void Advance (float seconds)
		{
			int n = Math.Max (1, (int)Math.Round (seconds * 60));
			for (int i = 0; i < n && !QuitRequested; i++) Frame ();
		}

		public static void Press (float x, float y)
		{
			Input.mousePosition = new Vector3 (x, y, 0);
			Input.pendingDown = true;
		}
		public static void Move (float x, float y) { Input.mousePosition = new Vector3 (x, y, 0); }
		public static void Release (float x, float y)
		{
			Input.mousePosition = new Vector3 (x, y, 0);
			Input.pendingUp = true;
		}
		public static void Key (KeyCode key) { Input.pendingKeys.Add (key); }

		public static void Frame ()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			Input.BeginFrame ();

			foreach (Behaviour b in behaviours.ToArray ())
				if (b is MonoBehaviour && b && b.awoken && !b.started && b.enabledFlag && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call (b, "Start");
				}

			if (Input.down || Input.up) {
				Collider2D hit = Input.down ? Physics2D.OverlapPoint (Camera.main ? (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition) : new Vector2 ()) : Input.pressedOn;
				if (Input.down) Input.pressedOn = hit;
				// Only OnMouseDown and OnMouseUp are sent. Unity also sends OnMouseDrag,
				// OnMouseUpAsButton and the enter, over and exit messages.
				if (hit) EachBehaviour (hit.gameObject, b => Call (b, Input.down ? "OnMouseDown" : "OnMouseUp"), false);
				if (Input.up) Input.pressedOn = null;
			}

			// No LateUpdate or FixedUpdate is ever called here, unlike Unity.
			CallRunning ("Update");

			foreach (Invocation i in invokes.ToArray ()) {
				if (!i.owner) { invokes.Remove (i); continue; }
				if (Time.time + 1e-4f < i.due) continue;
				if (i.rate < 0) invokes.Remove (i);
				else i.due += Math.Max (i.rate, Time.deltaTime);
				Call (i.owner, i.method, true);
			}
			foreach (Coroutine c in coroutines.ToArray ())
				if (!c.owner || c.done) coroutines.Remove (c);
				else if (c.frame != frame && c.Ready) c.Step ();

			foreach (Behaviour b in behaviours.ToArray ())
				if (b is AudioSource a && a) a.Advance (Time.deltaTime);

			drawing = new List<Drawn> ();
			// OnGUI runs once a frame, where Unity calls it once for each GUI event, layout and
			// repaint included.
			CallRunning ("OnGUI");
			Gui = drawing;

			EndOfFrame ();
		}

		/// <summary>Calls a method on each started, enabled script of an active object, in creation order.</summary>
		static void CallRunning (string name)
		{
			foreach (Behaviour b in behaviours.ToArray ())
				if (b is MonoBehaviour && b && b.started && b.enabledFlag && b.gameObject.activeInHierarchy)
					Call (b, name);
		}

		static void EndOfFrame ()
		{
			FlushDestroyed ();
			if (pendingLevel < 0) return;
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray ())
				if (!go.transform.root.gameObject.kept) Kill (go);
			FlushDestroyed ();
			Application.loadedLevel = index;
			Application.loadedLevelName = Scenes[index].Key;
			building = true;
			var before = new HashSet<Behaviour> (behaviours);
			try {
				Scenes[index].Value ();
			} finally {
				building = false;
			}
			foreach (Behaviour b in behaviours.ToArray ())
				if (!before.Contains (b) && b.gameObject.activeInHierarchy) Activate (b);
			FlushDestroyed ();
		}

		static void FlushDestroyed ()
		{
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt (0);
				if (o is GameObject go) Kill (go);
				else if (o is Component c && o) {
					c.destroyed = true;
					c.gameObject.components.Remove (c);
					if (c is Behaviour b) behaviours.Remove (b);
				}
			}
		}

		static void Kill (GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray ()) Kill (child.gameObject);
			go.destroyed = true;
			go.transform.parent?.children.Remove (go.transform);
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is Behaviour b) behaviours.Remove (b);
			}
			objects.Remove (go);
		}

		internal static void Register (Behaviour b)
		{
			behaviours.Add (b);
			if (!building && b.gameObject.activeInHierarchy) Activate (b);
		}

		/// <summary>Awake once (deferred while a scene is built), then OnEnable when enabled.</summary>
		internal static void Activate (Behaviour b)
		{
			if (building || !b || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
			}
			if (b && b.enabledFlag && b.gameObject.activeInHierarchy) Call (b, "OnEnable");
		}

		internal static void EachBehaviour (GameObject go, Action<Behaviour> act, bool children = true)
		{
			foreach (Component c in go.components.ToArray ())
				if (c is Behaviour b && !b.destroyed) act (b);
			if (children)
				foreach (Transform t in go.transform.children.ToArray ())
					if (t.gameObject.activeSelf) EachBehaviour (t.gameObject, act);
		}

		internal static IEnumerable<FieldInfo> Fields (Type t)
		{
			for (; t != null && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>Calls a script's method by name, private ones too, as Unity does; an exception is printed and counted.</summary>
		internal static void Call (Behaviour b, string name, bool required = false)
		{
			Type t = b.GetType ();
			if (!methods.TryGetValue ((t, name), out MethodInfo m)) {
				for (Type s = t; s != null && m == null; s = s.BaseType)
					m = s.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(t, name)] = m;
			}
			if (m == null) {
				if (required) Debug.Log ("Trying to Invoke method: " + t.Name + "." + name + " couldn't be called.");
				return;
			}
			try {
				// The return value is dropped, so a Start written as an IEnumerator runs none of
				// its body, where Unity would run it as a coroutine.
				m.Invoke (b, null);
			} catch (TargetInvocationException e) {
				Caught (e.InnerException);
			}
		}

		public static void Caught (Exception e)
		{
			Exceptions++;
			Console.WriteLine ("Exception: " + e);
		}

		internal static void Draw (Rect r, string text, bool button) { drawing.Add (new Drawn { rect = r, text = text, button = button }); }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60; } }
		public static float time { get; internal set; }
	}

	public enum KeyCode { None, Space, Escape, Return, Backspace }

	public static class Input
	{
		internal static bool pendingDown, pendingUp, down, up, held;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode> ();
		static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static Collider2D pressedOn;
		public static Vector3 mousePosition { get; internal set; }

		internal static void BeginFrame ()
		{
			down = pendingDown;
			up = pendingUp && !pendingDown;
			pendingDown = false;
			if (up) pendingUp = false;
			if (down) held = true;
			if (up) held = false;
			keys = new HashSet<KeyCode> (pendingKeys);
			pendingKeys.Clear ();
		}

		/// <summary>
		/// Only button 0 is ever reported, and other buttons always read false, where Unity also
		/// reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
		public static bool GetMouseButton (int button) { return button == 0 && held; }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>At the end of the frame, every object not kept is destroyed and the scene is built.</summary>
		public static void LoadLevel (int index) { Host.pendingLevel = index; }
		public static void LoadLevel (string name)
		{
			int index = Host.Scenes.FindIndex (s => s.Key == name);
			if (index < 0) Debug.Log ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else LoadLevel (index);
		}
		public static void Quit () { Host.QuitRequested = true; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	/// <summary>Kept in memory for the life of the program.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteKey (string key) { prefs.Remove (key); }
		public static int GetInt (string key, int defaultValue) { return prefs.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static string GetString (string key, string defaultValue) { return prefs.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static void SetString (string key, string value) { prefs[key] = value; }
	}

	/// <summary>Records what is drawn; GUI rects have their origin top-left.</summary>
	public static class GUI
	{
		public static void Label (Rect r, string text) { Host.Draw (r, text, false); }
		/// <summary>True in the frame the pointer is released inside it.</summary>
		public static bool Button (Rect r, string text)
		{
			Host.Draw (r, text, true);
			Vector3 m = Input.mousePosition;
			// Any release inside the rect counts, even if the press began elsewhere. Unity's
			// GUI.Button also needs the press to start on it.
			return Input.up && r.Contains (new Vector2 (m.x, Camera.Height - m.y));
		}
	}

	/// <summary>Sends a real ICMP echo, not to the address the code names but to PING_HOST (default 127.0.0.1).</summary>
	public class Ping
	{
		public bool isDone { get; }
		public int time { get; } = -1;

		public Ping (string address)
		{
			string host = Environment.GetEnvironmentVariable ("PING_HOST");
			try {
				using var p = new System.Net.NetworkInformation.Ping ();
				// The send blocks the constructor for up to 1000 ms, where Unity's Ping runs in
				// the background and is polled through isDone.
				var reply = p.Send (string.IsNullOrEmpty (host) ? "127.0.0.1" : host, 1000);
				if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) {
					isDone = true;
					time = (int)reply.RoundtripTime;
				}
			} catch (Exception e) {
				Debug.Log ("Ping: " + e.Message);
			}
		}
	}

	public static class Resources
	{
		/// <summary>A TextAsset read from the Resources folder beside the program, else null.</summary>
		public static Object Load (string path)
		{
			// The path is used as given, so it must include any file extension. Unity's
			// Resources.Load takes the path without an extension and returns any asset type, not
			// only text.
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			return File.Exists (file) ? new TextAsset (File.ReadAllBytes (file)) { name = Path.GetFileName (path) } : null;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}
}
