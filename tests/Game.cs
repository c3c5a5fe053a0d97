// Drives the game as the player does: started once per test run from Splash, then scenes are loaded from there.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Game
{
	static bool started;

	public static void Start ()
	{
		if (started) return;
		started = true;
		Player.Start ();
		Host.Advance (15);
	}

	public static void Load (string scene, float seconds = 2)
	{
		Start ();
		Application.LoadLevel (scene);
		Host.Advance (seconds);
	}

	public static void Do (string command) { Player.Do (command); }

	public static GameObject Find (string name) { return Host.Objects.FirstOrDefault (o => o.name == name); }

	/// <summary>Taps an object at its screen point.</summary>
	public static void Tap (string name)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (Find (name).transform.position);
		Do ("tap " + (int)p.x + " " + (int)p.y);
	}
}
