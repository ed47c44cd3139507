using System;
using System.Collections.Generic;
using System.Linq;
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;

// The data tables under Resources/Data and the language files: each table loads and gives the rows its callers look up.
[Collection("Engine")]
public class StaticDataTests
{
	static void LoadEnglish()
	{
		Localization.Load(Resources.Load("Language/English") as TextAsset);
	}

	// Every text code a row carries has an entry in the language file.
	static void AssertTranslated(IEnumerable<string> codes)
	{
		foreach (string code in codes)
			Assert.True(Localization.Get(code) != code, "no text for " + code);
	}

	[Fact]
	public void EachTableLoadsTheRowsItsCallersLookUp()
	{
		Engine.Reset(Play.NewDir());
		LoadEnglish();

		// Colleagues and their skills line up by ID - 1 (GColleague, SkillManager, UIPanelSummonResult).
		List<iColleague> colleagues = ColleagueData.Instance.GetArrColleague;
		List<iSkill> skills = SkillData.Instance.GetArrSkill;
		Assert.Equal(Define._armyLv.GetSize(), colleagues.Count);
		Assert.Equal(colleagues.Count, skills.Count);
		for (int i = 0; i < colleagues.Count; i++)
		{
			Assert.Equal(i + 1, colleagues[i].ID);
			Assert.Equal(i + 1, skills[i].ID);
			Assert.DoesNotContain("{", skills[i].GetDesc(3));
		}
		Assert.Equal((int)eBuffType.StormSword, skills[(int)eArmyType.SkullWarrior - 1].BuffType);	// GColleague.CheckBuffBlend
		Assert.Equal((int)eBuffType.AtOnceDeath, skills[1].BuffType);	// SkillManager.didEndOnceAnimation reads row 1
		Assert.Equal((int)eBuffType.Heal, skills[14].BuffType);	// the heal tutorial shows for colleague 15
		Assert.Equal("Storm Blade", Localization.Get(skills[0].NameCode));
		Assert.Equal("Every hit kills a normal enemy for 12 sec.", skills[0].GetDesc(3));	// 10000 ms + 2 levels of 1000 ms
		AssertTranslated(colleagues.Select(c => c.NameCode).Concat(skills.SelectMany(s => new[] { s.NameCode, s.DescCode })));

		// Abilities and shop rows: the row index is the ID the panels switch on.
		List<iAbility> abilities = AbilityData.Instance.GetArrAbility;
		Assert.Equal(Define._abilityLv.GetSize(), abilities.Count);
		Assert.All(abilities, a => Assert.Equal(abilities.IndexOf(a), a.ID));
		Assert.True(abilities[(int)eAbilityType.WeaponCost].UpdradePoint > 0);
		Assert.True(abilities[(int)eAbilityType.IncreaseKeepTime].UpdradePoint > 0);
		AssertTranslated(abilities.SelectMany(a => new[] { a.NameCode, a.DescCode }));
		List<iShop> shop = ShopData.Instance.GetArrShop;
		Assert.Equal(14, shop.Count);
		Assert.All(shop, s => Assert.Equal(shop.IndexOf(s), s.ID));
		Assert.All(shop, s => Assert.Equal(s.ID <= 2, s.UseStoneNum.Int == 0));	// rows 0-2 are the free video rows
		AssertTranslated(shop.SelectMany(s => new[] { s.NameCode, s.DescCode }));

		// Quests: 1-5 the main chain, and enough side quests for 5 + the highest quest slot level (3).
		Dictionary<int, iQuest> quests = QuestData.Instance.GetArrQuest;
		Dictionary<int, iEnemy> enemies = EnemyData.Instance.GetArrEnemy;
		for (int id = 1; id <= 5; id++)
			Assert.True(quests[id].IsMainQuest);
		Assert.True(quests.Values.Count(q => !q.IsMainQuest) >= 8);
		foreach (iQuest q in quests.Values)
		{
			// A kill quest names an enemy (0: any); a collect quest names a drop some enemy carries.
			if (q.MainType == (int)eMissionType.KillEnemy)
				Assert.True(q.SubType == 0 || enemies.ContainsKey(q.SubType));
			else
				Assert.Contains(enemies.Values, e => e.DropItemID / 100 == q.SubType && e.DropItemID % 100 > 0);
			AssertTranslated(new[] { q.Name, q.Desc, q.CompleteDesc, q.OrderCode });
		}

		// Enemies for normal, every 10th and every 100th stage, the day quest's enemy and the lucky one.
		for (int type = 0; type <= 2; type++)
			Assert.Contains(enemies.Values, e => e.Type == type);
		Assert.Contains(enemies.Values, e => e.AppearanceType0 == 99);
		Assert.Contains(enemies.Values, e => e.AppearanceType0 == 100000);
		AssertTranslated(enemies.Values.Select(e => e.NameCode));

		// Evolution: NextEvolution hands out the next level's row until the last level.
		List<iEvolution> evolutions = EvolutionData.Instance.GetArrEvolution;
		iEvolution next = null;
		Define._evolutionLv.Int = 0;
		Assert.True(EvolutionData.Instance.NextEvolution(ref next));
		Assert.Same(evolutions[1], next);
		Define._evolutionLv.Int = evolutions.Count - 1;
		Assert.False(EvolutionData.Instance.NextEvolution(ref next));
		Define._evolutionLv.Int = 0;
		for (int lv = 1; lv < evolutions.Count; lv++)
		{
			int[] types = { evolutions[lv].Soul1Type, evolutions[lv].Soul2Type, evolutions[lv].Soul3Type };
			Assert.InRange(types.Count(t => t > 0), 1, 3);
			Assert.All(types.Where(t => t > 0), t => Assert.InRange(t, 1, 7));
		}
		AssertTranslated(evolutions.Select(e => e.NameCode));

		// Wings: one row for each ID _haveWing holds; GetBuffPoint sums the equipped wing's slots.
		List<iWing> wings = WingData.Instance.GetArrWings;
		Assert.Equal(Define._haveWing.GetSize(), wings.Count);
		Define._useWing.Int = 0;
		Assert.Equal(0, WingData.Instance.GetBuffPoint(eBuffType.Attack_Point));
		Define._useWing.Int = 1;
		Assert.Equal((int)eBuffType.Attack_Point, wings[0].BuffType[0]);
		Assert.Equal(wings[0].BuffPoint.At(0), WingData.Instance.GetBuffPoint(eBuffType.Attack_Point));
		Define._useWing.Int = 0;
		AssertTranslated(wings.Select(w => w.NameCode));

		// Drops: a draw never takes more entries than the grade's list holds, even with the bag full.
		DropData drop = DropData.Instance;
		for (int grade = 0; grade < 3; grade++)
		{
			Assert.InRange(drop.maxCount[grade] - 1, drop.minCount[grade], drop.perCoin[grade] + drop.perSeal[grade] + drop.perStone[grade]);
			for (int i = 0; i < 20; i++)
				Assert.InRange(drop.RandomEvolutionSoulType(grade), 1, 7);
		}

		// Speech: the death event puts its line in the balloon.
		Define._enablespeech = true;
		Define._isPause = false;
		new GameObject("Balloon").AddComponent<UISpeechBalloon>();
		SpeechEvent.Instance.CheckDiedEvent();
		Engine.Frame();
		UILabel line = Engine.SceneObjects().First(g => g.name == "m_strDescExt").GetComponent<UILabel>();
		Assert.Equal("Master! Get up!", line.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TextureInfoAndItemGradeTablesLoad()
	{
		Engine.Reset(Play.NewDir());

		// A texture entry for every portrait the summon and transcendence panels place.
		for (int i = 0; i < ColleagueData.Instance.GetArrColleague.Count; i++)
		{
			UITexture tex = new GameObject("Portrait").AddComponent<UITexture>();
			TextureInfo.Instance.SetTextureInfo("play_armyx_img" + i.ToString("D2"), ref tex);
			Assert.True(tex.width > 0 && tex.height > 0);
			Assert.True(TextureInfo.Instance.GetInfo.ContainsKey("play_army_img" + i.ToString("D2")));
		}

		// The grade table (read on the manager's Start) gives every grade its buffs, and each item gets an ID ItemData knows.
		AccessoryManager manager = AccessoryManager.Instance;
		Engine.Frame();
		for (int grade = 1; grade <= 7; grade++)
		{
			foreach (bool isNeck in new[] { false, true })
			{
				AccessoryManager.iAccessory item = null;
				Assert.True(manager.CreateItem(grade, isNeck, ref item) >= 0);
				Assert.Equal(grade, item.buff.Count(b => b > 0));
				Assert.All(Enumerable.Range(0, grade), i => Assert.True(item.point.At(i) > 0));
				Assert.True(ItemData.Instance.GetArrItem.ContainsKey(item.itemID));
				Assert.Equal(isNeck ? (int)eItemKind.Neck : (int)eItemKind.Ring, ItemData.Instance.GetArrItem[item.itemID].Type);
			}
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALanguageSwitchChangesTheText()
	{
		Engine.Reset(Play.NewDir());
		Define define = Define.Instance;	// its Awake reads the stored language

		Define._language = 1;
		define.SettingLanguage();
		Assert.Equal("확인", Localization.Get("OK"));
		Assert.Equal("Hero of Generation 3", Localization.Get("PlayerName", 3));	// no translation: the English text

		Define._language = 0;
		define.SettingLanguage();
		Assert.Equal("OK", Localization.Get("OK"));

		// Every language file has every key.
		Func<string, string[]> keys = name => (Resources.Load("Language/" + name) as TextAsset).text
			.Split('\n').Where(l => l.Contains('=')).Select(l => l.Substring(0, l.IndexOf('=')).Trim()).OrderBy(k => k).ToArray();
		foreach (string name in new[] { "Korean", "China", "Japan", "Spanish" })
			Assert.Equal(keys("English"), keys(name));
	}
}
