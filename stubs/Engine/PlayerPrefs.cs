// Stand-in for the PreviewLabs PlayerPrefs saved-settings library: a working replacement. Values live
// in memory; Flush writes them to a file in Application.persistentDataPath, which the next launch
// reads back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs {
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// Each line of the file holds a key, its type (i or f) and its value, split by tabs.
		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] part = line.Split('\t');
							if (part.Length == 3)
								values[part[0]] = part[1] == "f" ? (object)float.Parse(part[2], CultureInfo.InvariantCulture) : int.Parse(part[2], CultureInfo.InvariantCulture);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }

		// Drops what is held in memory; the next read loads the file again.
		internal static void Forget() { values = null; }

		public static void Flush() {
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
				lines.Add(kv.Key + "\t" + (kv.Value is float ? "f" : "i") + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}
}
