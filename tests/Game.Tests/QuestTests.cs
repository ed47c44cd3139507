/*
 * Quests are driven through the main panel's CurrentQuest list, either by clicking the rows or by
 * calling the panel's methods directly, and each test checks quest ids, progress, rewards and the
 * daily counters. The local Play also takes a starting stage and whether to hold the fight still.
 * Two private fields are reached by reflection: the offer panel's mission id and the daily panel's
 * static check timer. SetDay writes a whole day record and sets that timer, so that DayShown reads
 * back what was written.
 */
using System;
using System.Linq;
using System.Reflection;
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;
using static Play;

// Quests (the main chain, side quests offered and claimed, progress from kills and drops, the saved list) and daily quests.
[Collection("Engine")]
public class QuestTests
{
	static UIPanelMain Main { get { return GameRuns.Instance.m_panelMain; } }

	// A player past the prologue and the tutorial, in the game.
	// A still game has the fight held (no kills meanwhile).
	static string Play(string dir = null, int stage = 0, bool still = true)
	{
		// The stage is set after Start but before any frame runs. Random is seeded before loading,
		// and InGame seeds it again once the scene is in.
		dir = Start(dir);
		Define._stage.Int = stage;
		UnityEngine.Random.seed = 1;
		InGame(5f);
		if (still) Still();
		return dir;
	}

	/// <summary>
	/// global:: reaches the shared Play class, which the static Play method here hides; this
	/// version waits 0.3 s after each click.
	/// </summary>
	static void Click(string name, float wait = 0.3f) { global::Play.Click(name, wait); }
	/// <summary>
	/// The ids come in list order; a fresh game holds only main quest 1.
	/// </summary>
	static int[] Ids() { return Main.CurrentQuest.Select(m => m.idnr).ToArray(); }
	static iMission Mission(int id) { return Main.CurrentQuest.First(m => m.idnr == id); }
	static int DayCount(UIPanelDayQuest.eType t) { return UIPanelDayQuest.GetDayQuestProgress(t); }

	static void SetProgress(int id, int progress)
	{
		// The entry is read out at its index, changed and stored back. An id not in the list gives
		// -1, and the indexer then throws.
		int i = Main.CurrentQuest.FindIndex(m => m.idnr == id);
		iMission m = Main.CurrentQuest[i];
		m.progress = progress;
		Main.CurrentQuest[i] = m;
	}

	// The claim button of the row that shows quest id.
	static void Claim(int id)
	{
		GameHost.Wait(0.1f);
		// The path is built from the row whose Idnr matches, so the click hits that row's own
		// complete button.
		UIPanelContentQuest row = UnityEngine.Object.FindObjectsOfType<UIPanelContentQuest>().First(r => r.Idnr == id);
		Click(Engine.PathOf(row.gameObject) + "/m_btnComplete");
	}

