// The start: it loads the scene and runs the player loop on commands typed on standard input,
// doing the host's part: touches, UI button clicks and keys.
using System;
using System.Linq;
using UnityEngine;

public static class Program {

	public static void Main (string[] args) {
		int seed = Array.IndexOf (args, "--seed");
		string prefsFile = args.Where ((a, i) => i != seed && i != seed + 1 || seed < 0).FirstOrDefault ();
		Start (prefsFile ?? "playerprefs.txt", seed >= 0 ? int.Parse (args [seed + 1]) : (int?)null);
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			try {
				Command (line);
			} catch (Exception e) {
				Console.WriteLine ("? " + (e.InnerException ?? e).Message);
			}
		}
	}

	// Loads the scene and runs its first frame, in which the scripts start.
	public static void Start (string prefsFile, int? seed) {
		Scene.Load (prefsFile, seed);
		Frame ();
	}

	public static void Command (string line) {
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault ()) {
		case null:
			break;
		case "wait":
			for (int i = (int)Math.Round (float.Parse (word [1]) / Time.deltaTime); i > 0; i--) Frame ();
			break;
		case "tap":
			Vector2 point = ScreenPoint (word [1]);
			Frame (new Touch { phase = TouchPhase.Began, position = point });
			Frame (new Touch { phase = TouchPhase.Ended, position = point });
			break;
		case "swipe":
			Swipe (float.Parse (word [1]), float.Parse (word [2]), 0.3f);
			break;
		case "click":
			// What a UI button's On Click does: a public method of a script on the Code object.
			string[] target = word [1].Split ('.');
			Type type = typeof (ManagerGame).Assembly.GetType (target [0]);
			object[] arg = word.Skip (2).Select (a => bool.TryParse (a, out bool b) ? b : (object)int.Parse (a)).ToArray ();
			type.GetMethod (target [1]).Invoke (Scene.objects ["Code"].GetComponent (type), arg);
			Frame ();
			break;
		case "key":
			Input.keys.Add (word [1]);
			Frame ();
			break;
		default:
			Console.WriteLine ("? wait SECONDS, tap NAME, swipe DX DY, click SCRIPT.METHOD [ARG], key Escape|Jump or quit");
			break;
		}
	}

	// A touch from the ball's screen point, moved by dx, dy pixels over the given time, then ended.
	public static void Swipe (float dx, float dy, float seconds) {
		Vector2 start = ScreenPoint ("pokeball");
		int frames = (int)Math.Round (seconds / Time.deltaTime);
		Frame (new Touch { phase = TouchPhase.Began, position = start });
		for (int i = 1; i <= frames; i++) {
			Frame (new Touch { phase = TouchPhase.Moved, position = new Vector2 (start.x + dx * i / frames, start.y + dy * i / frames) });
		}
		Frame (new Touch { phase = TouchPhase.Ended, position = new Vector2 (start.x + dx, start.y + dy) });
	}

	private static Vector2 ScreenPoint (string name) {
		Vector3 point = Camera.main.WorldToScreenPoint (Scene.objects [name].transform.position);
		return new Vector2 (point.x, point.y);
	}

	public static void Frame (params Touch[] touches) {
		Input.touches = touches;
		PlayerLoop.Frame ();
		Input.keys.Clear ();
	}
}
