// Stand-in for the Unity engine's value types (UnityEngine): vectors, colour, rotation about z, rects,
// Mathf and a seeded Random, so that runs are deterministic. Only the members that FLOU's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public override string ToString () { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (); } }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float k) { return new Vector3 (a.x * k, a.y * k, a.z * k); }
		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public static Vector3 LerpUnclamped (Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	/// <summary>A rotation held as Euler angles; every rotation FLOU makes is about z.</summary>
	public struct Quaternion
	{
		Vector3 euler;
		public static Quaternion identity { get { return new Quaternion (); } }
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
		public Vector3 eulerAngles {
			get { return new Vector3 (Mathf.Repeat (euler.x, 360), Mathf.Repeat (euler.y, 360), Mathf.Repeat (euler.z, 360)); }
			set { euler = value; }
		}
		/// <summary>
		/// Adds the angles axis by axis. For turns about z alone this equals Unity's product, but
		/// for turns about mixed axes it does not.
		/// </summary>
		public static Quaternion operator * (Quaternion a, Quaternion b) { return Euler (a.euler.x + b.euler.x, a.euler.y + b.euler.y, a.euler.z + b.euler.z); }
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			// Turns v about z only and ignores the x and y angles, unlike Unity, which applies the
			// full rotation.
			double r = q.euler.z * Math.PI / 180, c = Math.Cos (r), s = Math.Sin (r);
			return new Vector3 ((float)(c * v.x - s * v.y), (float)(s * v.x + c * v.y), v.z);
		}
		public Quaternion Inverse () { return Euler (-euler.x, -euler.y, -euler.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1) { }
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color gray { get { return grey; } }
		/// <summary>
		/// Compares the channels exactly, unlike Unity, whose colour equality allows a small
		/// tolerance.
		/// </summary>
		public static bool operator == (Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
		public static bool operator != (Color p, Color q) { return !(p == q); }
		public static Color LerpUnclamped (Color p, Color q, float t)
		{
			return new Color (p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
		}
		public override bool Equals (object o) { return o is Color c && c == this; }
		public override int GetHashCode () { return HashCode.Combine (r, g, b, a); }
		public override string ToString () { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public static int RoundToInt (float f) { return (int)Math.Round (f, MidpointRounding.ToEven); }
		public static float Round (float f) { return (float)Math.Round (f, MidpointRounding.ToEven); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int i) { return Math.Abs (i); }
		public static float Repeat (float t, float length) { return t - (float)Math.Floor (t / length) * length; }
		public static float DeltaAngle (float current, float target)
		{
			float d = Repeat (target - current, 360);
			return d > 180 ? d - 360 : d;
		}
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random (0);
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
		/// <summary>
		/// The result stays below max, whereas Unity's float Range can return max itself.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }
	}
}
