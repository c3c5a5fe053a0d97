// The start program: builds scene 0 and reads commands from stdin, one a line, echoing each.
// Screen points are in pixels, origin bottom-left (480 x 800).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// Blank lines are skipped without an echo, and every other line is echoed with "&gt; " before
	/// it runs. An exception from Do, such as a missing argument or a number that won't parse, is
	/// printed as a bad command and reading goes on.
	/// </summary>
	public static void Main ()
	{
		Start ();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine ()) != null) {
			if (line.Trim ().Length == 0) continue;
			Console.WriteLine ("> " + line);
			if (line.Trim () == "quit") break;
			try {
				Do (line);
			} catch (Exception e) {
				Console.WriteLine ("bad command: " + e.Message);
			}
		}
	}

	public static void Start ()
	{
		// Host.Load (0) builds scene 0 at once from Host.Scenes[0], so that list must already hold
		// the scene at this point.
		Scenes.Register ();
		Host.Load (0);
	}

	static float F (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command: tap, swipe, drag, press, type, key, wait, load or show.</summary>
	public static void Do (string line)
	{
		string[] a = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// This is everything after the command word, with inner spaces kept, so "press Play
		// Button" names the button "Play Button".
		string rest = line.Trim ().Substring (a[0].Length).Trim ();
		switch (a[0]) {
		case "tap":
			// A gesture takes its move frames plus one press frame and one release frame, so tap
			// runs 4 frames, swipe 5 and drag 38. A tap starts and ends at the same point.
			Gesture (F (a[1]), F (a[2]), F (a[1]), F (a[2]), 2);
			break;
		case "swipe":
			Gesture (F (a[1]), F (a[2]), F (a[3]), F (a[4]), 3);
			break;
		case "drag":
			Gesture (F (a[1]), F (a[2]), F (a[3]), F (a[4]), 36);
			break;
		case "press":
			Button b = Host.Objects.Select (o => o.GetComponent<Button> ()).FirstOrDefault (x => x != null && x.name == rest);
			if (b == null) Console.WriteLine ("no button " + rest);
			else try {
				b.onClick.Invoke ();
			} catch (Exception e) {
				// An exception from a click listener is counted in Host.Exceptions as a script
				// error, not reported as a bad command. One frame then runs whether or not the
				// button was found.
				Host.Caught (e);
			}
			Host.Frame ();
			break;
		case "type":
			InputField f = Host.Objects.Select (o => o.GetComponent<InputField> ()).FirstOrDefault (x => x != null);
			if (f == null) Console.WriteLine ("no input field");
			else f.text = rest;
			break;
		case "key":
			// Case is ignored, so "key escape" gives KeyCode.Escape, and an unknown name throws
			// and is reported as a bad command. The key is seen by GetKeyDown in the frame that
			// follows.
			Host.Key ((KeyCode)Enum.Parse (typeof (KeyCode), rest, true));
			Host.Frame ();
			break;
		case "wait":
			// Seconds are rounded to frames at 60 a second, with at least one frame: "wait 0.5"
			// runs 30 frames and "wait 0" runs 1.
			Host.Advance (F (a[1]));
			break;
		case "load":
			int index;
			// A number loads by build index and anything else by scene name. LoadLevel only marks
			// the scene as pending, and the next frame builds it at its end.
			if (int.TryParse (rest, out index)) Application.LoadLevel (index);
			else Application.LoadLevel (rest);
			Host.Frame ();
			break;
		case "show":
			Console.Write (Show ());
			break;
		default:
			Console.WriteLine ("unknown command " + a[0]);
			break;
		}
	}

	/// <summary>Press at the first point, move to the second over the given frames, release there.</summary>
	static void Gesture (float x1, float y1, float x2, float y2, int frames)
	{
		Host.Press (x1, y1);
		Host.Frame ();
		for (int i = 1; i <= frames; i++) {
			// Step i lies i/frames of the way along, so a swipe from (100, 200) to (400, 200) over
			// 3 frames moves to x = 200, 300 and 400.
			Host.Move (x1 + (x2 - x1) * i / frames, y1 + (y2 - y1) * i / frames);
			Host.Frame ();
		}
		Host.Release (x2, y2);
		Host.Frame ();
	}

	/// <summary>What a person would see: the scene, tappable objects and texts, the GUI, the audio playing, the board.</summary>
	public static string Show ()
	{
		var s = new StringBuilder ();
		s.AppendLine ("scene " + Application.loadedLevelName + " at " + Time.time.ToString ("0.00", CultureInfo.InvariantCulture) + " s");
		Camera cam = Camera.main;
		foreach (GameObject o in Host.Objects) {
			Collider2D c = o.GetComponent<Collider2D> ();
			TextMesh t = o.GetComponent<TextMesh> ();
			// Skipped are objects with neither an enabled 2D collider nor a TextMesh, objects
			// carrying a Kotak (the board section lists those), and every object when there is no
			// main camera.
			if (!(c && c.enabled) && t == null || o.GetComponent<Kotak> () || !cam) continue;
			Vector3 p = cam.WorldToScreenPoint (o.transform.position);
			s.AppendLine (string.Format (CultureInfo.InvariantCulture, "  {0} ({1:0}, {2:0}){3}", o.name, p.x, p.y, t == null ? "" : " \"" + t.text.Replace ("\n", " ") + "\""));
		}
		foreach (Host.Drawn d in Host.Gui)
			s.AppendLine (string.Format (CultureInfo.InvariantCulture, "  gui {0} \"{1}\" at ({2}, {3}) {4}x{5}", d.button ? "button" : "label", d.text.Replace ("\n", " "), d.rect.x, d.rect.y, d.rect.width, d.rect.height));
		foreach (GameObject o in Host.Objects) {
			AudioSource a = o.GetComponent<AudioSource> ();
			if (a != null && a.isPlaying) s.AppendLine ("  playing " + a.clip.name + " (" + o.name + ") volume " + a.volume.ToString ("0.##", CultureInfo.InvariantCulture));
		}
		Core_Game core = cam ? cam.GetComponent<Core_Game> () : null;
		// The board comes from Core_Game's private instance field map, read by reflection. With no
		// main camera, or no Core_Game on it, the board section is left out.
		var map = core == null ? null : (GameObject[,])typeof (Core_Game).GetField ("map", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (core);
		if (map != null) {
			s.AppendLine ("  board (tile types; . no tile, -1 filled):");
			for (int i = 0; i < map.GetLength (0); i++) {
				s.Append ("   ");
				for (int j = 0; j < map.GetLength (1); j++) {
					Kotak k = map[i, j] ? map[i, j].GetComponent<Kotak> () : null;
					Vector3 p = k == null ? Vector3.zero : cam.WorldToScreenPoint (k.transform.position);
					s.Append (k == null ? "      .     " : string.Format (CultureInfo.InvariantCulture, " {0,3}@{1:0},{2:0}", k.tipe, p.x, p.y));
				}
				s.AppendLine ();
			}
		}
		return s.ToString ();
	}
}
