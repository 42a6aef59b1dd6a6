// Plain stand-in for the Unity engine's static services (Unity is not to be had here): time, input, screen, log,
// application, PlayerPrefs in a text file, and the immediate-mode GUI, which keeps what it drew for the host to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 acceleration;
		internal static bool escape;

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		static bool cancelled;

		// Every script hears OnApplicationQuit; the player ends unless one of them cancels.
		public static void Quit()
		{
			cancelled = false;
			Host.SendAll("OnApplicationQuit");
			Host.quit = !cancelled;
		}

		public static void CancelQuit() { cancelled = true; }

		// There is no browser here: the URL is written out.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	// Held in memory, read at first use from PlayerPrefs.txt (key=value lines) in the working folder, written back by Save.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> all
		{
			get
			{
				return prefs ?? (prefs = File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
					: new Dictionary<string, string>());
			}
		}

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static int GetInt(string key) { int value; return all.ContainsKey(key) && int.TryParse(all[key], out value) ? value : 0; }
		public static void SetInt(string key, int value) { all[key] = value.ToString(); }
		public static string GetString(string key) { return all.ContainsKey(key) ? all[key] : ""; }
		public static void SetString(string key, string value) { all[key] = value; }
		public static void DeleteKey(string key) { all.Remove(key); }
		public static void Save() { File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value)); }
	}

	// Blank placeholder art.
	public class Texture2D
	{
		public string name;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState(), hover = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		// What was drawn in the last frame, for the host to show.
		public static readonly List<string> drawn = new List<string>();
		internal static Vector3? click;

		public static void Box(Rect position, string text) { drawn.Add("box " + position + " " + text); }
		public static void Label(Rect position, string text) { drawn.Add("label " + position + " " + text); }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("button " + position + " " + skin.button.normal.background?.name);
			return click.HasValue && position.Contains(click.Value);
		}
	}
}
