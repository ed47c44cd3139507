// The host side of the game: starts the engine stand-in on scene GameLogo and feeds it time, clicks and keys; the start program and the tests both drive the game through it.
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;

public static class GameHost
{
	// A fresh world on the data folder (default: GAME_DATA_DIR, else GameData beside the program), with the server stand-ins registered.
	public static void Start(string dataDir = null)
	{
		Engine.Reset(dataDir);
		// As at a new start of the program, every static of the game and of the plug-ins starts from its initial value (the
		// server's queue, the click hold-off, the saved values, events still pointing at the last world...): each is cleared,
		// then each type initializer runs again, called through emitted code since reflection does not run one twice.
		foreach (System.Type t in new[] { typeof(Server).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()))
		{
			if (t.ContainsGenericParameters || t.Namespace == "UnityEngine") continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			var cctor = new DynamicMethod("cctor", null, System.Type.EmptyTypes, t.Module, true);
			ILGenerator il = cctor.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)cctor.CreateDelegate(typeof(Action)))();
		}
		Engine.SceneValue = SceneValues.Get;
		Engine.PrefabParts = SceneValues.PrefabParts;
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
		// A drop on the field is tapped where the game layer's camera shows it (GItemObject.cs:82 reads the touch through it).
		if (target.tag == "ItemObject")
		{
			Vector3 v = GameObject.FindWithTag("CameraLayer1").GetComponent<Camera>().WorldToViewportPoint(target.transform.position);
			Engine.Touch(new Vector3(v.x * Screen.width, v.y * Screen.height, 0f));
		}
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

	// Text typed on the on-screen keyboard the game has open (the nickname entry); false when none is open.
	public static bool Type(string text)
	{
		return Engine.TypeText(text);
	}

	// Every active label as "path: text", one a line (line breaks in a text shown as \n).
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			sb.Append(Engine.PathOf(label.gameObject)).Append(": ").Append((label.text ?? "").Replace("\n", "\\n")).Append('\n');
		return sb.ToString();
	}

	// The player leaves the game (the home button): the game hears it is paused, as on a phone, before the program ends.
	public static void Leave()
	{
		Engine.ApplicationPause(true);
	}

	public static bool Quit { get { return Engine.QuitRequested; } }
}
