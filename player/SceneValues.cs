// What the game's scenes and prefabs would set beyond blank placeholders (DESIGN.md "Scene values"); the engine asks Get for each serialized field it fills.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class SceneValues
{
	// A per-instance value: the placeholder's index in the array that holds it.
	static readonly Func<Component, object> Index = c => Engine.PlaceIndex(c.gameObject);

	// A placeholder that starts hidden: the script shows it when its time comes.
	static readonly Action<GameObject, int> Hidden = (g, i) => g.SetActive(false);

	// (class, field, value, the script line that needs it). A number on an array of objects is its length; a function is
	// asked per instance; the other kinds are those of Engine.SceneValue.
	static readonly (string type, string field, object value, string why)[] Rows =
	{
		("GameRuns", "m_camera", (3, (Action<GameObject, int>)CameraTags), "GPlayer.cs:112-113 finds the layer cameras by tag; GameRuns.cs:18 [0] is the UI camera"),
		("UIPanelAccessoryMix", "m_slotMaterial", 5, "UIPanelAccessoryMix.cs:142 enables OK at 5 filled slots, :192-197 resets every slot"),
		("UIPanelAccessory", "m_obGrade", 7, "UIPanelAccessory.cs:245-254 one marker per grade 1-7"),
		("UIScrollViewRecycle", "m_prefabCell", (Action<GameObject, int>)BagCell,
			"UIPanelAccessory.cs:381 the bag's cells are UIPanelAccessoryContent; a prefab is no live object of the scene"),
		("UIPanelMain", "m_panelList", (5, (Action<GameObject, int>)MainLists), "UIPanelMain.cs:1265-1268 one list per eContentsType; :1383-1386 each carries its UIPanelMainList"),
		("UIPanelContentEvolution", "m_type", Index, "UIPanelContentEvolution.cs:44 each placed row is one of attack, health, attack skill, evolution"),
		("UIPanelMainList", "m_type", Index, "UIPanelMain.cs:1383-1386 GetPanelMainList(i) is m_panelList[i]"),
		("UIPanelMainList", "m_teamEditor", (Func<Component, object>)(c => Engine.PlaceIndex(c.gameObject) == 3 ? Hidden : Engine.Empty),
			"UIPanelMainList.cs:135-137 only the Colleague list (eContentsType 3) has a team editor, hidden until the list is built"),
		("UIPanelContentColleague", "m_btnSummon", (Func<Component, object>)(c => c.gameObject.name == "m_teamEditor" ? null : Engine.Empty),
			"UIPanelContentColleague.cs:98-106 only the team editor head has a summon button; a row refreshes its upgrade button"),
		("UIPanelMain", "m_btnReturnGame", Hidden,
			"UIPanelMain.cs:284-287 the idle-gold button shows only once the gold for the time away is counted"),
		("UIShopBuff", "m_progress", (3, Hidden), "UIShopBuff.cs:41-54 three bars, each shown while its buff runs"),
		("UIShopBuff", "m_Icons", 3, "UIShopBuff.cs:50 one icon a bar"),
		("MemoryPoolPrefabs", "m_prefab", (Func<Component, object>)(c => c.gameObject.name == "m_mempoolReturnGold" ? (Action<GameObject, int>)FlyingCoin : null),
			"ContentReturnCoin.cs:21 a returned coin's flight ends in the event onEndAnimation"),
		("UIPanelContentShop", "m_strStoneCost", (Action<GameObject, int>)InGroup, "UIPanelContentShop.cs:375-376 the cost and the ticket count each sit in a group shown in turn"),
		("UIPanelContentShop", "m_strItemCount", (Action<GameObject, int>)InGroup, "UIPanelContentShop.cs:375-376"),
		("UIPanelMain", "m_obSkill", 5, "SkillManager.cs:77-85 asks for skill buttons 0-4"),
		("UIPanelRankingMain", "m_obSkill", 5, "GPlayer.cs:504 asks for skill buttons 0-4"),
		("UISkillButton", "m_skillIndex", Index, "UISkillButton.cs:49 0-3 the team slots, 4 the player's action skill"),
		("UIPanelMain", "m_obSoulGage", (3, (Action<GameObject, int>)SoulGages), "UIPanelMain.cs:225-230 group k shows at k+1 souls; the gauges are found by type"),
		("UISoulGage", "m_slot", Index, "UISoulGage.cs:56 each gauge shows its own soul slot"),
		("UIPanelTutorial", "m_obStep", 3, "UIPanelTutorial.cs:53-58 three pages"),
		("UIPanelScenario", "m_fadeground", Hidden,
			"UIPanelScenario.cs:67 a page fades (and turns) only after a Next click shows the fade (:127)"),
		("UIPanelScenario", "m_obStep", (Action<GameObject, int>)((g, i) => g.SetActive(i == 0)), "UIPanelScenario.cs:110 each Next shows the next page"),
		("UIPanelBasic", "m_popupIntro", (Action<GameObject, int>)((g, i) => g.tag = "PanelPopup"),
			"UIPanelMain.cs:391 Escape asks to quit only while no popup (tagged PanelPopup) is up; the intro is active with its popup"),
		("GEnemy", "m_idnr", (Func<Component, object>)EnemyId, "GEnemy.cs:66 each enemy prefab carries the id of its EnemyData row"),
		("UIPanelForeground", "m_fadeBackgroundBlack", Hidden,
			"UIPanelForeground.cs:44 a fade shows only while it runs; UIPanelContentAbility.cs:236 refuses rebirth while one shows"),
		("UIPanelForeground", "m_fadeBackgroundWhite", Hidden, "UIPanelForeground.cs:45 likewise"),
		("UIPanelForeground", "m_obNoticEvolution", Hidden,
			"GItemSoul.cs:118-120 the notice comes up once the souls for the next evolution are in"),
		("UIPanelForeground", "m_obNoticRebirth", Hidden,
			"UIPanelForeground.cs:64-70 the notice comes up once, from floor 100"),
		("UIPanelForeground", "m_obRebirth", Hidden,
			"UIPanelForeground.cs:50 the banner shows while a rebirth runs; UIPanelMain.cs:745 hides it again"),
		("UIPanelForeground", "m_strRebirth", Inside("m_obRebirth"), "UIPanelForeground.cs:51-58 the banner's labels show with it"),
		("UIPanelForeground", "m_strGeneration", Inside("m_obRebirth"), "UIPanelForeground.cs:52"),
		("UIPanelForeground", "m_strTalent", Inside("m_obRebirth"), "UIPanelForeground.cs:55-58"),
		("OnceAnimation", "m_useMemPool", Engine.Empty, "OnceAnimation.cs:64-68 a pool is set only by its user (GPlayer.cs:1293); an effect prefab has none"),
		("OnceAnimation", "m_obFollowObject", Engine.Empty, "OnceAnimation.cs:80 a followed object is set only by its user (GPlayer.cs:179); an effect prefab has none"),
	};

	static void CameraTags(GameObject camera, int i)
	{
		if (i > 0) camera.tag = "CameraLayer" + (i - 1);
	}

	// Each list carries its UIPanelMainList; the Evolution list holds the 4 rows UIPanelMainList.cs:112-121 finds in the scene.
	static void MainLists(GameObject list, int i)
	{
		list.AddComponent(Engine.FindType("UIPanelMainList"));
		for (int k = 0; i == 1 && k < 4; k++) Engine.Placeholder(list, "UIPanelContentEvolution[" + k + "]", Engine.FindType("UIPanelContentEvolution"), k);
	}

	// The bag's cell prefab: an inactive UIPanelAccessoryContent that UIScrollViewRecycle clones and shows.
	static void BagCell(GameObject cell, int i)
	{
		cell.SetActive(false);
		cell.AddComponent(Engine.FindType("UIPanelAccessoryContent"));
	}

	// The returned coin's prefab: a flight clip whose last frame calls onEndAnimation.
	static void FlyingCoin(GameObject coin, int i)
	{
		var flight = new AnimationClip { name = "ReturnCoin" };
		flight.AddEvent(new AnimationEvent { functionName = "onEndAnimation", time = flight.length });
		coin.AddComponent<Animation>().clip = flight;
	}

	// A widget inside a group of its own under the same parent.
	static void InGroup(GameObject widget, int i)
	{
		var group = (GameObject)Engine.Placeholder(widget.transform.parent.gameObject, widget.name + "Group", typeof(GameObject), -1);
		widget.transform.SetParent(group.transform, false);
	}

	// A widget inside its sibling of this name, placed before it (its field comes first).
	static Action<GameObject, int> Inside(string name)
	{
		return (widget, i) => widget.transform.SetParent(widget.transform.parent.Find(name), false);
	}

	// Group k of the soul gauges holds k+1 gauges, slots 0..k: UIPanelMain.cs:225-227 shows group k for k+1 souls.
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

	// One-shot effects that their makers only place: each prefab plays its OnceAnimation once and removes itself (OnceAnimation.cs:60-64).
	static readonly (string prefab, string why)[] Effects =
	{
		("Herodamage", "GPlayer.cs:1152"), ("Missef", "GPlayer.cs:1100"), ("Missef2x", "SkillManager.cs:317"),
		("Army01SkillEft", "SkillManager.cs:321"), ("BuffEft", "SkillManager.cs:346-367"), ("Army00skill", "GColleague.cs:445"),
	};

	public static IEnumerable<Type> PrefabParts(string prefab)
	{
		return Effects.Any(e => e.prefab == prefab) ? new[] { Engine.FindType("OnceAnimation") } : Type.EmptyTypes;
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
