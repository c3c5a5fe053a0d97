// Stand-in for the Unity engine's scene objects (UnityEngine): objects, game objects with components and a
// transform tree, behaviours with Unity's lifecycle rules, renderers, colliders, text, audio and the camera.
// Only the members that FLOU's scripts call; the Host class (Host.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object u ? this == u : base.Equals (o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>Takes effect at the end of the frame: a component, or a whole object with its children.</summary>
		public static void Destroy (Object o) { if (o) Host.destroyQueue.Add (o); }
		public static void DontDestroyOnLoad (Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// Marks the root of the object's tree even when it is given a child, whereas Unity
			// acts only on root objects and warns otherwise.
			if (go) go.transform.root.gameObject.kept = true;
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// The clone keeps the original's name, without the "(Clone)" suffix that Unity adds.
			GameObject go = ((original as GameObject) ?? ((Component)original).gameObject).CloneTree (null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.ActivateIfNeeded ();
			// Returns the new GameObject even when a component was passed, unlike Unity, which
			// returns the matching component of the clone.
			return go;
		}
		public override string ToString () { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfFlag = true, kept;
		string goName;
		public Transform transform { get; }

		public GameObject (string name)
		{
			goName = name;
			transform = new Transform ();
			Attach (transform);
			Host.objects.Add (this);
		}
		public GameObject () : this ("New Game Object") { }

		public override string name { get { return goName; } set { goName = value; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		void Attach (Component c)
		{
			c.gameObject = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component, new() { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t);
			Attach (c);
			if (c is Behaviour b) Host.Register (b);
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return null;
		}

		public void SetActive (bool value)
		{
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (!was && activeInHierarchy) ActivateIfNeeded ();
			else if (was && !activeInHierarchy) Host.EachBehaviour (this, b => Host.Call (b, "OnDisable"));
		}

		/// <summary>Awakes (once) and enables the behaviours of this object and its active children.</summary>
		internal void ActivateIfNeeded ()
		{
			if (activeInHierarchy) Host.EachBehaviour (this, Host.Activate);
		}

		/// <summary>Finds an active object by name.</summary>
		public static GameObject Find (string name)
		{
			// Matches the whole name only, whereas Unity also accepts a path with slashes to reach
			// a child.
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal GameObject CloneTree (Transform parent)
		{
			var map = new Dictionary<object, object> ();
			GameObject copy = CloneInto (parent, map);
			foreach (object o in map.Values)
				if (o is Component c && !(c is Transform))
					foreach (FieldInfo f in Host.Fields (c.GetType ()))
						if (f.GetValue (c) is Object r && map.TryGetValue (r, out object to))
							f.SetValue (c, to);
			return copy;
		}

		GameObject CloneInto (Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject (name) { activeSelfFlag = activeSelfFlag };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyLocal (transform);
			copy.transform.SetParent (parent, false);
			foreach (Component c in components) {
				if (c is Transform || c.destroyed) continue;
				Component cc = c.Clone ();
				copy.Attach (cc);
				map[c] = cc;
				if (cc is Behaviour b) Host.Register (b);
			}
			foreach (Transform child in transform.children.ToArray ())
				child.gameObject.CloneInto (copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }

		internal virtual Component Clone ()
		{
			var c = (Component)MemberwiseClone ();
			c.gameObject = null;
			return c;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentT; } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children[i]; }

		/// <summary>Unity's old name for finding a direct child by name.</summary>
		public Transform FindChild (string n)
		{
			foreach (Transform t in children)
				if (t.name == n)
					return t;
			return null;
		}

		/// <summary>Puts this transform under a parent, keeping its local values (worldPositionStays false).</summary>
		public void SetParent (Transform p, bool worldPositionStays)
		{
			// worldPositionStays is ignored, so the local values are kept even when it is true,
			// whereas Unity would then change them to keep the world position.
			parentT?.children.Remove (this);
			parentT = p;
			p?.children.Add (this);
		}

		internal void CopyLocal (Transform t)
		{
			localPosition = t.localPosition;
			localScale = t.localScale;
			localRotation = t.localRotation;
		}

		public Vector3 lossyScale {
			get {
				Vector3 p = parentT == null ? new Vector3 (1, 1, 1) : parentT.lossyScale;
				return new Vector3 (p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : parentT.rotation.Inverse () * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint (localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint (value); }
		}

		Vector3 TransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			return position + rotation * new Vector3 (p.x * s.x, p.y * s.y, p.z * s.z);
		}
		Vector3 InverseTransformPoint (Vector3 w)
		{
			Vector3 s = lossyScale, p = rotation.Inverse () * (w - position);
			return new Vector3 (Div (p.x, s.x), Div (p.y, s.y), Div (p.z, s.z));
		}
		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		public void Translate (Vector3 v, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * v : v);
		}
		public void Rotate (Vector3 euler, Space relativeTo)
		{
			// relativeTo is ignored and the turn is always made in local space, unlike Unity,
			// which turns about the world axes for Space.World.
			localRotation = localRotation * Quaternion.Euler (euler.x, euler.y, euler.z);
		}
		public void Rotate (Vector3 euler) { Rotate (euler, Space.Self); }

		internal override Component Clone () { throw new InvalidOperationException ("transforms are copied with their object"); }
	}

	public enum Space { World, Self }

	public class Behaviour : Component
	{
		internal bool enabledFlag = true, awoken, started;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (awoken && gameObject.activeInHierarchy)
					Host.Call (this, value ? "OnEnable" : "OnDisable");
			}
		}
		internal override Component Clone ()
		{
			var b = (Behaviour)base.Clone ();
			b.awoken = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log (message); }

		public void Invoke (string method, float time) { InvokeRepeating (method, time, -1); }
		public void InvokeRepeating (string method, float time, float repeatRate)
		{
			Host.invokes.Add (new Host.Invocation { owner = this, method = method, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke (string method) { Host.invokes.RemoveAll (i => i.owner == this && i.method == method); }
		public void CancelInvoke () { Host.invokes.RemoveAll (i => i.owner == this); }

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine, frame = Host.frame };
			Host.coroutines.Add (c);
			c.Step ();
			return c;
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal float wakeAt;
		internal int frame;
		internal bool done;

		internal bool Ready {
			get {
				if (waiting is Coroutine c) return c.done;
				return Time.time + 1e-4f >= wakeAt;
			}
		}

		internal void Step ()
		{
			try {
				if (!routine.MoveNext ()) { done = true; return; }
			} catch (Exception e) {
				done = true;
				Host.Caught (e);
				return;
			}
			waiting = routine.Current;
			wakeAt = waiting is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Sprite : Object { }
	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public TextAsset (byte[] bytes) { this.bytes = bytes; }
		public TextAsset (string text) : this (System.Text.Encoding.UTF8.GetBytes (text)) { }
		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
		internal override Component Clone ()
		{
			var r = (Renderer)base.Clone ();
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Animator : Behaviour { }

	public class Collider2D : Behaviour
	{
		internal virtual bool Contains (Vector2 p) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
		internal override bool Contains (Vector2 p)
		{
			// The box stays aligned with the world axes and has no offset, unlike Unity's
			// collider, which turns with its transform.
			Vector3 c = transform.position, s = transform.lossyScale;
			float hw = Math.Abs (size.x * s.x) / 2, hh = Math.Abs (size.y * s.y) / 2;
			return p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh;
		}
	}

	public static class Physics2D
	{
		/// <summary>Of the enabled colliders of active objects that contain the point, the one with the lowest z.</summary>
		public static Collider2D OverlapPoint (Vector2 point)
		{
			Collider2D best = null;
			foreach (Behaviour b in Host.behaviours)
				if (b is Collider2D c && c && c.enabledFlag && c.gameObject.activeInHierarchy && c.Contains (point)
					&& (best == null || c.transform.position.z < best.transform.position.z))
					best = c;
			return best;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The screen is 480 x 800 pixels; orthographic size 5.</summary>
		public const float Width = 480, Height = 800, Size = 5;
		public Color backgroundColor;

		public static Camera main {
			get {
				// Returns the first active camera whatever its tag or enabled state, unlike Unity,
				// which looks for an enabled camera tagged MainCamera.
				foreach (Behaviour b in Host.behaviours)
					if (b is Camera c && c && c.gameObject.activeInHierarchy)
						return c;
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			return ViewportToWorldPoint (new Vector3 (p.x / Width, p.y / Height, p.z));
		}
		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (v.x - 0.5f) * 2 * Size * Width / Height, c.y + (v.y - 0.5f) * 2 * Size, c.z + v.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3 ((w.x - c.x) / (2 * Size * Width / Height) * Width + Width / 2, (w.y - c.y) / (2 * Size) * Height + Height / 2, w.z - c.z);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; }
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Makes no sound: its time runs while it plays, until the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			if (clip == null) return;
			time = 0;
			isPlaying = true;
		}
		public void Stop ()
		{
			isPlaying = false;
			time = 0;
		}

		internal void Advance (float dt)
		{
			if (!isPlaying || clip == null) return;
			time += dt;
			if (time >= clip.length) {
				if (loop) time -= clip.length;
				else Stop ();
			}
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
