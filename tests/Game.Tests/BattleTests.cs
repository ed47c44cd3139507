/*
 * Plays battles through NewGame, which saves the chosen floor into a fresh data folder and
 * relaunches from it. The tests then advance game time with GameHost.Wait and read the outcome
 * from GPlayer, GEnemy, the Define counters, the shown texts and the PlayGameServices records.
 * Define._stage counts floors from 0, so stage 9 is the tenth floor. The class shares the Engine
 * collection, so xunit never runs it alongside the other classes that use the static engine.
 */
using System;
using System.Linq;
using System.Reflection;
using GameDefine;
using Prime31;
using UnityEngine;
using Xunit;
using static Play;

// The battle loop, drops, souls, rebirth, skills, achievements and speech, played from a fresh data folder.
[Collection("Engine")]
public class BattleTests
{
	// A new game past the prologue and the tutorial, on the given floor (0-based), in the battle scene.
	static string NewGame(int stage = 0, Action setup = null)
	{
		// The floor is written into the save and the game relaunched, so it loads that floor the
		// way a real launch would.
		string dir = Start();
		Define._stage.Int = stage;
		setup?.Invoke();
		Define.Instance.save_information();
		GameHost.Start(dir);
		InGame(4f);
		return dir;
	}

	/// <summary>
	/// Drops a timer text's first three characters: "00:27" gives 27.
	/// </summary>
	static int Seconds(string path) { return int.Parse(Text(path).Substring(3)); }
	static GPlayer Hero { get { return GPlayer.Instance; } }
	static void KillEnemy() { GEnemy.Instance.SetDamage(GEnemy.Instance.healthPoint, true); }