	static int WaitForOffer()
	{
		// Polls for up to 60 s until the offer notice shows; if it never does, the asserting Click
		// fails.
		for (int i = 0; i < 60 && !Shown("m_btnNoticQuest"); i++) GameHost.Wait(1f);
		Click("m_btnNoticQuest");
		Assert.True(Shown("PanelQuestComfirm"));
		return (int)typeof(UIPanelQuestComfirm).GetField("m_missionIdnr", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(UnityEngine.Object.FindObjectOfType<UIPanelQuestComfirm>());
	}

	[Fact]
	public void AQuestIsOfferedTakenOnlyWhenAcceptedAndPaysWhenItsKillsAreDone()
	{
		string dir = Play(still: false);
		Assert.Equal(new[] { 1 }, Ids());

		// With the fight running, an offer comes by itself; refusing it must hide both the panel
		// and the notice and leave the list as it was.
		int refused = WaitForOffer();
		Assert.False(QuestData.Instance.GetArrQuest[refused].IsMainQuest);
		Click("m_btnRefuse");
		Assert.False(Shown("PanelQuestComfirm"));
		Assert.False(Shown("m_btnNoticQuest"));
		Assert.Equal(new[] { 1 }, Ids());

		int taken = WaitForOffer();
		Click("m_btnAccept");
		Assert.Contains(taken, Ids());
		Assert.Contains(Localization.Get(QuestData.Instance.GetArrQuest[taken].Name), GameHost.Show());

		// At 9 of 10, the running fight has up to 30 s to make the last kill.
		SetProgress(1, 9);
		for (int i = 0; i < 30 && Mission(1).progress < 10; i++) GameHost.Wait(1f);
		Assert.Equal("10/10", Text(Engine.PathOf(UnityEngine.Object.FindObjectsOfType<UIPanelContentQuest>().First(r => r.Idnr == 1).gameObject) + "/m_strProgress"));
		long coin = Define._coin.Long;
		Claim(1);
		// Quest 1 pays 100 gold, and main quest 2 takes its place.
		Assert.Equal(coin + 100, Define._coin.Long);
		Assert.Contains(2, Ids());
		Assert.Contains("Deeper Down", GameHost.Show());

		// The list comes back from the save as it was left.
		Assert.Empty(Engine.Exceptions);
		// The serialised list is compared after a relaunch on the same folder, with the same stage
		// and the fight not held.
		string before = Main.MissionToJsonString();
		Play(dir, Define._stage.Int, false);
		Assert.Equal(before, Main.MissionToJsonString());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachRewardIsPaidOnlyOnceTheTargetIsReached()
	{
		Play();
		foreach (int id in new[] { 6, 7, 8, 12 }) Main.CreateMissionData(id);
		SetProgress(6, 4);
		// At 4, below its target, the claim pays nothing and quest 6 stays in the list.
		Claim(6);
		Assert.Equal(0, Define._coin.Long);
		Assert.Contains(6, Ids());

		// TypeNum is each quest's target count.
		foreach (int id in new[] { 6, 7, 8, 12 }) SetProgress(id, QuestData.Instance.GetArrQuest[id].TypeNum);
		int crew = Define._armyLv.ToIntArray().Count(l => l > 0);
		Claim(6);
		Claim(7);
		Claim(8);
		Claim(12);
		// The four claims pay 200 gold, 3 stones, 5 seals and one more colleague, shown in the
		// summon panel, and leave only the main quest.
		Assert.Equal(new long[] { 200, 3, 5 }, new long[] { Define._coin.Long, Define._stoneCount.Int, Define._sealCount.Int });
		Assert.Equal(crew + 1, Define._armyLv.ToIntArray().Count(l => l > 0));
		Assert.True(Shown("PanelSummonResult"));
		Assert.Equal(new[] { 1 }, Ids());
	}

	[Fact]
	public void SideQuestsStopAtFivePlusTheQuestBoardLevelAndAreNeverOfferedTwice()
	{
		Play();
		for (int id = 6; id <= 11; id++) Main.CreateMissionData(id);
		// Six side quests were asked for and five were taken; 11 stays out, and the notice stays
		// off while the list is full.
		Assert.Equal(new[] { 1, 6, 7, 8, 9, 10 }, Ids());
		Main.ShowQuestNotic(true);
		Assert.False(Shown("m_btnNoticQuest"));

		Define._questNumLv.Int = 1;
		Main.CreateMissionData(11);
		Assert.Contains(11, Ids());
		// With 6 to 11 held, none of them is drawn again: 20 draws all fall on 12 or 13.
		for (int i = 0; i < 20; i++) Assert.Contains(GameRuns.Instance.GetMissionWithRandom(), new[] { 12, 13 });
	}

	[Fact]
	public void KillsStopAtTheTargetAndTheNextMainQuestAsksForItsOwnCount()
	{
		Play();
		SetProgress(1, 9);
		// Two kills from 9 stop at the target of 10. The daily quest count already reads 1 before
		// the claim.
		Main.UpdateMissionAfterKilledEnemy(1);
		Main.UpdateMissionAfterKilledEnemy(1);
		Assert.Equal(10, Mission(1).progress);
		// The saved quest entry, read back through PushEncryptor.Decrypt, already holds the capped
		// value.
		Assert.Contains("\"ProgressValue\":10", PushEncryptor.Decrypt(PlayerPrefs.GetString("CggI_tXHmwoQAhAF")));
		Assert.Equal(1, DayCount(UIPanelDayQuest.eType.NormalQuest));

		Claim(1);
		// Main quest 2 counts its own kills from 0 and stops at 20; finishing it brings the daily
		// count to 2.
		for (int i = 0; i < 19; i++) Main.UpdateMissionAfterKilledEnemy(1);
		Assert.Equal(19, Mission(2).progress);
		Main.UpdateMissionAfterKilledEnemy(1);
		Assert.Equal(20, Mission(2).progress);
		Assert.Equal(2, DayCount(UIPanelDayQuest.eType.NormalQuest));
	}

	[Fact]
	public void QuestItemsDropFromTheirEnemiesAndCountTheQuestDoneOnce()
	{
		Play();
		Main.CreateMissionData(9);
		SetProgress(9, 2);
		// The first round (n = 1) raises the daily count and the second (n = 0) doesn't. Both
		// times progress stays at 3, one above the 2 that was set.
		for (int n = 1; n >= 0; n--)
		{
			// Up to 200 kills, until item 109 is among the drops. The 8 s wait lets every dropped
			// quest item disappear from the scene.
			for (int i = 0; i < 200 && !GameRuns.Instance.GetDropItem.Contains(109); i++) Main.UpdateMissionAfterKilledEnemy(1);
			int done = DayCount(UIPanelDayQuest.eType.NormalQuest);
			GameHost.Wait(8f);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<GItemQuest>());
			Assert.Equal(3, Mission(9).progress);
			Assert.Equal(done + n, DayCount(UIPanelDayQuest.eType.NormalQuest));
		}
	}

	// The day's record: rebirths, quests, nuclear kills, the box flag and the date.
	static void SetDay(int rebirth, int quests, int nuclear, int prize, DateTime date)
	{
		int[] arr = new int[20];
		// Slots 0 to 2 hold the three counts, 15 to 17 the date, and 18 the box flag.
		arr[0] = rebirth; arr[1] = quests; arr[2] = nuclear; arr[18] = prize;
		arr[15] = date.Year; arr[16] = date.Month; arr[17] = date.Day;
		UIPanelDayQuest.WriteData(arr);
		// The private static timer is written by reflection before the short wait, so that the
		// next frames run with it.
		typeof(UIPanelDayQuest).GetField("_CheckTimer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -30f);
		GameHost.Wait(0.1f);
	}

	/// <summary>
	/// The box counts as openable when its button's collider is enabled.
	/// </summary>
	static bool BoxOpens() { return Find("PanelDayQuest/m_btnBoxOpen").GetComponent<BoxCollider>().enabled; }

	static string DayShown()
	{
		Click("m_btnDayQuest");
		string shown = string.Join("|", Enumerable.Range(0, 3).Select(i => Text("PanelDayQuest/m_strContents[" + i + "]")));
		// Gives, for example, "Rebirth 0/1|Complete quests 0/10|Defeat a Nuclear Golem 0/1 shut",
		// with " claimed" added once the prize is taken.
		return shown + (BoxOpens() ? " open" : " shut") + (Shown("PanelDayQuest/m_obGetComplete") ? " claimed" : "");
	}

	[Fact]
	public void ARebirthTenQuestsAndANuclearKillOpenTheDaysBoxOnceAndANewDayStartsAgain()
	{
		// A stage of 150 is past the point where the rebirth row asks, so the rebirth in tab 2 can
		// go ahead; it resets the stage to 0.
		string dir = Play(stage: 150);
		Assert.Equal("Rebirth 0/1|Complete quests 0/10|Defeat a Nuclear Golem 0/1 shut", DayShown());
		Click("PanelDayQuest/m_btnExit");

		Click("m_btnTab[2]");
		Click("m_panelList[2]/m_grid/000/m_btnPromotion");
		Click("PanelRebirthAsk/m_btnEvolution", 6f);
		Assert.Equal(0, Define._stage.Int);

		for (int n = 0; n < 10; n++)
		{
			// Each round sets the current main quest one short of its target, lets one kill finish
			// it and claims it, which brings in the next main quest.
			int main = Main.CurrentQuest.First(m => QuestData.Instance.GetArrQuest[m.idnr].IsMainQuest).idnr;
			SetProgress(main, QuestData.Instance.GetArrQuest[main].TypeNum - 1);
			Main.UpdateMissionAfterKilledEnemy(1);
			Claim(main);
		}

		while (GEnemy.Instance.Idnr != 7) GameRuns.Instance.CreateEnemy();
		GEnemy.Instance.enabled = true;
		GEnemy.Instance.SetDamage(GEnemy.Instance.healthPoint, true);
		GameHost.Wait(4f);
		Assert.Equal("Rebirth 1/1|Complete quests 10/10|Defeat a Nuclear Golem 1/1 open", DayShown());

		// The draw falls on the 25 stones (70 of 100).
		UnityEngine.Random.seed = Enumerable.Range(0, 100).First(s => new System.Random(s).Next(0, 100) >= 30);
		int stones = Define._stoneCount.Int + 25;
		Click("m_btnBoxOpen", 1f);
		Assert.Equal(stones, Define._stoneCount.Int);
		Click("PanelDayQuestResult/m_btnExit");
		Assert.EndsWith("shut claimed", DayShown());

		// After a relaunch, the stones and the claimed box remain; a record dated yesterday then
		// shows every row back at 0.
		Play(dir);
		Assert.Equal(stones, Define._stoneCount.Int);
		Assert.EndsWith("shut claimed", DayShown());
		SetDay(1, 10, 1, 1, DateTime.Now.AddDays(-1));
		Assert.Equal("Rebirth 0/1|Complete quests 0/10|Defeat a Nuclear Golem 0/1 shut", DayShown());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFullDayNotYetClaimedOutlastsMidnightAndTheBoxWaitsForAllThreeGoals()
	{
		Play();
		// Counts above a goal are shown at the goal, so 3 reads 1/1. With 9 of 10 quests the box
		// stays shut.
		SetDay(3, 9, 2, 0, DateTime.Now);
		Assert.Equal("Rebirth 1/1|Complete quests 9/10|Defeat a Nuclear Golem 1/1 shut", DayShown());
		Click("PanelDayQuest/m_btnExit");

		// A full day from yesterday that hasn't been claimed is kept: the notice is on and the box
		// opens.
		SetDay(1, 14, 1, 0, DateTime.Now.AddDays(-1));
		Assert.True(Main.m_obDayQuestNotic.activeSelf);
		Assert.Equal("Rebirth 1/1|Complete quests 10/10|Defeat a Nuclear Golem 1/1 open", DayShown());
		Click("PanelDayQuest/m_btnExit");

		// Yesterday's record without a nuclear kill is reset: the quest count becomes 0 and the
		// Day entry becomes today's day of the month.
		SetDay(1, 10, 0, 0, DateTime.Now.AddDays(-1));
		Assert.Equal(0, DayCount(UIPanelDayQuest.eType.NormalQuest));
		Assert.Equal(DateTime.Now.Day, DayCount(UIPanelDayQuest.eType.Day));
	}
}
