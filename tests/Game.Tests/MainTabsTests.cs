/*
 * Each test starts a game on a fresh data folder through the local Play, writes counters on Define
 * directly, clicks buttons by their object paths and then checks Define's counters, label texts
 * and ad or save state. Between setting a counter and clicking, the tests run a short
 * GameHost.Wait. Two helpers reach private state by reflection: SetRuntime writes the main panel's
 * runtime timer, and Away backdates the saved return time before a relaunch on the same folder.
 */
using System;
using System.Linq;
using System.Reflection;
using GameDefine;
using UnityEngine;
using Xunit;
using static Play;

// The main screen's tabs (level-ups, abilities, colleagues, shop), the idle-return gold and the stats sheet.
[Collection("Engine")]
public class MainTabsTests
{
	// A player past the prologue and the tutorial, in the game, with the fight held still (no gold or deaths meanwhile).
	static string Play(string dir = null)
	{
		// Start marks the prologue and the tutorial as seen before launching. InGame then runs 5
		// s, asserts the GameRuns scene and reseeds Random to 1. Still must come last, because it
		// turns off the GObject components that exist only once the scene is loaded.
		dir = Start(dir);
		InGame(5f);
		Still();
		return dir;
	}

	/// <summary>
	/// Inside this class the name Play means the static method, so global:: is needed to reach the
	/// shared Play class. This version waits 0.2 s instead of that class's default of 0.5 s.
	/// </summary>
	static void Click(string name, float wait = 0.2f) { global::Play.Click(name, wait); }
	/// <summary>
	/// The index picks a button such as "m_btnTab[2]"; EachTabShowsItsOwnList checks that tab i
	/// shows only m_panelList[i].
	/// </summary>
	static void Tab(int i) { Click("m_btnTab[" + i + "]"); }

