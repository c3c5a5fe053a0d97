// Stand-in for the DOTween plug-in (DG.Tweening): tweens and sequences that really move values over time,
// eased by the usual formulas, with callbacks at the end. A hidden kept object's Update advances them.
// Only the members that FLOU's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease { Linear, InQuad, OutQuad, InCubic, OutCubic, InOutCubic, OutExpo, InBack, OutBack, InOutBack }

	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal object id;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool paused, started, finished;
		internal float elapsed;
		internal abstract float Duration { get; }
		internal abstract bool Alive { get; }
		internal abstract void Begin ();
		internal abstract void Apply (float time);

		/// <summary>Moves this tween to a time from its start; true when it has ended.</summary>
		internal bool Goto (float time)
		{
			if (!started) {
				started = true;
				Begin ();
			}
			elapsed = time;
			Apply (Math.Min (time, Duration));
			if (time < Duration || finished) return finished;
			finished = true;
			if (onComplete != null && !(onComplete.Target is UnityEngine.Object o && !o))
				try {
					onComplete ();
				} catch (Exception e) {
					Host.Caught (e);
				}
			return true;
		}
	}

	public class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly float duration;
		readonly Func<Action<float>> begin;
		Action<float> set;

		/// <summary>A tween of a target over a duration; begin takes the start value and gives the setter of the eased share.</summary>
		public Tweener (UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			DOTween.Add (this);
		}

		internal override float Duration { get { return duration; } }
		internal override bool Alive { get { return target; } }
		internal override void Begin () { set = begin (); }
		internal override void Apply (float time)
		{
			if (Alive) set (DOTween.Evaluate (ease, duration <= 0 ? 1 : time / duration));
		}
	}

	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>> ();
		float duration;

		internal override float Duration { get { return duration; } }
		internal override bool Alive { get { return true; } }
		internal override void Begin () { }
		internal override void Apply (float time)
		{
			foreach (var item in items.ToArray ())
				if (time >= item.Key && !item.Value.finished && item.Value.Alive)
					item.Value.Goto (time - item.Key);
		}

		public Sequence Insert (float atPosition, Tween t)
		{
			DOTween.Remove (t);
			items.Add (new KeyValuePair<float, Tween> (atPosition, t));
			duration = Math.Max (duration, atPosition + t.Duration);
			return this;
		}
		public Sequence Append (Tween t) { return Insert (duration, t); }
	}

	public static class DOTween
	{
		static readonly List<Tween> active = new List<Tween> ();
		static GameObject runner;

		class Runner : MonoBehaviour
		{
			void Update ()
			{
				foreach (Tween t in active.ToArray ()) {
					if (!t.Alive) active.Remove (t);
					else if (!t.paused && t.Goto (t.elapsed + (t.started ? Time.deltaTime : 0))) active.Remove (t);
				}
			}
		}

		internal static void Add (Tween t)
		{
			if (!runner) {
				runner = new GameObject ("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad (runner);
				runner.AddComponent<Runner> ();
			}
			active.Add (t);
		}
		internal static void Remove (Tween t) { active.Remove (t); }

		public static Sequence Sequence ()
		{
			var s = new Sequence ();
			Add (s);
			return s;
		}

		public static int Kill (object id, bool complete)
		{
			int n = 0;
			foreach (Tween t in active.ToArray ())
				if (Equals (t.id, id)) {
					if (complete) t.Goto (t.Duration);
					active.Remove (t);
					n++;
				}
			return n;
		}

		internal static float Evaluate (Ease e, float t)
		{
			const float s = 1.70158f, s2 = s * 1.525f;
			switch (e) {
			case Ease.Linear: return t;
			case Ease.InQuad: return t * t;
			case Ease.OutQuad: return -t * (t - 2);
			case Ease.InCubic: return t * t * t;
			case Ease.OutCubic: t -= 1; return t * t * t + 1;
			case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
			case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow (2, -10 * t);
			case Ease.InBack: return t * t * ((s + 1) * t - s);
			case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			default:
				t *= 2;
				if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
				t -= 2;
				return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T> (this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetId<T> (this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T Pause<T> (this T t) where T : Tween { t.paused = true; return t; }
		public static T Play<T> (this T t) where T : Tween { t.paused = false; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener Move (Transform t, float d, bool local, Func<Vector3, Vector3> to)
		{
			return new Tweener (t, d, () => {
				Vector3 a = local ? t.localPosition : t.position, b = to (a);
				return k => {
					Vector3 v = Vector3.LerpUnclamped (a, b, k);
					if (local) t.localPosition = v;
					else t.position = v;
				};
			});
		}
		public static Tweener DOMove (this Transform t, Vector3 to, float d) { return Move (t, d, false, a => to); }
		public static Tweener DOMoveX (this Transform t, float x, float d) { return Move (t, d, false, a => new Vector3 (x, a.y, a.z)); }
		public static Tweener DOMoveY (this Transform t, float y, float d) { return Move (t, d, false, a => new Vector3 (a.x, y, a.z)); }
		public static Tweener DOLocalMoveX (this Transform t, float x, float d) { return Move (t, d, true, a => new Vector3 (x, a.y, a.z)); }
		public static Tweener DOLocalMoveY (this Transform t, float y, float d) { return Move (t, d, true, a => new Vector3 (a.x, y, a.z)); }

		static Tweener Scale (Transform t, float d, Func<Vector3, Vector3> to)
		{
			return new Tweener (t, d, () => {
				Vector3 a = t.localScale, b = to (a);
				return k => t.localScale = Vector3.LerpUnclamped (a, b, k);
			});
		}
		public static Tweener DOScale (this Transform t, Vector3 to, float d) { return Scale (t, d, a => to); }
		public static Tweener DOScale (this Transform t, float to, float d) { return Scale (t, d, a => new Vector3 (to, to, to)); }
		public static Tweener DOScaleX (this Transform t, float x, float d) { return Scale (t, d, a => new Vector3 (x, a.y, a.z)); }
		public static Tweener DOScaleY (this Transform t, float y, float d) { return Scale (t, d, a => new Vector3 (a.x, y, a.z)); }

		/// <summary>Turns the shortest way to the given Euler angles.</summary>
		public static Tweener DORotate (this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast)
		{
			return new Tweener (t, d, () => {
				Vector3 a = t.eulerAngles;
				float dz = Mathf.DeltaAngle (a.z, to.z);
				// Only z turns, the short way, while x and y take their end values from the first
				// step. DOTween's Fast mode turns every axis.
				return k => t.eulerAngles = new Vector3 (to.x, to.y, a.z + dz * k);
			});
		}

		public static Tweener DOColor (this SpriteRenderer r, Color to, float d)
		{
			return new Tweener (r, d, () => {
				Color a = r.color;
				return k => r.color = Color.LerpUnclamped (a, to, k);
			});
		}
		public static Tweener DOFade (this SpriteRenderer r, float to, float d)
		{
			return new Tweener (r, d, () => {
				Color a = r.color;
				return k => r.color = new Color (a.r, a.g, a.b, a.a + (to - a.a) * k);
			});
		}
		public static Tweener DOFade (this Material m, float to, float d)
		{
			return new Tweener (m, d, () => {
				Color a = m.color;
				return k => m.color = new Color (a.r, a.g, a.b, a.a + (to - a.a) * k);
			});
		}
		public static Tweener DOFade (this AudioSource s, float to, float d)
		{
			return new Tweener (s, d, () => {
				float a = s.volume;
				return k => s.volume = a + (to - a) * k;
			});
		}
	}
}
