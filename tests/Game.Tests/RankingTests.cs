using System;
using System.IO;
using System.Linq;
using GameDefine;
using UnityEngine;
using Xunit;
using static Play;

// Ranking mode against the game server stand-in, cloud save and load, and in-app purchases.
[Collection("Engine")]
public class RankingTests
{
	/// <summary>
	/// Preference keys that the game reads for the ranking player's pid and nickname and for a
	/// bought buff's time. The tests write and read them directly.
	/// </summary>
	const string KeyPID = "CggI_tXHmwoQAhBT", KeyName = "CggI_tXHmwoQAhBU", KeyBuff = "CggI_kXHmwoQAhAQ";
	/// <summary>
	/// Taken once, in Unix seconds, and used for the server times written into state files. Labels
	/// read later can lag it by a second, so the clock assertions accept two readings.
	/// </summary>
	static readonly long Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	static string NewDir(string serverState = null)
	{
		string dir = Play.NewDir();
		// The file must exist before the game starts so that the login answer already reflects it;
		// with null the folder stays as Play.NewDir made it.
		if (serverState != null)
			File.WriteAllText(Path.Combine(dir, "gameserver.json"), serverState);
		return dir;
	}

	// The main scene past the prologue and the tutorial; with a pid, as a registered ranking player who saw the story.
	static void Enter(string dir, string pid = null, string name = null)
	{
		// With no pid nothing is stored, so the player is unregistered and the first Ranking click
		// goes through the prologue and the nickname panel.
		Start(dir, () =>
		{
			if (pid == null) return;
			PlayerPrefs.SetString(KeyPID, pid);
			PlayerPrefs.SetString(KeyName, name);
			// Marks the ranking story as seen, so a registered player's Ranking click goes
			// straight to the lobby.
			PlayerPrefs.SetInt("RankingPrologue", 1);
		});
		InGame(6);
	}

	static void Type(string text)
	{
		// The text must reach an input. The short wait lets the input take it before the next
		// click.
		Assert.True(GameHost.Type(text));
		GameHost.Wait(0.1f);
	}

	static string Players(string me)
	{
		string json = "{\"EventOrigin\":" + (Now - 2 * 60 * 60) + ",\"Players\":{";
		string[] names = { "A", "B", "C", "D", "E", "F", "G" };
		// Players A to G get 700, 600, 500, 400, 300, 200 and, for G, 100 points under ids
		// 10000000 to 10000006. With Me at 150 the order is A…F, Me, G: Me ranks 7th of 8, and 7/8
		// shows as 87%.
		for (int i = 0; i < names.Length; i++)
			json += "\"1000000" + i + "\":{\"UserName\":\"" + names[i] + "\",\"Point\":" + (i == 6 ? 100 : 700 - 100 * i) + "},";
		// The caller's text goes raw into Me's object, so it must be comma-separated JSON fields
		// without braces.
		return json + "\"20000000\":{\"UserName\":\"Me\"," + me + "}}}";
	}

