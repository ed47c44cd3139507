using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// What the test classes share: a fresh data folder, a start past the prologue and the tutorial, clicks, and what is on screen.
static class Play
{
	public static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// The game started on dir (a new data folder when null) for a player who has seen the prologue and the tutorial;
	// prefs writes more of the player's preferences first. No frame is run yet.
	public static string Start(string dir = null, Action prefs = null)
	{
		dir = dir ?? NewDir();
		Engine.Reset(dir);
		PlayerPrefs.SetInt("GamePrologue", 1);
		PlayerPrefs.SetInt("TutorialNotic", 1);
		if (prefs != null) prefs();
		GameHost.Start(dir);
		return dir;
	}

	// Runs the game for this long; it is then in the main scene, and its draws repeat from here on (the scene seeded
	// Random from the clock).
	public static void InGame(float seconds)
	{
		GameHost.Wait(seconds);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		UnityEngine.Random.seed = 1;
	}

	// Holds the fight still: no kills, gold or deaths meanwhile.
	public static void Still()
	{
		foreach (GObject o in UnityEngine.Object.FindObjectsOfType<GObject>()) o.enabled = false;
	}

	public static void Click(string name, float wait = 0.5f)
	{
		Assert.True(GameHost.Click(name), "no active " + name);
		GameHost.Wait(wait);
	}

	// The first object, active or not, whose path ends with path; its label's text.
	public static GameObject Find(string path) { return Engine.SceneObjects().FirstOrDefault(g => Engine.PathOf(g).EndsWith(path)); }
	public static bool Shown(string path) { GameObject go = Find(path); return go != null && go.activeInHierarchy; }
	public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	// Some active object's path ends with path.
	public static bool Active(string path)
	{
		return Engine.SceneObjects().Any(go => go.activeInHierarchy && Engine.PathOf(go).EndsWith(path));
	}

	// The text of the first active label whose path ends with path at a whole part; null when none is shown.
	public static string Label(string path)
	{
		UILabel label = UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => ("/" + Engine.PathOf(l.gameObject)).EndsWith("/" + path));
		return label == null ? null : label.text;
	}

	public static string MessageBox() { return Label("PanelMessageBox/m_strContent"); }
}
