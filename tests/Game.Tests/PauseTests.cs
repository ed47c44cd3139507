using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameDefine;
using UnityEngine;
using Xunit;
using static Play;

// The pause menu and its popups, the review request, message boxes, photo and share, account load.
[Collection("Engine")]
public class PauseTests
{
	// A world in GameRuns on a fresh data folder, past the prologue and the tutorial; the ranking notice is already seen
	// unless asked for. prepare may write into the folder first.
	static string InGame(Action<string> prepare = null, bool rankingNoticeSeen = true)
	{
		string dir = NewDir();
		if (prepare != null) prepare(dir);
		Start(dir, () => { if (rankingNoticeSeen) PlayerPrefs.SetString("RankingOpen", DateTime.Now.ToBinary().ToString()); });
		Play.InGame(8f);
		return dir;
	}

	static bool Up(string path)
	{
		return Engine.SceneObjects().Any(g => g.activeInHierarchy && ("/" + Engine.PathOf(g)).EndsWith("/" + path));
	}

	static void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 60 && !done(); i++) GameHost.Wait(0.5f);
		Assert.True(done());
	}

	// Kills the next live enemy as if on the given zero-based stage (99: the big boss of 100F); the stage stays so unless
	// back is given. No frame is run after the kill.
	static void KillOn(int stage, int back = -1)
	{
		WaitFor(() => GameRuns.Instance.GetEnemy.healthPoint > 0 && GPlayer.Instance.healthPoint > 0 && !Define._isPause);
		Define._stage.Int = stage;
		Assert.Equal(1, GameRuns.Instance.GetEnemy.SetDamage(long.MaxValue / 4));
		if (back >= 0) Define._stage.Int = back;
	}

	[Fact]
	public void ThePauseMenuPausesAndTheBackKeyClosesItWithoutAskingToQuit()
	{
		InGame();
		Click("m_btnOption");
		Assert.True(Up("PanelPause") && Define._isPause);

		GameHost.Key("Escape");
		Assert.False(Up("PanelPause") || Define._isPause);
		Assert.False(Up("PanelMessageBox"));

		Click("m_btnOption");
		Click("PanelPause/m_btnExit");
		Assert.False(Up("PanelPause") || Define._isPause);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheLinkButtonsShowTheLeaderboardAndOpenTheStorePageAndTheBugMail()
	{
		InGame();
		Click("m_btnOption");
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { Click("PanelPause/m_btnRanking"); } finally { Console.SetOut(console); }
		Assert.Contains("Play Games leaderboards", log.ToString());	// the logo signed the local player in

		Click("PanelPause/m_btnReview");
		Click("PanelPause/m_btnBugReport");
		Assert.Equal("https://play.google.com/store/apps/details?id=" + Define.app_bundle_idnr + "&reviewId=0", Engine.OpenedUrls[0]);
		Assert.StartsWith("mailto:support@mail.example?subject=", Engine.OpenedUrls[1]);
		Assert.Contains("&body=" + WWW.EscapeURL(SystemInfo.deviceModel + "_"), Engine.OpenedUrls[1]);
	}

	[Fact]
	public void AStoryIsReplayedFromThePauseMenuAndTheBackKeyClosesTheListFirst()
	{
		InGame();
		Click("m_btnOption");
		Click("PanelPause/m_btnStory");
		Assert.True(Up("PanelPauseStory/m_btnPrologue"));
		Assert.False(Up("PanelPauseStory/m_btnRanking") || Up("PanelPauseStory/m_btn1000F"));	// neither seen yet

		Click("PanelPauseStory/m_btnPrologue");
		Assert.True(Up("PanelPrologue(Clone)"));
		for (int i = 0; i < 12 && Up("PanelPrologue(Clone)"); i++) { GameHost.Click("PanelPrologue(Clone)/m_btnNext"); GameHost.Wait(2.2f); }
		Assert.False(Up("PanelPrologue(Clone)"));

		GameHost.Key("Escape");
		Assert.True(Up("PanelPause") && !Up("PanelPauseStory"));
		GameHost.Key("Escape");
		Assert.False(Up("PanelPause"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheTutorialLeavesThePauseMenuAndTurnsItsThreePages()
	{
		InGame();
		Click("m_btnOption");
		Click("PanelPause/m_btnTutorial");
		Assert.False(Up("PanelPause") || Define._isPause);
		Assert.Equal("1/3", Label("PanelTutorial/m_strPage"));
		Assert.True(Up("PanelTutorial/m_obStep[0]") && !Up("PanelTutorial/m_obStep[1]"));

		foreach (string page in new[] { "2/3", "3/3", "1/3" })
		{
			Click("PanelTutorial/m_btnNext");
			Assert.Equal(page, Label("PanelTutorial/m_strPage"));
		}
		Click("PanelTutorial/m_btnExit");
		Assert.False(Up("PanelTutorial"));
	}

	// The login answer lists the other games; each image is fetched once and kept, a failed fetch is not kept.
	[Fact]
	public void MoreGamesListsTheLoginAnswersGamesWithTheirImagesAndLinks()
	{
		InGame(d => File.WriteAllText(Path.Combine(d, "gameserver.json"), "{\"GameLinker\":[" +
			"{\"Title\":\"OtherGame\",\"AppID\":\".example.other\",\"ImageURL\":\"http://img.example/other.png\"}," +
			"{\"Title\":\"Gone\",\"AppID\":\".example.gone\",\"ImageURL\":\"http://gone.example/gone.png\"}]}"));
		WWW.RegisterHost("img.example", (url, post, headers) => new byte[] { 137, 80, 78, 71 });
		Click("m_btnOption");
		Click("PanelPause/m_btnMoreGame");
		GameHost.Wait(0.5f);

		Assert.True(Up("m_grid/Content00") && Up("m_grid/Content01"));
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "other.png")));
		Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "gone.png")));
		Click("m_grid/Content00");
		Assert.EndsWith("id=com.example.other&reviewId=0", Engine.OpenedUrls.Last());

		Click("PanelMoreGame/m_BtnExit");
		Assert.False(Up("PanelMoreGame"));
		Assert.True(Up("PanelPause"));
	}

	[Fact]
	public void ReachingStage50WithoutRebirthAsksForAReviewThatPays50Stones()
	{
		InGame();
		Define._isReviewed.Int = 0;
		Define._abilityLv.SetAt(0, 0);
		KillOn(49);
		WaitFor(() => Up("PanelReviewAsk"));
		Assert.Equal(50, Define._stage.Int);
		int stones = Define._stoneCount.Int;

		GameHost.Click("PanelReviewAsk/m_BtnOK");
		Assert.Equal(stones + 50, Define._stoneCount.Int);
		Assert.Equal(1, Define._isReviewed.Int);
		Assert.Contains(Define.app_bundle_idnr, Engine.OpenedUrls.Last());
	}

	[Fact]
	public void TheReviewIsNotAskedAfterARebirthAndCancelPaysNothing()
	{
		InGame();
		Define._isReviewed.Int = 0;
		Define._abilityLv.SetAt(0, 1);
		KillOn(49);
		WaitFor(() => Define._stage.Int == 50 && GameRuns.Instance.GetEnemy.healthPoint > 0);
		Assert.False(Up("PanelReviewAsk"));

		Define._abilityLv.SetAt(0, 0);
		KillOn(49);
		WaitFor(() => Up("PanelReviewAsk"));
		int stones = Define._stoneCount.Int;
		GameHost.Click("PanelReviewAsk/m_btnCancel");
		Assert.Equal(stones, Define._stoneCount.Int);
		Assert.Equal(1, Define._isReviewed.Int);
		Assert.Empty(Engine.OpenedUrls);
	}

	[Fact]
	public void TheQuitBoxHasTwoButtonsAndOnlyOKCallsBack()
	{
		InGame();
		GameHost.Key("Escape");
		Assert.Equal("Are you sure Quit?", MessageBox());
		Assert.True(Up("PanelMessageBox/m_btnOK") && Up("PanelMessageBox/m_btbCancel") && !Up("PanelMessageBox/m_btnCenterOK"));

		Click("PanelMessageBox/m_btbCancel");
		Assert.False(Up("PanelMessageBox") || Engine.QuitRequested);
		GameHost.Key("Escape");
		GameHost.Click("PanelMessageBox/m_btnOK");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ABigBossKillOffersAPhotoToShareOrSaveFor10Stones()
	{
		InGame();
		KillOn(99, 0);
		Assert.True(Up("PanelPhotograph/m_obReward") && Up("PanelPhotograph/m_obNotic"));
		Assert.Equal("15", Label("PanelPhotograph/m_strRemainTime"));

		GameHost.Wait(1f);
		Click("PanelPhotograph/m_btnTakePhoto");
		Assert.True(Up("PanelPhotoShare") && Define._isPause && !Up("PanelPhotograph"));
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "test.jpg")));

		// Facebook and Twitter are there but nobody is logged in: their login is asked for, nothing is shared.
		Click("PanelPhotoShare/m_btnFacebook");
		Click("PanelPhotoShare/m_btnTwitter");
		Assert.True(Up("PanelPhotoShare") && !Up("PanelMessageBox"));

		int stones = Define._stoneCount.Int;
		GameHost.Click("PanelPhotoShare/m_btnSaveGallery");
		Assert.Equal(stones + 10, Define._stoneCount.Int);
		Assert.True(Define._shareBossKill.ContainsKey(100));
		Assert.Equal("Save Complete", MessageBox());
		Assert.EndsWith(".png", ScreenshotManager.savedPaths.Last());
		Assert.False(Up("PanelPhotoShare") || Define._isPause);
		Assert.Empty(Engine.Exceptions);
	}

	// Takes the photo of a big boss kill and closes the share panel with the button; the stones it paid.
	static int ShareBoss(string close)
	{
		KillOn(99, 0);
		Click("PanelPhotograph/m_btnTakePhoto");
		int stones = Define._stoneCount.Int;
		GameHost.Click("PanelPhotoShare/" + close);
		return Define._stoneCount.Int - stones;
	}

	[Fact]
	public void ThePhotoRewardIsLostByTheExitButtonAndPaidOncePerBoss()
	{
		InGame();
		Assert.Equal(0, ShareBoss("m_btnExit"));
		Assert.Empty(Define._shareBossKill);
		Assert.Equal(10, ShareBoss("m_btnSaveGallery"));
		Assert.Equal(0, ShareBoss("m_btnSaveGallery"));

		// No badge for a paid boss, and an untouched prompt closes itself after 15 s.
		KillOn(99, 0);
		Assert.False(Up("PanelPhotograph/m_obReward"));
		GameHost.Wait(15.5f);
		Assert.False(Up("PanelPhotograph"));
	}

	// The id is typed (the input's label, then the prefab's getMessage) and the load confirmed; the panel has no button
	// in the game (UIPanelMain.cs:126 turns the cheat button off), so the test opens it.
	static void LoadAccount(string id, bool confirm)
	{
		UIPanelCheat cheat = GameRuns.Instance.GetPanel<UIPanelCheat>("PanelCheat", true);
		cheat.GetComponentInChildren<UIInput>().label.text = id;
		cheat.SendMessage("getMessage");
		Click("PanelCheat/m_btnOK");
		if (confirm) Click("PanelMessageBox/m_btnOK");
		GameHost.Wait(2f);
	}

	[Fact]
	public void TheAccountPanelLoadsTheCloudSaveOfTheTypedId()
	{
		InGame();
		string id = Define.Instance.GetGameCenterIdnr();
		Define._coin.Long = 777;
		UIPanelPause.ServerSaveAsk(false);
		GameHost.Wait(1f);
		Define._coin.Long = 5;

		LoadAccount(id, true);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		Assert.Equal(777, Define._coin.Long);
		Assert.Empty(Engine.Exceptions);
	}

	// A cloud save of an older version lacks the keys added since: its load says it failed and the game goes on from the
	// local save, with nothing of the cloud save.
	[Fact]
	public void ACloudSaveLackingANewerKeyIsNotLoadedAndTheLocalSaveStays()
	{
		string dir = InGame();
		Still();
		string id = Define.Instance.GetGameCenterIdnr();
		Define._coin.Long = 777;
		UIPanelPause.ServerSaveAsk(false);
		GameHost.Wait(1f);
		string file = Path.Combine(dir, "gameserver.json");
		JsonNode state = JsonNode.Parse(File.ReadAllText(file));
		JsonNode save = JsonNode.Parse(Define.GetUnCompressed((string)state["Saves"][id]));
		save.AsObject().Remove("CggI_tXHmwoQAhBY");
		state["Saves"][id] = Define.GetCompressed(save.ToJsonString());
		File.WriteAllText(file, state.ToJsonString());
		Define._coin.Long = 5;
		Define.Instance.save_information();

		Click("m_btnOption");
		Click("PanelPause/m_btnServerLoad");
		Click("PanelMessageBox/m_btnOK", 2f);
		Assert.Equal("Could not load the saved game.", MessageBox());
		Assert.Equal(5, Define._coin.Long);
		Click("PanelMessageBox/m_btnCenterOK", 2f);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		Assert.Equal(5, Define._coin.Long);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheAccountPanelRefusesAnEmptyIdAndReportsAnUnknownOne()
	{
		InGame();
		LoadAccount("", false);
		Assert.True(Up("PanelCheat") && !Up("PanelMessageBox"));

		LoadAccount("g0000000", true);
		Assert.Equal("Not found Player ID!", MessageBox());
		Assert.True(Up("PanelMessageBox/m_btnCenterOK") && !Up("PanelMessageBox/m_btbCancel") && !Up("PanelCheat"));
		Click("PanelMessageBox/m_btnCenterOK");
		Assert.False(Up("PanelMessageBox"));
	}

	[Fact]
	public void TheRankingNoticeShowsOnceIn48Hours()
	{
		string dir = InGame(rankingNoticeSeen: false);
		Assert.True(Up("PanelRankingOpen"));
		Click("PanelRankingOpen/m_btnExit");
		Assert.False(Up("PanelRankingOpen"));

		GameHost.Start(dir);
		GameHost.Wait(8f);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		Assert.False(Up("PanelRankingOpen"));
	}
}
