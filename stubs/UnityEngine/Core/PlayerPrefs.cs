// Plain stand-in for Unity, written here: PlayerPrefs, in memory, saved to a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Values live in an in-memory dictionary and reach disk only through Save, as a tab-separated
	/// text file under persistentDataPath, whereas Unity keeps them in platform storage such as the
	/// Windows registry.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		// One line a key: type letter, escaped key, escaped value.
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in s_Values)
			{
				char type = kv.Value is int ? 'i' : kv.Value is float ? 'f' : 's';
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		// The values saved last in this persistentDataPath (called by PlayerLoop.Reset).
		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
				// A malformed number in the file makes Load throw, and since PlayerLoop.Reset
				// calls Load, the whole reset fails.
				if (p[0] == "i") s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_Values[key] = value;
			}
		}
	}
}