	[Fact]
	public void TheHeroWalksInFightsAndClearsFloorsAgainstEnemiesOfTheFloor()
	{
		NewGame();
		GameHost.Wait(3.5f);
		Assert.Equal(GPlayer.ePleyType.Battle, Hero.currentState);
		Assert.Contains("m_damage00font", GameHost.Show());
		GameHost.Wait(12f);
		// After 12 more seconds at least one floor is cleared, and the new enemy's maximum health
		// follows the formula for that floor.
		Assert.True(Define._stage.Int >= 1);
		Assert.Equal(CommonDefine.CalculationEnemyHealthPoint(Define._stage.Int), GEnemy.Instance.maxHealthPoint);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EveryTenthFloorIsABossAndEveryHundredthABigBoss()
	{
		// Stage 9 is floor 10, a boss (Type 1); stage 99 is floor 100, a big boss (Type 2); stage
		// 98 is an ordinary enemy (Type 0).
		NewGame(9);
		Assert.Equal(1, StaticData.EnemyData.Instance.GetArrEnemy[GEnemy.Instance.Idnr].Type);
		NewGame(99);
		Assert.Equal(2, StaticData.EnemyData.Instance.GetArrEnemy[GEnemy.Instance.Idnr].Type);
		NewGame(98);
		Assert.Equal(0, StaticData.EnemyData.Instance.GetArrEnemy[GEnemy.Instance.Idnr].Type);
	}

	[Fact]
	public void HealthComesBackEachSecondAndDeathDropsToATenthFloorWithFullHealth()
	{
		NewGame(17);
		GameHost.Wait(3f);
		long half = Hero.maxHealthPoint / 2;
		Hero.healthPoint = half;
		// Just over a second is long enough for one regeneration tick.
		GameHost.Wait(1.1f);
		Assert.True(Hero.healthPoint > half);

		Hero.SetDamage(Hero.maxHealthPoint * 10);
		GameHost.Wait(1.5f);
		Assert.Equal("Master! Get up!", Text("m_speechBalloon/m_strDescExt"));
		Assert.Equal(1, PlayGameServices.achievementSteps[AchievementManager.Dieonetime]);
		GameHost.Wait(8f);
		// Death rounds the 0-based stage down to a multiple of ten: 17 becomes 10.
		Assert.Equal(10, Define._stage.Int);
		Assert.Equal(Hero.maxHealthPoint, Hero.healthPoint);
		Assert.NotEqual(GPlayer.ePleyType.Died, Hero.currentState);
	}

	[Fact]
	public void KillDropsFlyToTheirCounterAndATapSendsOneAtOnce()
	{
		NewGame();
		GameHost.Wait(3f);
		KillEnemy();
		GameHost.Wait(2f);
		GameObject[] drops = GameObject.FindGameObjectsWithTag("ItemObject");
		Assert.NotEmpty(drops);
		// Engine.PathOf gives the scene path that Click needs to reach that drop object.
		Assert.True(GameHost.Click(Engine.PathOf(drops[0])));
		GameHost.Wait(0.3f);
		// Only the tapped drop is gone after 0.3 s; the rest remain, in the same order.
		Assert.Equal(drops.Skip(1), GameObject.FindGameObjectsWithTag("ItemObject"));
		GameHost.Wait(8f);
		Assert.True(Define._coin.Long > 0);
		Assert.Equal(1, Define._stage.Int);
	}

	[Fact]
	public void EachDropCodeCreditsItsOwnCountAndTheLastSoulRaisesTheEvolutionNotice()
	{
		NewGame();
		GEnemy.Instance.isDisable = true;
		Define._seoulCount.SetAt(0, 4);
		// With the coin at this cost and four type-0 souls, the soul from the drops makes 5/5 and
		// lights the evolution notice.
		Define._coin.Long = StaticData.EvolutionData.Instance.GetArrEvolution[1].GetRebirthCost();
		int accessories = AccessoryManager.Instance.GetItemCount();
		// Four drop codes at once; together they add one seal, one stone, one accessory and one
		// type-0 soul.
		GameRuns.Instance.GetDropItem.AddRange(new[] { 1, 2, 3, 20 });
		Assert.False(UIPanelForeground.Instance.obNoticEvolution.activeSelf);
		GameHost.Wait(7f);
		Assert.Equal(1, Define._sealCount.Int);
		Assert.Equal(1, Define._stoneCount.Int);
		Assert.Equal(accessories + 1, AccessoryManager.Instance.GetItemCount());
		Assert.Equal(5, Define._seoulCount.At(0));
		Assert.Equal("5/5", Text("m_obSoulGage[0]/UISoulGage[0]/m_strCount"));
		Assert.True(UIPanelForeground.Instance.obNoticEvolution.activeSelf);
	}

	[Fact]
	public void RebirthFromTheAbilityTabGoesBackToTheFirstFloorWithSeals()
	{
		NewGame(120);
		Assert.False(Shown("m_obNoticRebirth") || Shown("m_obRebirth") || Shown("m_strRebirth") || Shown("m_strGeneration") || Shown("m_strTalent"));
		GameHost.Click("m_btnTab[2]");
		GameHost.Wait(0.5f);
		GameHost.Click("m_btnPromotion");
		// At stage 120 a rebirth pays 24 seals.
		Assert.Equal("Seals gained: 24", Text("PanelRebirthAsk/m_strGetSealNum"));
		GameHost.Click("PanelRebirthAsk/m_btnEvolution");
		GameHost.Wait(3f);
		Assert.True(Shown("m_obRebirth/m_strGeneration"));
		Assert.Equal("Hero of Generation 2", Text("m_strGeneration"));
		GameHost.Wait(3f);
		Assert.False(Shown("m_obRebirth"));
		Assert.Equal(0, Define._stage.Int);
		Assert.Equal(24, Define._sealCount.Int);
		Assert.Equal(1, Define._abilityLv.At(0));
		Assert.Equal(1, PlayGameServices.achievementSteps["ACHIEVEMENT_ID_REBIRTH"]);
		Assert.False(Define._isPause);
	}

	[Fact]
	public void SuperRebirthNeedsThreeHundredStonesAndDoublesTheSeals()
	{
		NewGame(120, () => Define._stoneCount.Int = 299);
		GameHost.Click("m_btnTab[2]");
		GameHost.Wait(0.5f);
		GameHost.Click("m_btnPromotion");
		GameHost.Click("PanelRebirthAsk/m_btnSuperEvolution");
		// With 299 stones the super rebirth is refused, so the stage and the stones stay as they
		// were.
		GameHost.Wait(6f);
		Assert.Equal(120, Define._stage.Int);
		Assert.Equal(299, Define._stoneCount.Int);

		GameHost.Click("PanelRebirthAsk/m_btnCancel");
		Define._stoneCount.Int = 300;
		GameHost.Click("m_btnPromotion");
		GameHost.Click("PanelRebirthAsk/m_btnSuperEvolution");
		GameHost.Wait(6f);
		Assert.Equal(0, Define._stage.Int);
		Assert.Equal(0, Define._stoneCount.Int);
		// At 300 stones the super rebirth spends them all and pays 48 seals, twice the 24 of a
		// normal rebirth here.
		Assert.Equal(48, Define._sealCount.Int);
	}

	[Fact]
	public void SkillButtonsHealRunTheActionSkillAndKeepTheirTimersOverALeave()
	{
		string dir = NewGame();
		GameHost.Wait(3f);
		Hero.healthPoint = 10;
		GameHost.Click("m_obSkill[0]/m_btnSkill");
		// Skill 0 heals 30 % of maximum health; the - 1 allows for integer rounding.
		Assert.True(Hero.healthPoint >= 10 + Hero.maxHealthPoint * 3 / 10 - 1);
		GameHost.Click("m_obSkill[4]/m_btnSkill");
		GameHost.Wait(2.5f);
		// 2.5 s after use, skill 0's timer reads 27 s, while skill 4 shows a timer under ten
		// seconds and hides its button.
		Assert.Equal(27, Seconds("m_obSkill[0]/m_strRemainTime"));
		Assert.StartsWith("00:0", Text("m_obSkill[4]/m_strRemainTime"));
		Assert.False(Find("m_obSkill[4]/m_btnSkill").activeSelf);

		GameHost.Wait(7.5f);
		GameHost.Leave();
		GameHost.Start(dir);
		GameHost.Wait(4.5f);
		// After leaving and relaunching from the same folder, the timer has kept counting down
		// over the time away.
		Assert.InRange(Seconds("m_obSkill[0]/m_strRemainTime"), 15, 19);
	}

	[Fact]
	public void ASkillButtonReadyOutsideTheFightCanBePressedAgain()
	{
		NewGame();
		GameHost.Wait(3f);
		GameHost.Click("m_obSkill[0]/m_btnSkill");
		KillEnemy();
		GameHost.Wait(1f);
		Assert.Equal(GPlayer.ePleyType.EnemyKilled, Hero.currentState);
		float[] cool = new float[30];
		// Cooldowns are indexed by the skill id in army slot 0; 0.1 s runs out during the wait
		// below, while the hero is between fights.
		cool[Define._armyslotidnr.At(0)] = 0.1f;
		SkillManager.Instance.FromJsonStringCooltime(MiniJSON.Json.Serialize(cool));
		GameHost.Wait(0.5f);
		GameObject button = Find("m_obSkill[0]/m_btnSkill");
		Assert.True(button.activeSelf);
		Assert.True(button.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void TheCoinStealSkillAtLevelOnePaysItsBasePointsInFloorCoins()
	{
		// Army slot 0 holds id 14, while the level and SkillData use index 13 for the same skill.
		NewGame(5, () => { Define._armyslotidnr.SetAt(0, 14); Define._armyLv.SetAt(13, 1); });
		GameHost.Click("m_obSkill[0]/m_btnSkill");
		GItemCoin big = UnityEngine.Object.FindObjectsOfType<GItemCoin>().Single(c => c.isCoinBig);
		// m_cost is private, so reflection reads the big coin's value.
		var cost = (AntiHackLong)typeof(GItemCoin).GetField("m_cost", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(big);
		// At level one the coin is worth the skill's NormalPoint times the coin value of floor 5.
		Assert.Equal(GameRuns.Instance.GetCoinValue(5) * StaticData.SkillData.Instance.GetArrSkill[13].NormalPoint, cost.Long);
	}

	[Fact]
	public void OneShotEffectsGoAwayWhenTheyHavePlayed()
	{
		NewGame();
		GameHost.Wait(3f);
		Hero.SetDamage(1);
		Assert.Contains(Engine.SceneObjects(), g => g.name == "Herodamage(Clone)");
		GameHost.Wait(1f);
		Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "Herodamage(Clone)");

		// A pooled effect that faded out last time starts opaque when it is used again.
		GameObject heal = GameRuns.Instance.GetMemPoolObjectFromResource("Prefabs/Potionef");
		heal.GetComponent<OnceAnimation>().initialize(false);
		// Fires the fade event by hand with parameter 2; the effect then deactivates itself.
		heal.SendMessage("AlphaBlend", new EasyMotion2D.SpriteAnimationEvent { floatParameter = 2f });
		GameHost.Wait(1f);
		Assert.False(heal.activeSelf);
		// The pool hands back the same object, which must be fully opaque again after initialize.
		Assert.Same(heal, GameRuns.Instance.GetMemPoolObjectFromResource("Prefabs/Potionef"));
		heal.GetComponent<OnceAnimation>().initialize(false);
		GameHost.Wait(0.2f);
		Assert.Equal(1f, heal.GetComponent<EasyMotion2D.SpriteRenderer>().color.a);
	}

	[Fact]
	public void AFloorClearReachesPlayGamesAndTheLeaderboard()
	{
		NewGame();
		GameHost.Wait(3f);
		KillEnemy();
		GameHost.Wait(10f);
		Assert.Equal(1, PlayGameServices.achievementSteps["ACHIEVEMENT_ID_STAGE"]);
		// One cleared stage counts one achievement step, and the leaderboard receives 2, the stage
		// count after the clear.
		Assert.Equal(2, PlayGameServices.leaderboardScores["LEADERBOARD_ID_STAGE"]);
	}

	[Fact]
	public void EnteringANewFloorForTheFirstTimeStartsItsSpeech()
	{
		NewGame();
		GameHost.Wait(3f);
		KillEnemy();
		GameHost.Wait(10f);
		Assert.Equal("So this is the tower. Let us climb!", Text("m_speechBalloon/m_strDescExt"));
	}
}
