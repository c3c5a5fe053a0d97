// Drives the game as the player does: started once per test run from Splash, then scenes are loaded from there.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Game
{
	public static string FirstScene, SceneAfterSplash;
	public static bool BannerAtStart;

	public static void Start ()
	{
		if (FirstScene != null) return;
		Player.Start ();
		FirstScene = Application.loadedLevelName;
		Host.Advance (15);
		SceneAfterSplash = Application.loadedLevelName;
		BannerAtStart = Iklan.banner != null && Iklan.banner.IsVisible;
		PlayerPrefs.SetInt ("tutorial1", 1);
		PlayerPrefs.SetInt ("tutorial2", 1);
	}

	public static void Load (string scene, float seconds = 2)
	{
		Start ();
		Application.LoadLevel (scene);
		Host.Advance (seconds);
	}

	/// <summary>A classic level, as the level select opens it.</summary>
	public static void Play (int pack, int level)
	{
		PilihMode.isFreeMode = false;
		PlayerPrefs.SetInt ("pack", pack);
		PlayerPrefs.SetInt ("level", level);
		Load ("InGame", 1);
	}

	/// <summary>A level typed into the Editor and played with a wind, out of time attack.</summary>
	public static void Editor (string level, int wind)
	{
		PilihMode.isFreeMode = false;
		Load ("Editor", 0.5f);
		PlayerPrefs.SetInt ("wind", wind);
		Do ("type " + level);
		Do ("press Play");
		Host.Advance (0.5f);
	}

	public static void Do (string command) { Player.Do (command); }

	public static GameObject Find (string name) { return Host.Objects.FirstOrDefault (o => o.name == name); }

	public static Vector3 Screen (GameObject o) { return Camera.main.WorldToScreenPoint (o.transform.position); }

	public static void Tap (string name, float seconds = 1) { Tap (Find (name), seconds); }

	public static void Tap (GameObject o, float seconds = 1)
	{
		Vector3 p = Screen (o);
		Do ("tap " + p.x + " " + p.y);
		Host.Advance (seconds);
	}

	public static Core_Game Core { get { return Camera.main.GetComponent<Core_Game> (); } }

	public static GameObject[,] Map {
		get { return (GameObject[,])typeof (Core_Game).GetField ("map", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (Core); }
	}

	/// <summary>The tile types, rows joined by ';', cells by ','; '.' where there is no tile.</summary>
	public static string Board ()
	{
		GameObject[,] m = Map;
		return string.Join (";", Enumerable.Range (0, m.GetLength (0)).Select (i => string.Join (",",
			Enumerable.Range (0, m.GetLength (1)).Select (j => m[i, j] ? m[i, j].GetComponent<Kotak> ().tipe.ToString () : "."))));
	}

	/// <summary>Swipes (or drags, slowly) a tile one tile's way and waits for the flow to end.</summary>
	public static void Move (int row, int col, string dir, string gesture = "swipe")
	{
		GameObject[,] m = Map;
		Vector3 a = Screen (m[row, col]);
		int dr = dir == "down" ? 1 : dir == "up" ? -1 : 0, dc = dir == "right" ? 1 : dir == "left" ? -1 : 0;
		Vector3 b = Screen (m[row + dr, col + dc] ?? m[row, col]);
		if (b.x == a.x && b.y == a.y) b = a + new Vector3 (dc * 100, -dr * 100, 0);
		Do (gesture + " " + a.x + " " + a.y + " " + b.x + " " + b.y);
		for (int k = 0; k < 1200 && !Core.InputEnable; k++) Host.Frame ();
		Host.Advance (0.1f);
	}

	/// <summary>Lets a cross-fade in progress end, then plays the current track from its start.</summary>
	public static AudioSource[] QuietBgm ()
	{
		AudioSource a = Find ("bgm1").GetComponent<AudioSource> (), b = Find ("bgm2").GetComponent<AudioSource> ();
		for (int k = 0; k < 1200 && a.isPlaying && b.isPlaying; k++) Host.Frame ();
		Sound._bgm.playBGMBiasa ();
		return a.isPlaying ? new[] { a, b } : new[] { b, a };
	}

	public static string Text (string name) { return Find (name).GetComponent<TextMesh> ().text; }
}
