// The example that plays the engine's part: it registers a builder for each scene, loads "title" and
// runs frames from commands typed on standard input (see README), until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Holds the object of the last press, so release sends OnPress(false) to it wherever the
	/// pointer was dragged. It is null while nothing is held.
	/// </summary>
	static GameObject pressed;

	public static void Main(string[] args)
	{
		PlayerPrefs.File = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "excavator-training", "PlayerPrefs.txt");
		Start(Array.IndexOf(args, "lite") >= 0);
		string line;
		// Stops when the game sets Engine.quit or input ends. Blank lines and lines starting with
		// # are skipped before the echo.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
		}
	}

	/// <summary>Registers the scenes and loads the title, as the player starts the game.</summary>
	public static void Start(bool lite)
	{
		// The title's builder captures lite, so every reload of the title keeps it. The 6 and 8
		// are the drive and dig tutorials' picture counts.
		Engine.Register("title", () => StartScenes.Title(lite));
		Engine.Register("warning", StartScenes.Warning);
		Engine.Register("menu", StartScenes.Menu);
		Engine.Register("drive_tutorial", () => StartScenes.Tutorial(typeof(DriveTutorialScene), 6));
		Engine.Register("dig_tutorial", () => StartScenes.Tutorial(typeof(DigTutorialScene), 8));
		Engine.Register("drive_mode", () => StartScenes.Mode(typeof(DriveModeScene)));
		Engine.Register("dig_mode", () => StartScenes.Mode(typeof(DigModeScene)));
		Engine.Register("drive", DriveScene.Build);
		Engine.Register("dig", DigScene.Build);
		Engine.Reset();
		Engine.LoadLevel("title");
	}

	public static void Command(string[] a)
	{
		// A button is pressed during a frame, after the scene's Start calls.
		Engine.Starts();
		switch (a[0])
		{
		case "wait": Engine.Run(Number(a[1])); break;
		// Holds K for S seconds, then releases it and runs one more frame so the release is seen.
		case "key": Input.SetKey(Key(a[1]), true); Engine.Run(Number(a[2])); Input.SetKey(Key(a[1]), false); Engine.Frame(); break;
		case "down": Input.SetKey(Key(a[1]), true); Engine.Frame(); break;
		case "up": Input.SetKey(Key(a[1]), false); Engine.Frame(); break;
		case "send":
			// A fourth word is typed by Argument. For example, "send Map Foo 2" tries Foo with int
			// 2 and, failing that, with 2f.
			object arg = a.Length > 3 ? Argument(a[3]) : null;
			// A whole number also fits a float parameter, as the editor would type it.
			if (!Engine.Call(Build.Find(a[1]), a[2], arg, a.Length > 3) && !(arg is int && Engine.Call(Build.Find(a[1]), a[2], (float)(int)arg, true)))
				Console.WriteLine("? no " + a[2] + " on " + a[1]);
			Engine.Frame();
			break;
		case "value":
			GameObject w = Build.Find(a[1]);
			// A slider takes the number. Otherwise the object must have a toggle, which is set on
			// by on, 1 or true and off by anything else.
			if (w.GetComponent<UISlider>() != null) w.GetComponent<UISlider>().Set(Number(a[2]));
			else w.GetComponent<UIToggle>().Set(a[2] == "on" || a[2] == "1" || a[2] == "true");
			Engine.Frame();
			break;
		case "press":
			// The pointer moves before NGUI's pressed object, the mouse key and OnPress(true) are
			// set. A frame then runs with all of them in place.
			pressed = Build.Find(a[1]);
			Pointer(Number(a[2]), Number(a[3]));
			UICamera.mMouse[0].pressed = pressed;
			Input.SetKey(KeyCode.Mouse0, true);
			pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
			break;
		case "drag": Pointer(Number(a[1]), Number(a[2])); Engine.Frame(); break;
		case "release":
			Input.SetKey(KeyCode.Mouse0, false);
			if (pressed != null) pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			UICamera.mMouse[0].pressed = pressed = null;
			Engine.Frame();
			break;
		case "focus": Engine.Broadcast("OnApplicationFocus", a[1] != "0"); Engine.Frame(); break;
		// Runs no frame, so it reports the state left by the last command.
		case "show": Console.Write(Show(a.Length > 1 ? Build.Find(a[1]) : null)); break;
		default: Console.WriteLine("? commands: wait S | key K S | down K | up K | send OBJECT METHOD [ARG] | value OBJECT X | press OBJECT X Y | drag X Y | release | focus 0|1 | show [OBJECT]"); break;
		}
	}

	static void Pointer(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		UICamera.mMouse[0].pos = new Vector2(x, y);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }
	/// <summary>
	/// Tries int, then invariant float, then exactly true or false. So "3" becomes int 3, "3.5"
	/// becomes a float, and "True" stays a string.
	/// </summary>
	static object Argument(string s)
	{
		int i;
		float f;
		if (int.TryParse(s, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (s == "true" || s == "false") return s == "true";
		return s;
	}

	/// <summary>The screen: each active label's text, sprite names, slider and toggle values.</summary>
	public static string Show(GameObject under)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat(CultureInfo.InvariantCulture, "scene: {0}  time: {1:0.00}\n", Application.loadedLevelName, Time.time);
		// With no object, every root is scanned. GetComponentsInChildren without true skips
		// inactive objects, and widgets of other types print nothing.
		foreach (GameObject root in under == null ? Engine.Roots() : new[] { under })
			foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
			{
				// Newlines are escaped so each widget takes one line.
				if (w is UILabel) sb.AppendFormat("  {0}: {1}\n", w.name, ((UILabel)w).text.Replace("\n", "\\n"));
				else if (w is UISprite) sb.AppendFormat("  {0} [{1}]\n", w.name, ((UISprite)w).spriteName);
				else if (w is UISlider) sb.AppendFormat(CultureInfo.InvariantCulture, "  {0} = {1:0.00}\n", w.name, ((UISlider)w).value);
				else if (w is UIToggle) sb.AppendFormat("  {0} = {1}\n", w.name, ((UIToggle)w).value ? "on" : "off");
			}
		return sb.ToString();
	}
}
