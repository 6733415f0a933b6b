// Stands in for Unity's player services: Input, Application, Screen, PlayerPrefs and the
// platform enums (a desktop player: the mouse is the pointer, there are no touches).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static bool s_Mouse;
		internal static Vector3 s_MousePos;
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PendingKeys = new HashSet<KeyCode>();
		internal static void BeginFrame()
		{
			HashSet<KeyCode> k = s_Keys;
			s_Keys = s_PendingKeys;
			s_PendingKeys = k;
			s_PendingKeys.Clear();
		}
		/// <summary>
		/// Only button 0 can read true; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
		public static Vector3 mousePosition { get { return s_MousePos; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 acceleration { get { return Host.Acceleration; } }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool multiTouchEnabled { get; set; } = true;
	}

	public static class Application
	{
		/// <summary>
		/// Always WindowsPlayer; Unity reports the platform that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static void LoadLevel(string name) { Host.LoadScene(name); }
		public static void Quit() { Host.QuitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only records and logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Host.LastOpenedUrl = url; Debug.Log("Application.OpenURL " + url); }
	}


	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	// Kept in memory; with a file attached (Host.SetPrefsFile) loaded from it and written on
	// every change and on Save. One "type<TAB>key<TAB>value" line a key, tabs/newlines escaped.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Data = new Dictionary<string, object>();
		static string s_File;

		internal static void Attach(string path)
		{
			s_File = path;
			if (path == null || !File.Exists(path)) return;
			s_Data.Clear();
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Unesc(p[1]), v = Unesc(p[2]);
				if (p[0] == "i") s_Data[k] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_Data[k] = float.Parse(v, CultureInfo.InvariantCulture);
				else s_Data[k] = v;
			}
		}
		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unesc(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
				}
				b.Append(c);
			}
			return b.ToString();
		}
		public static void Save()
		{
			if (s_File == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Data)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(t).Append('\t').Append(Esc(kv.Key)).Append('\t').Append(Esc(v)).Append('\n');
			}
			File.WriteAllText(s_File, b.ToString());
		}
		/// <summary>
		/// Unity keeps changes in memory until Save is called or the player quits.
		/// </summary>
		static void Set(string key, object value) { s_Data[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return s_Data.TryGetValue(key, out v) && v is T t ? t : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return s_Data.ContainsKey(key); }
		public static void DeleteAll() { s_Data.Clear(); Save(); }
	}
}