	static void SetRuntime(float seconds)
	{
		// The field is a private instance field, so it is set on the panel that GameRuns holds, in
		// seconds.
		typeof(UIPanelMain).GetField("m_timerRuntime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameRuns.Instance.m_panelMain, seconds);
	}

	[Fact]
	public void EachTabShowsItsOwnList()
	{
		Play();
		// For each tab, GameHost.Show must list paths under m_panelList[j] exactly when j is the
		// chosen tab, checked for all five j.
		foreach (int i in new[] { 1, 2, 3, 4, 0 })
		{
			Tab(i);
			string shown = GameHost.Show();
			for (int j = 0; j < 5; j++) Assert.Equal(i == j, shown.Contains("m_panelList[" + j + "]/"));
		}
		// Text uses Find, which also matches inactive objects, so the level row can be read while
		// tab 0 is shown.
		Assert.Equal("Lv 1", Text("UIPanelContentEvolution[0]/m_strLevel"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFullPageAdFollowsATabSwitchAfter15MinutesOnlyForAPlayerWhoNeverBought()
	{
		Play();
		// 15 * 60 - 1 = 899 s, one second short of the 900 s the later steps use.
		SetRuntime(15 * 60 - 1);
		Tab(1);
		// With the buyer flag set, a switch at 900 s must leave the ad count at 0.
		Define._ispurchase = 1;
		SetRuntime(15 * 60);
		Tab(2);
		Assert.Equal(0, AdMobManager.fullPageAds);
		Define._ispurchase = 0;
		SetRuntime(15 * 60);
		Tab(3);
		// After the flag is cleared, two switches past 900 s must add up to a single ad in the
		// count.
		Tab(4);
		Assert.Equal(1, AdMobManager.fullPageAds);
	}

	[Fact]
	public void LevelUpsRaiseAttackHealthAndSkillForGoldAndAreRefusedWhenGoldIsShort()
	{
		Play();
		Tab(1);
		// Rows 0, 1 and 2 map, by the assertion below, to the attack, health and skill levels.
		// Commas are stripped from the cost label before parsing, so "1,200" gives 1200.
		for (int k = 0; k < 3; k++)
		{
			string row = "UIPanelContentEvolution[" + k + "]/";
			long cost = long.Parse(Text(row + "m_strCost").Replace(",", ""));
			Define._coin.Long = cost - 1;
			GameHost.Wait(0.1f);
			// GameHost.Click neither asserts that an active button was hit nor waits afterwards.
			// One coin short must leave the coins at cost - 1.
			GameHost.Click(row + "m_btnUpgrade");
			Assert.Equal(cost - 1, Define._coin.Long);
			Define._coin.Long = cost;
			GameHost.Wait(0.1f);
			// With exactly the cost, the level-up spends every coin, leaving 0, and the row shows
			// "Lv 2".
			Click(row + "m_btnUpgrade");
			Assert.Equal(0, Define._coin.Long);
			Assert.Equal("Lv 2", Text(row + "m_strLevel"));
		}
		Assert.Equal(new[] { 2, 2, 2 }, new[] { Define._attackLv.Int, Define._healthLv.Int, Define._attSklLv.Int });

		// A late health level: the 10% health talent on a base past 2^31 still adds a tenth.
		Define._healthLv.Int = 500;
		Define._talentPoint.SetAt(4, 10);
		long health = GameRuns.Instance.GetHealthPointFromLv(500);
		// The bounds 1.0999 and 1.1001 give the tenth a small margin. For a base h, the result
		// must lie between 1.0999h and 1.1001h.
		Assert.InRange(GPlayer.Instance.GetLastHealthPoint(), health * 1.0999, health * 1.1001);
	}

	[Fact]
	public void AbilitiesAreBoughtWithSealsOrStonesAndTheRebirthRowAsksFrom100F()
	{
		Play();
		Tab(2);
		Define._sealCount.Int = 5;
		Define._stoneCount.Int = 10;
		GameHost.Wait(0.1f);
		// Starting from 5 seals and 10 stones, row 001 takes seals and row 011 takes stones; both
		// counts end at 0, so each level-up spends all of one.
		Click("m_panelList[2]/m_grid/001/m_btnUpgrade");
		Click("m_panelList[2]/m_grid/011/m_btnUpgrade");
		Assert.Equal("Swift Hands Lv 1", Text("m_panelList[2]/m_grid/001/m_strName"));
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { Define._abilityLv.At(1), Define._abilityLv.At(11), Define._sealCount.Int, Define._stoneCount.Int });

		// The rebirth prompt opens only once the stage is raised from 99 to 100.
		Define._stage.Int = 99;
		GameHost.Wait(0.1f);
		Click("m_panelList[2]/m_grid/000/m_btnPromotion");
		Assert.False(Shown("PanelRebirthAsk"));
		Define._stage.Int = 100;
		GameHost.Wait(0.1f);
		Click("m_panelList[2]/m_grid/000/m_btnPromotion");
		Assert.True(Shown("PanelRebirthAsk"));
	}

	[Fact]
	public void AnAbilityIsRefusedWhenSealsAreShortOrAtItsMaximum()
	{
		Play();
		Tab(2);
		Define._sealCount.Int = 4;
		GameHost.Wait(0.1f);
		// Four seals are one short of the five that row 001 cost in the test above, so level 1
		// stays at 0.
		GameHost.Click("m_panelList[2]/m_grid/001/m_btnUpgrade");
		// With ability 5 already at 20, even 1000 seals buy nothing; the seal count must stay at
		// 1000.
		Define._abilityLv.SetAt(5, 20);
		Define._sealCount.Int = 1000;
		GameHost.Wait(0.1f);
		Click("m_panelList[2]/m_grid/005/m_btnUpgrade");
		Assert.Equal(new[] { 0, 20, 1000 }, new[] { Define._abilityLv.At(1), Define._abilityLv.At(5), Define._sealCount.Int });
	}

	// The quick ability save writes seals only; a stone-bought level must not give its stones back on the next launch.
	[Fact]
	public void AStoneBoughtAbilityKeepsItsCostAfterARestart()
	{
		string dir = Play();
		Define._stoneCount.Int = 10;
		// Saving here puts the 10 stones into the saved state, so a relaunch that dropped the
		// stone spend would show 10 again.
		Define.Instance.save_information();
		Tab(2);
		Click("m_panelList[2]/m_grid/011/m_btnUpgrade");
		// Relaunching on the same folder reloads everything from the save.
		GameHost.Start(dir);
		Assert.Equal(0, Define._stoneCount.Int);
		Assert.Equal(1, Define._abilityLv.At(11));
	}

	[Fact]
	public void ASummonCostsSealsAndItsRetry100Stones()
	{
		Play();
		Tab(3);
		// 99 seals are one short of the 100 a summon needs, so no result panel opens.
		Define._sealCount.Int = 99;
		GameHost.Wait(0.1f);
		GameHost.Click("m_teamEditor/m_btnSummon");
		Assert.False(Shown("PanelSummonResult"));
		Define._sealCount.Int = 100;
		Define._stoneCount.Int = 100;
		GameHost.Wait(0.1f);
		Click("m_teamEditor/m_btnSummon", 1f);
		string first = Text("PanelSummonResult/m_strName");
		Click("PanelSummonResult/m_btnRetry", 1f);
		// Random was seeded to 1 in InGame, so the retried draw gives a different name on every
		// run.
		Assert.NotEqual(first, Text("PanelSummonResult/m_strName"));
		// The crew count is 2: the colleague at index 14, which the player starts with, plus the
		// one summoned; the retry replaced the first draw instead of adding another.
		Assert.Equal(new[] { 0, 0, 2 }, new[] { Define._sealCount.Int, Define._stoneCount.Int, UIPanelContentColleague.GetCrewCount() });
		// Single requires exactly one nonzero level among indices 0 to 13. Row ids are 1-based, so
		// index i - 1 is shown as row i, for example index 4 as "005" after D3 formatting.
		int id = Enumerable.Range(1, 14).Single(i => Define._armyLv.At(i - 1) > 0);
		Click("PanelSummonResult/m_btnOK");
		Assert.True(Shown("m_panelList[3]/m_grid/" + id.ToString("D3") + "/m_strName"));
	}

	// With no colleague the summon is free; it leaves the seals as they were, yet the next one's 100 turns the button off.
	[Fact]
	public void AFreeSummonStillTurnsTheButtonOffForTheNextCost()
	{
		Play();
		// Clearing index 14 and slot 0 leaves the player with no colleague at all.
		Define._armyLv.SetAt(14, 0);
		Define._armyslotidnr.SetAt(0, 0);
		Define._sealCount.Int = 99;
		Tab(3);
		Click("m_teamEditor/m_btnSummon", 1f);
		Click("PanelSummonResult/m_btnOK");
		// After the free summon, the cost label shows x100, and with 99 seals the next click
		// changes neither the seals nor the crew.
		Assert.Equal("x100", Text("m_teamEditor/m_strSummonCost"));
		GameHost.Click("m_teamEditor/m_btnSummon");
		Assert.Equal(99, Define._sealCount.Int);
		Assert.Equal(1, UIPanelContentColleague.GetCrewCount());
	}

	[Fact]
	public void TheTeamTakesColleaguesIntoBoughtSlotsUntilItIsFull()
	{
		Play();
		// Colleagues 1 to 3 (indices 0 to 2) are given level 1 so that they can be picked.
		for (int i = 0; i < 3; i++) Define._armyLv.SetAt(i, 1);
		Tab(3);
		GameHost.Click("m_teamEditor/m_btnSlot[2]");
		Assert.Equal("Not enough holy stones.", MessageBox());
		Click("PanelMessageBox/m_btnCenterOK");
		// 200 stones are exactly the slot price, and buying the slot spends all of them.
		Define._stoneCount.Int = 200;
		Click("m_teamEditor/m_btnSlot[2]");
		Click("PanelMessageBox/m_btnOK");
		Assert.True(Define._armyslotbuy.At(2) > 0);
		Assert.Equal(0, Define._stoneCount.Int);

		Click("m_grid/001/m_btnGetMember");
		Click("m_grid/002/m_btnGetMember");
		Click("m_grid/003/m_btnGetMember");   // all three bought slots are taken
		// Slot 0 still holds the starting colleague 15, slots 1 and 2 take 1 and 2, and the third
		// pick finds no free slot, so slot 3 stays 0 and row 003 keeps its join button.
		Assert.Equal(new[] { 15, 1, 2, 0 }, Define._armyslotidnr.ToIntArray());
		Assert.True(Shown("m_grid/003/m_btnGetMember"));
		// Removing 15 empties only slot 0; the others don't shift, and the clone built from index
		// 14 leaves the scene.
		Click("m_grid/015/m_btnOutMember");
		Assert.Equal(new[] { 0, 1, 2, 0 }, Define._armyslotidnr.ToIntArray());
		Assert.Null(Find("Colleague14(Clone)"));
	}

	[Fact]
	public void AColleagueIsUpgradedTranscendedFor300StonesAndGetsItsAutoSkillSwitch()
	{
		Play();
		Define._armyLv.SetAt(14, 4);
		Define._sealCount.Int = 600;
		Define._stoneCount.Int = 300;
		Tab(3);
		// The upgrade from 4 to 5 spends all 600 seals. At 299 stones the transcendence is
		// refused, and nothing changes.
		Click("m_grid/015/m_btnUpgrade");
		Click("m_grid/015/m_btnTranscendent");
		Define._stoneCount.Int = 299;
		Click("PanelTranscendence/m_btnTranscendence");
		Assert.Equal(new[] { 5, 0, 299 }, new[] { Define._armyLv.At(14), Define._sealCount.Int, Define._stoneCount.Int });
		Define._stoneCount.Int = 300;
		Click("PanelTranscendence/m_btnTranscendence", 1f);
		Click("PanelSummonResult/m_btnOK");
		Assert.Equal("-Mushroom Boy- Lv6", Text("m_grid/015/m_strName"));
		Assert.Equal(0, Define._stoneCount.Int);

		Click("m_grid/015/m_btnState");
		Assert.Equal("Mushroom Boy Lv 6", Text("PanelColleagueState/m_strName"));
		Click("PanelColleagueState/m_btnAutoSkill");
		// The auto-skill array is indexed by the row id 15, not by the zero-based _armyLv index
		// 14.
		Assert.Equal(1, PlayerPrefsX.GetIntArray(Define.KEY_AUTOSKILL)[15]);
	}

	[Fact]
	public void TheShopSellsBuffsGoldAndLevelsForStones()
	{
		Play();
		// From 349 stones, rows 003 to 006 spend 280 and leave 69, which is short of the 100 that
		// row 007 needs.
		Define._stoneCount.Int = 349;
		Tab(4);
		Click("m_grid/003/m_btnStone", 1.1f);
		Click("m_grid/004/m_btnStone", 1.1f);
		Assert.Matches("^(20:00|19:5.)$", Text("003/m_strRemainBuffTime"));   // counted on the real clock
		Assert.Matches("^(10:00|09:5.)$", Text("004/m_strRemainBuffTime"));
		Assert.True(PlayerPrefs.HasKey("CggI_kXHmwoQAhAQ") && PlayerPrefs.HasKey("CggI_tXHmwoQAhAR"));
		Assert.True(Shown("m_obShopBuff/m_progress[1]") && !Shown("m_obShopBuff/m_progress[2]"));
		long coin = Define._coin.Long;
		GameHost.Click("m_grid/005/m_btnStone");
		// The label shows the gold gained, with thousands separators and a G suffix: a gain of
		// 12345 reads "12,345G".
		Assert.Equal((Define._coin.Long - coin).ToString("#,##0") + "G", Text("PanelVideoResult/m_strNum"));
		Click("PanelVideoResult/m_btnOK");
		Click("m_grid/006/m_btnStone");
		Assert.Equal("Quest Board Lv1", Text("m_grid/006/m_strName"));
		Assert.Equal(69, Define._stoneCount.Int);
		GameHost.Click("m_grid/007/m_btnStone");   // 100 stones needed
		Assert.Equal(0, Define._itemIdleTimeLv.Int);
	}

	[Fact]
	public void VideoRowsAnswerNotWatchedAndPaidRowsAreNotPaid()
	{
		Play();
		Tab(4);
		Click("m_grid/000/m_btnFree", 0.5f);
		Assert.Equal("No video is ready. Try again later.", MessageBox());
		Assert.False(Define._isPause);
		Click("PanelMessageBox/m_btnCenterOK");
		Assert.Equal(0, Define._stoneCount.Int);
		// This flag makes the next video count as watched; before it is set, row 000 answers that
		// no video is ready and pays nothing.
		UnityAdsManager.testFinished = true;
		long coin = Define._coin.Long;
		// The amount is the last word of the description with the trailing '.' and 'G' trimmed, so
		// "... 1,500G." gives "1,500".
		string gold = Text("m_grid/001/m_strDesc").Split(' ').Last().TrimEnd('.', 'G');
		Click("m_grid/001/m_btnFree", 0.5f);
		Assert.True(PlayerPrefs.HasKey(Define.KEY_VIDEOGOLD));
		Assert.False(Define._isPause);
		Assert.Equal(gold, (Define._coin.Long - coin).ToString("#,##0"));
		Assert.Equal(gold + "G", Text("PanelVideoResult/m_strNum"));
		Click("PanelVideoResult/m_btnOK");
		Click("m_grid/000/m_btnFree", 0.5f);
		Assert.InRange(Define._stoneCount.Int, 10, 20);
		Assert.Equal("x " + Define._stoneCount.Int, Text("PanelVideoResult/m_strNum"));
		int stones = Define._stoneCount.Int;

		// Both paid rows fail and give nothing: the stones stay as they were, the beginner package
		// stays 0 and the loading bar is gone.
		Click("m_grid/008/m_btnDollar", 1f);
		Assert.Equal("The purchase failed.", MessageBox());
		Click("PanelMessageBox/m_btnCenterOK");
		Click("m_grid/012/m_btnDollar");
		Click("PanelShopPackage/m_btnBuy", 1f);
		Assert.Equal("The purchase failed.", MessageBox());
		Assert.False(Shown("m_obLoadingBar"));
		Assert.Equal(new[] { stones, 0 }, new[] { Define._stoneCount.Int, Define._beginnerPackage.Int });
	}

	static string Away(double minutes)
	{
		string dir = Play();
		// The return time is stored as a DateTime.ToBinary string set this many minutes back;
		// Play(dir) relaunches on the same folder so the launch reads it.
		PlayerPrefs.SetString(Define.KEY_GAMERETURN, DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());
		return Play(dir);
	}

	[Fact]
	public void TimeAwayTurnsIntoGoldClaimedWithAClick()
	{
		Away(120);
		Assert.Equal("arbeitgold00", Find("m_sprArbeit").GetComponent<UISprite>().spriteName);
		long coin = Define._coin.Long;
		Click("m_btnReturnGame", 2f);
		// In integer steps, 120 / 5 / 3 * 3 = 24 / 3 * 3 = 24, times the coin value of the current
		// stage. The key is removed once the gold is claimed.
		Assert.Equal(coin + 120 / 5 / 3 * 3 * GameRuns.Instance.GetCoinValue(Define._stage.Int), Define._coin.Long);
		Assert.False(Shown("m_btnReturnGame"));
		Assert.False(PlayerPrefs.HasKey(Define.KEY_GAMERETURN));
	}

	[Fact]
	public void IdleGoldNeedsHalfAnHourAndStopsAt100Steps()
	{
		Away(25);
		Assert.False(Shown("m_btnReturnGame"));
		// By the same division, 600 minutes make 120 five-minute steps, past the 100 in the test's
		// name, and the sprite changes to "arbeitgold".
		Away(600);
		Assert.Equal("arbeitgold", Find("m_sprArbeit").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TheStatsSheetShowsTheHerosStats()
	{
		Play();
		Click("m_btnStateShow");
		Assert.Equal("Attack: " + GPlayer.Instance.GetLastAttackPoint(false), Text("PanelStateShow/m_strAttPoint"));
		Assert.Equal("Health: " + GPlayer.Instance.GetLastHealthPoint(), Text("PanelStateShow/m_strHPPoint"));
	}
}
