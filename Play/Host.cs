using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part that Unity played: it registers the scene builders, loads the first scene,
/// drives the frame loop and turns typed commands into mouse, keys and text.
/// Coordinates are GUI pixels from the top left of the 1920x1200 screen, as `screen` prints them.
/// </summary>
public static class Host
{
	public const string Help = "commands: click X Y, down X Y, up X Y, move X Y, type TEXT, key NAME, wait SECONDS, screen, objects, scene, quit";

	private const string NoXY = "click, down, up and move take X Y, two numbers";

	private static bool ourRegistered;

	public static bool Quit { get { return Engine.quitRequested; } }

	public static IEnumerable<string> SceneNames()
	{
		Register();
		// Scene indices run from 0 up to the first one with no name, and each name is looked up
		// twice: once for the test and once to yield it.
		for (int i = 0; Engine.SceneName(i) != null; i++) yield return Engine.SceneName(i);
	}

	private static void Register()
	{
		// The flag is set before Scenes.Register runs. A call that comes back here from inside it
		// therefore returns at once instead of registering twice.
		if (ourRegistered) return;
		ourRegistered = true;
		Scenes.Register();
	}

	/// <summary>Starts over in the named scene, inside the Kongregate page's stand-in, and runs its first frame.</summary>
	public static bool Start(string scene)
	{
		Register();
		// An unknown name returns false before anything is reset, so the current scene keeps
		// running.
		if (!Engine.HasScene(scene)) return false;
		KongregatePage.Install();
		Engine.Reset();
		Engine.LoadScene(scene);
		// One frame runs here, so the scene has drawn once before the first command and Screen has
		// a frame to show.
		Engine.Step();
		return true;
	}

	/// <summary>Runs one command; returns what it prints.</summary>
	public static string Run(string line)
	{
		// Only the first space splits, so the text after the command keeps its inner spaces. A
		// blank line gives the command "" and prints nothing.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string command = words[0].ToLowerInvariant(), rest = words.Length > 1 ? words[1] : "";
		switch (command)
		{
			case "": return "";
			case "click":
				if (!Move(rest)) return NoXY;
				Engine.Step();   // the pointer arrives, then presses
				// A click takes three frames: one with the pointer at its new place and the button
				// up, one pressed, and one released.
				Press(true);
				Press(false);
				return "";
			case "down":
				if (!Move(rest)) return NoXY;
				// Down and up take no frame of their own for the move, so the pointer arrives in
				// the same frame as the button change.
				Press(true);
				return "";
			case "up":
				if (!Move(rest)) return NoXY;
				Press(false);
				return "";
			case "move":
				if (!Move(rest)) return NoXY;
				Engine.Step();
				return "";
			case "type":
				Input.Type(rest);
				Engine.Step();
				return "";
			case "key":
				KeyCode key;
				// The name is matched ignoring case, and a plain number also parses, named or not.
				if (!Enum.TryParse(rest.Trim(), true, out key)) return "no key named '" + rest.Trim() + "'; keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode)));
				Input.SetKey(key, true);
				Engine.Step();
				Input.SetKey(key, false);
				Engine.Step();
				return "";
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seconds)) return "wait takes SECONDS, a number";
				Wait(seconds);
				return "";
			case "screen": return Screen();
			case "objects": return Objects();
			case "scene": return Application.loadedLevelName;
			case "quit":
				Engine.quitRequested = true;
				return "";
			default: return Help;
		}
	}

	public static void Wait(float seconds)
	{
		// The 1e-4 keeps a quotient such as 30.00001 from rounding up to 31 frames. Zero or
		// negative seconds run no frame, and a quit stops the loop early.
		int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-4);
		for (int i = 0; i < frames && !Quit; i++) Engine.Step();
	}

	/// <summary>Moves the mouse to the X Y that the text gives; false, with the mouse left where it was, when it gives no two numbers.</summary>
	private static bool Move(string xy)
	{
		// Commas also separate, so "100,200" and "100, 200" both give 100 and 200. Any parts after
		// the second are ignored.
		string[] parts = xy.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		if (parts.Length < 2 || !float.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x)
			|| !float.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y)) return false;
		// GUI y runs down from the top while mouse y runs up from the bottom. On the 1200 high
		// screen, y 100 becomes 1100.
		Input.SetMouse(x, UnityEngine.Screen.height - y);
		return true;
	}

	private static void Press(bool held)
	{
		Input.SetButton(0, held);
		Engine.Step();
	}

	/// <summary>What the last frame drew, back to front.</summary>
	public static string Screen()
	{
		return string.Join("\n", GUI.lastFrame.Select(c => c.ToString()));
	}

	/// <summary>The active objects, with their path, position and components (a disabled one marked off, and what it looks like).</summary>
	public static string Objects()
	{
		StringBuilder s = new StringBuilder();
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			string components = string.Join(", ", go.myComponents.Skip(1).Select(c => c.GetType().Name
				+ ((c is Renderer && !((Renderer)c).enabled) || (c is Behaviour && !((Behaviour)c).enabled) ? " (off)" : "") + Look(c)));
			s.AppendLine(path + " " + go.transform.position + " [" + components + "]");
		}
		return s.ToString().TrimEnd();
	}

	/// <summary>
	/// What the component shows, where a script set it: a renderer's picture (its material's texture, else the material)
	/// and the colours and numbers set on the material (its tint, its cut-off); a block's cut of the block sheet (the
	/// lower left corner of its sprite, in UV) or that its sprite is hidden.
	/// </summary>
	private static string Look(Component c)
	{
		Material m = c is Renderer ? ((Renderer)c).myMaterial : null;
		if (m != null)
		{
			return " \"" + (m.mainTexture != null ? m.mainTexture.name : m.name) + "\""
				+ string.Concat(m.myColors.Select(p => " " + p.Key + " " + p.Value))
				+ string.Concat(m.myFloats.Select(p => " " + p.Key + " " + p.Value.ToString("0.00", CultureInfo.InvariantCulture)));
		}
		Sprite sprite = c is Block ? ((Block)c).sprite : null;
		if (sprite == null) return "";
		// The format 0.## drops trailing zeros: 0.5 prints as 0.5, 0.25 as 0.25, and 0 as 0.
		return sprite.hidden ? " hidden" : string.Format(CultureInfo.InvariantCulture, " cut {0:0.##} {1:0.##}", sprite.lowerLeftUV.x, sprite.lowerLeftUV.y);
	}
}
