// Stand-in for Unity 4's runtime services (Time, Input, PlayerPrefs, Application, Resources, Debug,
// Screen and the editor attributes): own code written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double exact;
		public static float time { get { return (float)exact; } }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float frame)
		{
			frameCount++;
			// Real time here advances by the frame length passed in, not by the wall clock as in
			// Unity.
			realtimeSinceStartup += frame;
			deltaTime = frame * timeScale;
			exact += deltaTime;
		}
		internal static void Reset() { exact = 0; deltaTime = 0; timeScale = 1; realtimeSinceStartup = 0; frameCount = 0; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		LeftShift, LeftControl, Mouse0
	}

	/// <summary>Input as the player gives it; the example sets keys and the pointer.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		/// <summary>Presses or releases a key (the example's keyboard).</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetButton(string name) { return name == "Fire1" && (held.Contains(KeyCode.Mouse0) || held.Contains(KeyCode.LeftControl)); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
	}

	/// <summary>Kept in a file between runs when File is set (the example), in memory otherwise.</summary>
	public static class PlayerPrefs
	{
		public static string File;
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Reload()
		{
			values.Clear();
			if (File == null || !System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File, Encoding.UTF8))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		public static void Save()
		{
			if (File == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values) sb.Append(pair.Key).Append('\t').Append(pair.Value).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
			System.IO.File.WriteAllText(File, sb.ToString(), Encoding.UTF8);
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		/// <summary>
		/// Every SetInt writes the file at once, where Unity keeps the value in memory until Save
		/// or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit()
		{
			if (Engine.quit) return;
			Engine.Broadcast("OnApplicationQuit", null);
			Engine.quit = true;
			Console.WriteLine("quit");
		}
		/// <summary>
		/// The address is only printed; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
	}

	/// <summary>Loads the placeholder assets under the project's Resources folder.</summary>
	public static class Resources
	{
		static string root;

		static string Root()
		{
			if (root != null) return root;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return root = Path.Combine(d.FullName, "Resources");
			return root = "";
		}

		public static Object Load(string path)
		{
			string dir = Path.Combine(Root(), Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != name) continue;
				// Only .wav and .png files load; a clip's length is the data after a 44-byte
				// header divided by the byte-rate field at offset 28 of the WAV header, not the
				// decoded clip as in Unity.
				if (file.EndsWith(".wav")) return new AudioClip(name, WavLength(file));
				if (file.EndsWith(".png")) return new Texture2D { name = name };
			}
			return null;
		}

		static float WavLength(string file)
		{
			byte[] b = System.IO.File.ReadAllBytes(file);
			if (b.Length < 44) return 0;
			int rate = BitConverter.ToInt32(b, 28);
			return rate > 0 ? (b.Length - 44) / (float)rate : 0;
		}
	}

	/// <summary>Unity's log, written to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed here; Unity reports the real window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
