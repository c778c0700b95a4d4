// Stand-in for the Unity engine (UnityEngine): application, screen and platform settings, PlayerPrefs kept in a text file,
// and Resources, whose Load finds nothing (null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public static class Application
	{
		/// <summary>
		/// This is settable here, while Unity's is read-only and reports where the player runs.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

		// Sets the frame step (1/60 s when unset or <= 0).
		public static int targetFrameRate { get; set; } = -1;

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index);
		}

		// Unloads the scene at the end of the frame and sets Engine.quit.
		public static void Quit()
		{
			Engine.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			// The address is printed and recorded instead of being handed to the system to open,
			// as Unity does.
			Console.Out.WriteLine("OpenURL: " + url);
			Engine.openedURLs.Add(url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes that can be set, while Unity's width, height and dpi are read-only
		/// and come from the display.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get; set; } = 326f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public class TouchScreenKeyboard
	{
		public static bool visible;
		public static bool hideInput;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return null;
		}
	}

	// One key a line: type (i, f or s), tab, key, tab, value; backslash, tab and line breaks escaped.
	public static class PlayerPrefs
	{
		private static string _path = "PlayerPrefs.txt";
		private static Dictionary<string, (char type, string value)> data = new Dictionary<string, (char, string)>();
		private static bool loaded;

		/// <summary>
		/// This is not in Unity: setting the file makes the next get, set or save load it first.
		/// </summary>
		public static string path
		{
			get { return _path; }
			set { _path = value; loaded = false; }
		}

		public static void Load()
		{
			data = new Dictionary<string, (char, string)>();
			loaded = true;
			if (!File.Exists(_path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(_path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1)
				{
					data[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
				}
			}
		}

		public static bool HasKey(string key)
		{
			EnsureLoaded();
			return data.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value = Get(key, 'i');
			return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value = Get(key, 'f');
			return value == null ? defaultValue : float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? string.Empty);
		}


		public static void DeleteAll()
		{
			data = new Dictionary<string, (char, string)>();
			loaded = true;
			Save();
		}

		public static void Save()
		{
			EnsureLoaded();
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, (char type, string value)> entry in data)
			{
				text.Append(entry.Value.type).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(entry.Value.value)).Append('\n');
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(_path));
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(_path, text.ToString());
		}

		private static void EnsureLoaded()
		{
			if (!loaded)
			{
				Load();
			}
		}

		private static string Get(string key, char type)
		{
			EnsureLoaded();
			return data.TryGetValue(key, out (char type, string value) entry) && entry.type == type ? entry.value : null;
		}

		/// <summary>
		/// The file is written on every set, while Unity keeps changes until Save or quit.
		/// </summary>
		private static void Set(string key, char type, string value)
		{
			EnsureLoaded();
			data[key] = (type, value);
			Save();
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		private static string Unescape(string s)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					text.Append(s[i] == 't' ? '\t' : s[i] == 'r' ? '\r' : s[i] == 'n' ? '\n' : s[i]);
				}
				else
				{
					text.Append(s[i]);
				}
			}
			return text.ToString();
		}
	}
}