	[Fact]
	public void RankingModeFromTheButtonThroughABattleBackToNormalPlay()
	{
		string dir = NewDir();
		Enter(dir);
		Define._abilityLv.SetAt(3, 40);	// more health: the hero outlasts the 60 s
		Assert.True(Active("m_panelMain/m_btnRanking"));	// the login answer tells of an open event

		Click("m_btnRanking");
		// The Next clicks are bounded, so a panel that never appears fails at the Type below
		// instead of looping.
		for (int i = 0; i < 10 && !Active("PanelNickName"); i++)
			Click("PanelRankingPrologue/m_btnNext", 1);
		Type("Tester");
		Click("PanelNickName/m_btnOK", 1);
		Assert.Equal("Tester", PlayerPrefs.GetString(KeyName));
		// A newly registered player starts with five tickets, and entering a battle leaves four.
		Assert.Equal("x5", Label("PanelRanking/m_strRemainTicketNum"));

		UIPanelRankingMain._arrRankMe.Clear();	// as after a lobby answer without the player's own row
		Click("PanelRanking/m_btnBattle");
		Assert.Equal(eGameMode.Ranking, GameRuns.Instance.m_gameMode);
		Assert.Equal(Localization.Get("CurRanking", "-"), Label("PanelRankingMain/m_strCurrentRank"));
		Assert.False(GameRuns.Instance.m_panelMain.gameObject.activeSelf);
		Assert.Equal(4, Define._RankingRemainBattleCount);
		Assert.Equal("01:00", Label("PanelRankingMain/m_strRemainTime"));
		GameHost.Wait(57);
		Assert.False(Active("PanelRankingResult"));

		// Together with the 57 s above, this passes the battle's 60 s, so the result shows only
		// now.
		GameHost.Wait(4);
		Assert.Equal(Localization.Get("RankingEnd"), Label("PanelRankingResult/m_strTitle"));
		var battle = UIPanelRankingMain.Instance;
		// One seal per threshold reached: 230 points passes 20, 50, 100 and 200, giving 4.
		int points = battle.GetCurrPoint(), seals = new[] { 20, 50, 100, 200, 500, 1000 }.Count(step => points >= step);
		Assert.True(battle.totalKillCount > 0);
		// A boss kill is also counted among the kills at 4 points, so only its extra 11 remain.
		// For example, 10 kills including the boss give 40 + 11 = 51.
		Assert.Equal(0, (points - 4 * battle.totalKillCount) % 11);	// 4 a kill, 15 for the boss
		Assert.Equal(points.ToString(), Label("PanelRankingResult/m_strTotalPoint"));	// the season's total: this battle's points alone
		Assert.Equal("x" + seals, Label("PanelRankingResult/m_strBonusSealNum"));
		Assert.Equal(seals, Define._sealCount.Int);

		Click("PanelRankingResult/m_btnExitCenter");
		Assert.Equal(eGameMode.Normal, GameRuns.Instance.m_gameMode);
		Assert.True(GameRuns.Instance.m_panelMain.gameObject.activeSelf);
		Assert.False(Define._isPause);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheNicknameIsTwoToEightPlainCharactersNotTakenYet()
	{
		Enter(NewDir("{\"Players\":{\"10000001\":{\"UserName\":\"Taken\"}}}"));
		// Set after Enter so that the click opens the nickname panel directly.
		PlayerPrefs.SetInt("RankingPrologue", 1);
		Click("m_btnRanking");

		foreach (var (name, message) in new[] { ("A", "TextShort"), ("Te@m", "NotContainSpecialChar") })
		{
			Type(name);
			Click("PanelNickName/m_btnOK");
			Assert.Equal(Localization.Get(message), MessageBox());
			GameHost.Wait(2);	// the message closes by itself
			Assert.False(Active("PanelMessageBox"));
		}
		Type("Taken");
		Type("NineChars");	// a ninth character is not taken
		Click("PanelNickName/m_btnOK");
		Assert.Equal("Taken", Label("PanelNickName/m_strName"));
		Assert.Equal(Localization.Get("eErrorCode_ExistUser"), MessageBox());
		// A refused nickname registers nobody, so no PID is stored and the panel stays open.
		Assert.Equal("", Define._PID);
		Assert.True(Active("PanelNickName"));
	}

	[Fact]
	public void TheLobbyShowsTopFiveNeighboursPercentAndClocksAndAGiveUpGoesBack()
	{
		// The ticket time lies 16 min back: one refill after 15 min, and the next due in 14 min,
		// hence x1 and 14:00. The event opened 2 h ago and lasts 5 h, so 03:00 remains.
		Enter(NewDir(Players("\"Point\":150,\"Tickets\":0,\"TicketTime\":" + (Now - 900 - 60))), "20000000", "Me");
		Click("m_btnRanking");

		Assert.Equal("1.A", Label("PanelRanking/m_strTop5Name[0]"));
		Assert.Equal("5.E", Label("PanelRanking/m_strTop5Name[4]"));
		Assert.Equal(Localization.Get("CurPoint", 300), Label("PanelRanking/m_strTop5Point[4]"));
		Assert.Equal(new[] { "6.F", "7.Me", "8.G" }, Enumerable.Range(0, 3).Select(i => Label("PanelRanking/m_strNear3Name[" + i + "]")));
		Assert.Equal(Localization.Get("CurRanking", 7) + "(87%)", Label("PanelRanking/m_strCurrentRank"));
		Assert.Equal("x1", Label("PanelRanking/m_strRemainTicketNum"));	// one refilled after 15 min
		Assert.Contains(Label("PanelRanking/m_strRemainTimeForTicketCnt"), new[] { "14:00", "13:59" });
		Assert.Contains(Label("PanelRanking/m_strRemainRankingEventTime"), new[] { "03:00", "02:59" }.Select(t => Localization.Get("RankingRemainTime", t)));

		Click("PanelRanking/m_btnBattle");
		Click("PanelRankingMain/m_btnExit");	// give up
		Assert.Equal(Localization.Get("RankingGiveup"), Label("PanelRankingResult/m_strTitle"));
		Assert.Equal(UIPanelRankingMain.Instance.GetCurrPoint().ToString(), Label("PanelRankingResult/m_strCurrPoint"));
		// Giving up adds none of this battle's points to the stored 150.
		Assert.Equal("150", Label("PanelRankingResult/m_strTotalPoint"));
		Click("PanelRankingResult/m_btnExit");
		Assert.Equal(eGameMode.Normal, GameRuns.Instance.m_gameMode);

		// The lobby again: the tickets are used up, so Battle takes no click.
		Click("m_btnRanking");
		Assert.Equal("x0", Label("PanelRanking/m_strRemainTicketNum"));
		Click("PanelRanking/m_btnBattle");
		Assert.Equal(eGameMode.Normal, GameRuns.Instance.m_gameMode);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSeasonRewardIsPaidOnceAndRefusedTheSecondTime()
	{
		Enter(NewDir(Players("\"RewardCnt\":1,\"RewardStone\":300,\"RewardRebirth\":1")), "20000000", "Me");
		Click("m_btnRanking");
		Assert.Equal("x300", Label("PanelRanking/m_strCurrentReward"));
		// Battle stays hidden while a season reward waits.
		Assert.False(Active("PanelRanking/m_btnBattle"));

		// Clicks without waiting, so the second tap is sent before the first answer arrives.
		// Stones are paid once, and the second claim is refused.
		GameHost.Click("PanelRanking/m_btnGetReward");
		Click("PanelRanking/m_btnGetReward");	// a second tap before the answer
		Assert.Equal(300, Define._stoneCount.Int);
		Assert.Equal(1, Define._superRebirthNum.Int);
		Assert.Equal(Localization.Get("eErrorCode_AlreadyReceiveReward"), MessageBox());
		Assert.False(Active("PanelRanking/m_btnGetReward"));
		Assert.False(Active("m_panelMain/m_btnRanking"));
	}

	[Fact]
	public void TheCloudSaveComesBackOnAFreshDataFolderWithTheSamePlayer()
	{
		string first = NewDir();
		Enter(first);
		Define._stoneCount.Int = 123;
		Define._stage.Int = 7;
		GPlayer.Instance.healthPoint = 3000000000L;
		string buff = DateTime.Now.ToBinary().ToString();	// a buff bought just now
		PlayerPrefs.SetString(KeyBuff, buff);
		Click("m_btnOption");
		Click("PanelPause/m_btnServerSave");
		Click("PanelMessageBox/m_btnOK", 1);
		Assert.Equal(Localization.Get("ServerSave"), MessageBox());

		string fresh = NewDir();
		// The server file and the player id together make this the same player, while the local
		// save starts empty, hence stage 0.
		foreach (string file in new[] { "gameserver.json", "playgames_player_id.txt" })
			File.Copy(Path.Combine(first, file), Path.Combine(fresh, file));
		Enter(fresh);
		GameRuns before = GameRuns.Instance;
		Assert.Equal(0, Define._stage.Int);
		Click("m_btnOption");
		Click("PanelPause/m_btnServerLoad");
		Click("PanelMessageBox/m_btnOK", 2);

		// A load restarts the game, so a new GameRuns replaces the old one.
		Assert.NotSame(before, GameRuns.Instance);
		Assert.Equal(123, Define._stoneCount.Int);
		Assert.Equal(7, Define._stage.Int);
		Assert.Equal(buff, PlayerPrefs.GetString(KeyBuff));
		Assert.Empty(Engine.Exceptions);
	}

	// A save the server never answers still reaches its callback: the message shows and the next save (the automatic one
	// after a wing purchase) goes through.
	[Fact]
	public void AFailedCloudSaveAnswersAndLetsTheNextSaveThrough()
	{
		string dir = NewDir();
		Enter(dir);
		WWW.RegisterHost(new Uri(Define._HostURL).Host, (url, data, headers) => throw new IOException("Cannot connect to destination host"));
		Click("m_btnOption");
		Click("PanelPause/m_btnServerSave");
		Click("PanelMessageBox/m_btnOK", 1);
		Assert.Equal(Localization.Get("PurchaseFailed"), MessageBox());
		Assert.False(Active("m_obLoadingBar"));

		GameServer.Servers.Register();
		Click("PanelMessageBox/m_btnCenterOK");
		Click("PanelPause/m_btnExit");
		Define._stoneCount.Int = 1000;
		Click("m_btnWing");
		Click("PanelWing/Content01/m_btnBuy");
		Click("PanelWing/m_btnExit", 1);
		// The save after the purchase wrote the player's id into the server's file.
		Assert.Contains(Define.Instance.GetGameCenterIdnr(), File.ReadAllText(Path.Combine(dir, "gameserver.json")));
		Assert.Equal(Localization.Get("ServerSave"), Label("m_speechBalloon/m_strDesc"));
	}

	[Fact]
	public void AShopPurchaseGrantsNothingUnpaidAndDeliversWhenPaid()
	{
		Enter(NewDir());
		Click("m_btnTab[4]");
		Click("008/m_btnDollar", 1);
		Assert.Equal(Localization.Get("PurchaseFailed"), MessageBox());
		Assert.Equal(0, Define._stoneCount.Int);
		// An unpaid purchase marks no purchase and grants no stones.
		Assert.Equal(0, Define._ispurchase);

		Prime31.GoogleIAB.testPaid = true;
		Click("008/m_btnDollar", 1);
		Assert.Equal(StaticData.ShopData.Instance.GetArrShop[8].UseStoneNum.Int, Define._stoneCount.Int);
		Assert.Equal(1, Define._ispurchase);
		Click("012/m_btnDollar");
		Click("PanelShopPackage/m_btnBuy", 1);
		Assert.Equal(1, Define._beginnerPackage.Int);
		Assert.Equal(1, Define._superRebirthNum.Int);
		Assert.Empty(Engine.Exceptions);
	}

	// Paid, but the purchase check could not be reached: the next start offers the query-inventory button, which delivers.
	[Fact]
	public void TheQueryInventoryButtonFinishesAnInterruptedPurchase()
	{
		string dir = NewDir();
		Enter(dir);
		Prime31.GoogleIAB.testPaid = true;
		// Payment succeeds, but the purchase check cannot be reached, so nothing is delivered yet.
		WWW.RegisterHost("verify-server.example", (url, data, headers) => throw new IOException("Cannot connect to destination host"));
		Click("m_btnTab[4]");
		Click("009/m_btnDollar", 1);
		Assert.Equal(0, Define._stoneCount.Int);

		// A restart on the same folder brings back the interrupted purchase as the query-inventory
		// button.
		GameHost.Start(dir);
		GameHost.Wait(6);
		Assert.True(Active("m_btnQueryInventory"));
		Click("m_btnQueryInventory", 1);
		Assert.Equal(StaticData.ShopData.Instance.GetArrShop[9].UseStoneNum.Int, Define._stoneCount.Int);
		Assert.Equal(1, Define._ispurchase);
		Assert.False(Active("m_btnQueryInventory"));
	}
}
