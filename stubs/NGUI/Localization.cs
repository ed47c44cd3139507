// Stand-in for NGUI's Localization (with the game's formatting Get): `key = value` language files.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> s_dict = new Dictionary<string, string>();

	// Reads `key = value` lines as NGUI's ByteReader does: `//` lines are comments, `\n` in a value is a line break.
	public static void Load(TextAsset asset)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.StartsWith("//") || eq < 0) continue;
			dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		s_dict = dict;
	}

	// The key itself when it has no entry; formatted with args when any are given.
	public static string Get(string key, params object[] args)
	{
		string val;
		if (!s_dict.TryGetValue(key, out val)) val = key;
		return args.Length > 0 ? string.Format(val, args) : val;
	}
}
