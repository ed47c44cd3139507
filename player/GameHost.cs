// The host side of the game: starts the engine stand-in on scene GameLogo and feeds it time, clicks and keys; the start program and the tests both drive the game through it.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class GameHost
{
	// A fresh world on the data folder (default: GAME_DATA_DIR, else GameData beside the program), with the server stand-ins registered.
	public static void Start(string dataDir = null)
	{
		Engine.Reset(dataDir);
		Engine.SceneValue = SceneValues.Get;
		GameServer.Servers.Register();
		Application.LoadLevel("GameLogo");
	}

	// Runs frames of 1/30 s for this long.
	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	// The first active object whose name or path ends with name gets the click NGUI would send (the message OnClick).
	// An object whose name ends with a whole path part is preferred ("OK" picks ".../OK" over ".../BtnOK").
	public static bool Click(string name)
	{
		var active = Engine.SceneObjects().Where(go => go.activeInHierarchy).ToList();
		GameObject target = active.FirstOrDefault(go => ("/" + Engine.PathOf(go)).EndsWith("/" + name))
			?? active.FirstOrDefault(go => Engine.PathOf(go).EndsWith(name));
		if (target == null) return false;
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// A tap of the key (a KeyCode name such as Escape): down on the next frame, up on the one after; both frames are run.
	public static bool Key(string key)
	{
		KeyCode code;
		if (!Enum.TryParse(key, true, out code)) return false;
		Engine.PressKey(code);
		Engine.Frame();
		Engine.Frame();
		return true;
	}

	// Every active label as "path: text", one a line (line breaks in a text shown as \n).
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			sb.Append(Engine.PathOf(label.gameObject)).Append(": ").Append((label.text ?? "").Replace("\n", "\\n")).Append('\n');
		return sb.ToString();
	}

	public static bool Quit { get { return Engine.QuitRequested; } }
}
