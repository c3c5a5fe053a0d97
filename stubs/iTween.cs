// Stand-in for the iTween plug-in: the calls FLOU's scripts make (keys x, y, z, time, delay, EaseType,
// alpha, color), built on the DOTween stand-in's tweens. RotateBy's z is in whole turns.
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo, easeInBack }

	public static Hashtable Hash (params object[] args)
	{
		var h = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static float Get (Hashtable h, string key, float fallback)
	{
		return h.ContainsKey (key) ? Convert.ToSingle (h[key]) : fallback;
	}

	static void Run (GameObject target, Hashtable h, Func<Action<float>> begin)
	{
		object e = h["EaseType"] ?? EaseType.easeOutExpo;
		var type = e as EaseType? ?? (EaseType)Enum.Parse (typeof (EaseType), e.ToString ());
		var ease = (Ease)Enum.Parse (typeof (Ease), type.ToString ().Substring (4));
		Tweener t = new Tweener (target.transform, Get (h, "time", 1), begin).SetEase (ease);
		DOTween.Sequence ().Insert (Get (h, "delay", 0), t);
	}

	static Vector3 Axes (Hashtable h, Vector3 v)
	{
		return new Vector3 (Get (h, "x", v.x), Get (h, "y", v.y), Get (h, "z", v.z));
	}

	public static void MoveBy (GameObject target, Hashtable h)
	{
		Transform t = target.transform;
		Run (target, h, () => {
			Vector3 a = t.position, by = Axes (h, Vector3.zero);
			return k => t.position = a + by * k;
		});
	}

	public static void MoveTo (GameObject target, Hashtable h)
	{
		Transform t = target.transform;
		Run (target, h, () => {
			Vector3 a = t.position, b = Axes (h, a);
			return k => t.position = Vector3.LerpUnclamped (a, b, k);
		});
	}

	public static void RotateBy (GameObject target, Hashtable h)
	{
		Transform t = target.transform;
		Run (target, h, () => {
			Vector3 a = t.localRotation.eulerAngles;
			float by = Get (h, "z", 0) * 360;
			return k => t.localRotation = Quaternion.Euler (a.x, a.y, a.z + by * k);
		});
	}

	public static void ScaleTo (GameObject target, Hashtable h)
	{
		Transform t = target.transform;
		Run (target, h, () => {
			Vector3 a = t.localScale, b = Axes (h, a);
			return k => t.localScale = Vector3.LerpUnclamped (a, b, k);
		});
	}

	/// <summary>The colour of a sprite, else of a renderer's material.</summary>
	static Color GetColor (GameObject g)
	{
		SpriteRenderer s = g.GetComponent<SpriteRenderer> ();
		if (s) return s.color;
		Renderer r = g.GetComponent<Renderer> ();
		return r ? r.material.color : Color.white;
	}
	static void SetColor (GameObject g, Color c)
	{
		SpriteRenderer s = g.GetComponent<SpriteRenderer> ();
		// Colours only the target's own sprite or material, whereas iTween by default also colours
		// its children and lights.
		if (s) s.color = c;
		else if (g.GetComponent<Renderer> ()) g.GetComponent<Renderer> ().material.color = c;
	}

	static void ColorTween (GameObject target, Hashtable h, Func<Color, Color> to)
	{
		Run (target, h, () => {
			Color a = GetColor (target), b = to (a);
			return k => SetColor (target, Color.LerpUnclamped (a, b, k));
		});
	}

	public static void ColorTo (GameObject target, Hashtable h)
	{
		ColorTween (target, h, a => (Color)h["color"]);
	}

	public static void FadeTo (GameObject target, Hashtable h)
	{
		ColorTween (target, h, a => new Color (a.r, a.g, a.b, Get (h, "alpha", a.a)));
	}

	/// <summary>Sets the alpha given at once, then fades back to the alpha it had.</summary>
	public static void FadeFrom (GameObject target, Hashtable h)
	{
		Color was = GetColor (target);
		SetColor (target, new Color (was.r, was.g, was.b, Get (h, "alpha", was.a)));
		ColorTween (target, h, a => was);
	}
}
