// What the game's scenes and prefabs would set beyond blank placeholders (DESIGN.md "Scene values"); the engine asks Get for each serialized field it fills.
using System;
using System.Linq;
using UnityEngine;

static class SceneValues
{
	// A per-instance value: the placeholder's index in the array that holds it.
	static readonly Func<Component, object> Index = c => Engine.PlaceIndex(c.gameObject);

	// (class, field, value, the script line that needs it). A number on an array of objects is its length; a function is
	// asked per instance; the other kinds are those of Engine.SceneValue.
	static readonly (string type, string field, object value, string why)[] Rows =
	{
		("GameRuns", "m_camera", (3, (Action<GameObject, int>)CameraTags), "GPlayer.cs:112-113 finds the layer cameras by tag; GameRuns.cs:18 [0] is the UI camera"),
		("UIPanelAccessoryMix", "m_slotMaterial", 5, "UIPanelAccessoryMix.cs:142 enables OK at 5 filled slots, :192-197 resets every slot"),
		("UIPanelAccessory", "m_obGrade", 7, "UIPanelAccessory.cs:245-254 one marker per grade 1-7"),
		("UIPanelMain", "m_panelList", 5, "UIPanelMain.cs:1265-1268 one list per eContentsType"),
		("UIPanelMainList", "m_type", Index, "UIPanelMain.cs:1383-1386 GetPanelMainList(i) is m_panelList[i]"),
		("UIPanelMainList", "m_teamEditor", (Func<Component, object>)(c => Engine.PlaceIndex(c.gameObject) == 3 ? null : Engine.Empty),
			"UIPanelMainList.cs:135-137 only the Colleague list (eContentsType 3) has a team editor"),
		("UIPanelMain", "m_obSkill", 5, "SkillManager.cs:77-85 asks for skill buttons 0-4"),
		("UIPanelRankingMain", "m_obSkill", 5, "GPlayer.cs:504 asks for skill buttons 0-4"),
		("UISkillButton", "m_skillIndex", Index, "UISkillButton.cs:49 0-3 the team slots, 4 the player's action skill"),
		("UIPanelMain", "m_obSoulGage", (3, (Action<GameObject, int>)SoulGages), "UIPanelMain.cs:225-230 group k shows at k+1 souls; the gauges are found by type"),
		("UISoulGage", "m_slot", Index, "UISoulGage.cs:56 each gauge shows its own soul slot"),
		("UIPanelTutorial", "m_obStep", 3, "UIPanelTutorial.cs:53-58 three pages"),
		("GEnemy", "m_idnr", (Func<Component, object>)EnemyId, "GEnemy.cs:66 each enemy prefab carries the id of its EnemyData row"),
	};

	static void CameraTags(GameObject camera, int i)
	{
		if (i > 0) camera.tag = "CameraLayer" + (i - 1);
	}

	// Group k of the soul gauges holds k+1 gauges, slots 0..k (inferred: UIPanelMain.cs:225-227 shows group k for k+1 souls).
	static void SoulGages(GameObject group, int k)
	{
		Type gauge = Engine.FindType("UISoulGage");
		for (int i = 0; i <= k; i++) Engine.Placeholder(group, "UISoulGage[" + i + "]", gauge, i);
	}

	// An enemy prefab is named by the PrefabsName of its EnemyData row ("Enemy01(Clone)").
	static object EnemyId(Component enemy)
	{
		foreach (StaticData.iEnemy data in StaticData.EnemyData.Instance.GetArrEnemy.Values)
			if (enemy.gameObject.name.StartsWith(data.PrefabsName + "(")) return data.ID;
		return null;
	}

	public static object Get(Component component, string field)
	{
		var row = Rows.FirstOrDefault(r => r.field == field && IsA(component.GetType(), r.type));
		if (row.type == null) return null;
		return row.value is Func<Component, object> perInstance ? perInstance(component) : row.value;
	}

	static bool IsA(Type t, string name)
	{
		for (; t != null; t = t.BaseType) if (t.Name == name) return true;
		return false;
	}
}
