// Stands in for UnityEngine.Application, PlayerPrefs and Resources: scenes, data folders, saved preferences, loading from Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int loadedLevel { get { return Array.IndexOf(Engine.Scenes, loadedLevelName); } }
		/// <summary>
		/// Always English in this stub; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// Always reachable by local network here; Unity reports the device's actual connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string persistentDataPath { get { return Engine.Folder("persistent"); } }
		public static string temporaryCachePath { get { return Engine.Folder("cache"); } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(Engine.Scenes[index]); }
		/// <summary>
		/// Only records and prints the address; Unity opens it with the system.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Only sets a flag that stops Engine.Run; Unity closes the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	// Kept in <persistentDataPath>/PlayerPrefs.txt, one "type key value" line per key (i int, s string; key and value escaped);
	// read on first use, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Reset() { s_prefs = null; }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_prefs != null) return s_prefs;
				s_prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split(' ');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						s_prefs[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return s_prefs;
			}
		}
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Prefs)
			{
				string type = kv.Value is int ? "i" : "s";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append(' ').Append(Uri.EscapeDataString(kv.Key)).Append(' ').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
		/// <summary>
		/// Each change is written to the file at once; Unity keeps changes in memory until Save or
		/// a normal quit.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T t ? t : defaultValue; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
	}

	// Reads Resources/<path>.* beside the program. With no file: art (by its top folder, or the type asked) is a blank
	// object named after the path; anything else is a blank prefab; a text asset is missing (null), as in Unity.
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_folders = new Dictionary<string, Type>
		{
			{ "Texture", typeof(Texture2D) }, { "Shader", typeof(Shader) }, { "Sound", typeof(AudioClip) }, { "Material", typeof(Material) },
			{ "Data", typeof(TextAsset) }, { "Language", typeof(TextAsset) },
		};
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".xml", ".json", ".csv" };
		internal static void Reset() { s_cache.Clear(); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// Unity returns null for a path with no asset; here only a text asset does, anything else
		/// becomes a blank object or prefab.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Type kind = type;
			if (kind == typeof(Object) || kind == typeof(Texture))
			{
				Type byFolder;
				kind = s_folders.TryGetValue(path.Split('/')[0], out byFolder) ? byFolder : kind == typeof(Texture) ? typeof(Texture2D) : typeof(GameObject);
			}
			string key = kind.Name + ":" + path;
			Object o;
			if (s_cache.TryGetValue(key, out o) && o) return o;
			o = Make(path, kind);
			if (o != null) s_cache[key] = o;
			return o;
		}

		static Object Make(string path, Type kind)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (kind == typeof(TextAsset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => s_textExtensions.Contains(Path.GetExtension(f))) : null;
				return file == null ? null : new TextAsset(name, File.ReadAllBytes(file));
			}
			if (kind == typeof(GameObject)) return Engine.NewPrefab(name);
			if (!typeof(Object).IsAssignableFrom(kind) || typeof(Component).IsAssignableFrom(kind)) return null;
			var o = (Object)Activator.CreateInstance(kind, true);
			o.name = name;
			return o;
		}
	}
}
