/*
 * Start gets a fresh engine to main_menu, Run turns one text command into input plus frames, and
 * Status reads the game back as one line. The input helpers set pointer or key state through
 * Engine, then step frames so the game's Update sees it; a tap is held down for one frame and
 * released on the next. Engine state is static and shared, so Start has to run before Run or
 * Status, and every frame loop stops once the game quits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The host's part: registers the two scenes, loads main_menu and turns typed commands into taps, keys and frames.</summary>
public static class Example
{
	const int FramesPerSecond = 60;

	public static void Start(int width, int height, string prefsFile)
	{
		// Reset clears the scene table and puts the screen back to 1920x1080, so the size and
		// scenes can only be set after it.
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		Engine.Scenes["main_menu"] = Scenes.MainMenu;
		Engine.Scenes["game_screen"] = Scenes.GameScreen;
		Engine.Begin("main_menu", prefsFile);
	}

	public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
	/// <summary>
	/// FirstOrDefault(c =&gt; c) relies on Object's bool conversion to skip objects that have no T.
	/// </summary>
	public static T Find<T>() where T : Component { return Engine.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c); }

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++) Engine.Step();
	}

	static void Touch(Vector3 at)
	{
		Engine.Pointer(true, at);
		Frames(1);
		Engine.Pointer(false, at);
		Frames(1);
	}

	/// <summary>Where the named object shows on screen: through the GUI camera, else the main camera.</summary>
	static Vector3? ScreenPoint(string name)
	{
		GameObject go = Find(name);
		if (!go) return null;
		// The first camera that exists and whose Sees accepts the position wins; if there is
		// neither, the object counts as off screen and the result is null.
		Camera cam = new[] { Control.GUICam, Camera.main }.FirstOrDefault(c => c && c.Sees(go.transform.position));
		return cam ? cam.WorldToScreenPoint(go.transform.position) : (Vector3?)null;
	}

	static void Swipe(Vector3 from, Vector3 to)
	{
		Engine.Pointer(true, from);
		Frames(1);
		// The pointer moves in five equal steps: a left swipe on a 1920-wide screen goes from 1536
		// to 384, 230.4 per frame, for seven frames counting press and release.
		for (int i = 1; i <= 5; i++)
		{
			Engine.Pointer(true, from + (to - from) * (i / 5f));
			Frames(1);
		}
		Engine.Pointer(false, to);
		Frames(1);
	}

	/// <summary>Plays one command; returns the status line, an error line, or null for a blank or comment line.</summary>
	public static string Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return null;
		float w = Screen.width, h = Screen.height, seconds;
		Vector3 middle = new Vector3(w / 2, h / 2, 0);
		// The key joins the first two words, so "swipe up" matches a case directly, while "wait 2"
		// and "tap play" fall through to default.
		switch (words[0] + (words.Length > 1 ? " " + words[1] : ""))
		{
			case "tap": Touch(middle); break;
			case "back": Engine.Press(KeyCode.Escape); Frames(1); break;
			case "pause": Engine.Background(); Frames(1); break;
			case "swipe left": Swipe(new Vector3(w * 0.8f, h / 2), new Vector3(w * 0.2f, h / 2)); break;
			case "swipe right": Swipe(new Vector3(w * 0.2f, h / 2), new Vector3(w * 0.8f, h / 2)); break;
			case "swipe up": Swipe(new Vector3(w / 2, h * 0.2f), new Vector3(w / 2, h * 0.8f)); break;
			case "swipe down": Swipe(new Vector3(w / 2, h * 0.8f), new Vector3(w / 2, h * 0.2f)); break;
			default:
				// Invariant culture keeps "." as the decimal point; 0.5 gives 30 frames, 0.01
				// rounds 0.6 up to 1, and a negative time gives none.
				if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					Frames((int)Math.Round(seconds * FramesPerSecond));
				else if (words[0] == "tap" && words.Length == 2)
				{
					Vector3? at = ScreenPoint(words[1]);
					// An unknown name returns here, before any frame runs.
					if (at == null) return "error: no object named " + words[1] + " on screen";
					Touch(at.Value);
				}
				else return "error: unknown command: " + line.Trim();
				break;
		}
		return Status();
	}

	/// <summary>One line: scene, bird, texts, what GUI drew, ad banner, music, pause.</summary>
	public static string Status()
	{
		List<string> parts = new List<string> { Application.loadedLevelName };
		Flappy bird = Find<Flappy>();
		if (bird) parts.Add(string.Format("bird {0} height {1:0.00} distance {2:0.00}", bird.state, bird.transform.position.y, bird.transform.position.z));
		parts.Add(string.Join(" ", Engine.Objects.Select(g => g.GetComponent<TextMesh>()).Where(t => t).Select(t => t.name + "=" + t.text)));
		parts.Add("gui: " + string.Join(", ", GUI.drawn.Select(d => d.text ?? string.Format("overlay {0:0.00}", d.color.a))));
		GoogleMobileAdBanner banner = Singletone<AndroidAdMobController>.instance.banner;
		parts.Add("ad " + (banner != null && banner.IsShowing ? "on" : "off"));
		MusicController music = Find<MusicController>();
		parts.Add("music " + (music && music.audio.isPlaying ? "on" : "off"));
		parts.Add("paused " + (Game.pause ? "yes" : "no"));
		// Empty parts are dropped, such as the text list when no TextMesh exists.
		return string.Join(" | ", parts.Where(p => p.Length > 0));
	}
}
