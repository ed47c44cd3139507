using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameDefine;
using UnityEngine;
using Xunit;
using static Play;

// The scenes the game moves through, the local save across launches with its device key, the pause menu's options
// and the language choice.
[Collection("Engine")]
public class FlowTests
{
	// A player past the prologue and the tutorial, in the game.
	static string Playing()
	{
		string dir = Start();
		InGame(5f);
		return dir;
	}

	// Runs the game for this long and lists the scenes it was in, in order.
	static List<string> Scenes(float seconds)
	{
		var seen = new List<string> { Application.loadedLevelName };
		for (float t = 0; t < seconds; t += 0.5f)
		{
			GameHost.Wait(0.5f);
			if (seen.Last() != Application.loadedLevelName) seen.Add(Application.loadedLevelName);
		}
		return seen;
	}

	// Clicks Next through the story pages until the scene changes.
	static int ClickThroughStory()
	{
		string scene = Application.loadedLevelName;
		int clicks = 0;
		for (; clicks < 20 && Application.loadedLevelName == scene; clicks++)
			Click("m_btnNext", 2.2f);
		return clicks;
	}

	static void KillTheEnemy()
	{
		GameHost.Wait(1f);
		GameRuns.Instance.GetEnemy.SetDamage(long.MaxValue);
	}

	// Runs 5 s from a launch, looking each frame for the effect GPlayer.Start puts on a running stone buff.
	static bool BuffEffectShows()
	{
		bool shown = false;
		for (int i = 0; i < 150; i++, GameHost.Wait(Engine.FrameTime))
			shown |= Engine.SceneObjects().Any(g => g.name == "Shopbuff00(Clone)");
		return shown;
	}

	[Fact]
	public void TheFirstRunTellsThePrologueAndALaterRunGoesStraightToTheGame()
	{
		string dir = NewDir();
		GameHost.Start(dir);
		Assert.Equal(new[] { "GameLogo", "GamePrologue" }, Scenes(4.5f));
		Assert.Equal(8, ClickThroughStory());	// one click a page; a page never turns by itself
		Assert.Equal("GameRuns", Application.loadedLevelName);
		GameHost.Wait(5f);
		Assert.Equal("Charge!", Label("m_speechBalloon/m_strDesc"));	// the title intro ends in the rush line

		GameHost.Start(dir);
		Assert.Equal(new[] { "GameLogo", "GameRuns" }, Scenes(5f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheBigBossOfFloor1000PlaysTheEndingOnceThenTheGameGoesOn()
	{
		string dir = Playing();
		Define._stage.Int = 999;
		Define.Instance.save_information();
		GameHost.Start(dir);
		GameHost.Wait(5f);
		KillTheEnemy();
		Assert.Equal(new[] { "GameRuns", "GameEnding" }, Scenes(10f));
		Assert.Equal(8, ClickThroughStory());
		GameHost.Wait(1f);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		Assert.Equal("1001F", Label("m_strFloor"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameEnding"));

		// Seen once, the ending does not come again at floor 1000.
		Define._stage.Int = 999;
		Define.Instance.save_information();
		GameHost.Start(dir);
		GameHost.Wait(5f);
		KillTheEnemy();
		Assert.Equal(new[] { "GameRuns" }, Scenes(10f));
		Assert.Equal(1000, Define._stage.Int);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ProgressSavedAtAStageClearIsThereOnTheNextLaunch()
	{
		string dir = Playing();
		Define._attackLv.Int = 7;
		Define._evolutionLv.Int = 2;
		Define._seoulCount.SetAt(new[] { 1, 2, 0 });
		Define._sealCount.Int = 44;
		Define._haveWing.SetAt(2, 1);
		Define._useWing.Int = 3;
		AccessoryManager.iAccessory ring = null;
		AccessoryManager.Instance.CreateItem(3, false, ref ring);
		SkillManager.Instance.FromJsonStringCooltime("[0,100]");
		KillTheEnemy();
		GameHost.Wait(8f);	// the drops are taken, the stage is cleared and saved
		Assert.Equal(1, Define._stage.Int);
		string progress = Progress();

		GameHost.Start(dir);
		Assert.Equal(progress, Progress());
		Assert.InRange(Convert.ToSingle(((List<object>)MiniJSON.Json.Deserialize(SkillManager.Instance.ToJsonStringCooltime()))[1]), 80f, 99.9f);
		GameHost.Wait(5f);
		Assert.Equal("2F", Label("m_strFloor"));
		Assert.Equal("x " + Define._sealCount.Int, Label("m_strSealCount"));
		Assert.Equal("1/10", Label("m_grid/000/m_strProgress"));	// the kill counted for the first quest
		Assert.Empty(Engine.Exceptions);
	}

	static string Progress()
	{
		return string.Join(" ", Define._stage.Int, Define._attackLv.Int, Define._evolutionLv.Int, Define._seoulCount.ToJsonString(), Define._sealCount.Int,
			Define._haveWing.ToJsonString(), Define._useWing.Int, AccessoryManager.Instance.toJsonString());
	}

	// The device key in the cache folder wins over the device id; lost, it is found again from the coin save; a save
	// made under another key is not read.
	[Fact]
	public void TheDeviceKeyFileKeepsTheSaveReadableAndAForeignSaveIsNotRead()
	{
		string dir = Playing();
		string keyFile = Path.Combine(Application.temporaryCachePath, "kbda345c.dat");
		string key = File.ReadAllText(keyFile);
		Define._coin.Long = 777;
		Define.Instance.save_information();

		File.WriteAllText(Path.Combine(dir, "device-id"), "another-device");
		GameHost.Start(dir);
		Assert.Equal(777, Define._coin.Long);

		File.Delete(keyFile);
		GameHost.Start(dir);
		Assert.Equal(777, Define._coin.Long);
		Assert.Equal(key, File.ReadAllText(keyFile));

		File.WriteAllText(keyFile, "another-device");
		GameHost.Start(dir);
		Assert.Equal(0, Define._coin.Long);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThePauseMenusOptionsAreSavedAndReadBackOnTheNextLaunch()
	{
		string dir = Playing();
		Click("m_btnOption");
		Assert.True(Define._isPause);
		foreach (string button in new[] { "m_btnSound", "m_btnAlarm", "m_btnSpeechBubble", "m_btnQuality" })
			Assert.True(GameHost.Click(button));
		Assert.False(AudioManager.Instance.isBGAOpend());
		Assert.Equal(30, Application.targetFrameRate);
		Click("PanelPause/m_btnExit");
		Assert.False(Define._isPause);

		// A running stone buff shows its effect only when battery saving is off.
		PlayerPrefs.SetString(Define.KEY_STONEBUF, DateTime.Now.ToBinary().ToString());
		Application.targetFrameRate = 40;
		GameHost.Start(dir);
		Assert.False(Define._enablesound || Define._enablemusic || Define._enablealarm || Define._enablespeech || Define._enablequality);
		Assert.False(AudioManager.Instance.isBGAOpend());
		Assert.Equal(30, Application.targetFrameRate);
		Assert.False(BuffEffectShows());
		Click("m_btnOption");
		Assert.True(Engine.SceneObjects().Single(g => g.name == "m_obAlarmOff").activeSelf);
		Assert.True(GameHost.Click("m_btnQuality"));
		GameHost.Start(dir);
		Assert.True(BuffEffectShows());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALanguageChosenInThePauseMenuIsSavedAndTheGameReloadsInIt()
	{
		string dir = Playing();
		GameRuns before = GameRuns.Instance;
		Click("m_btnOption");
		Click("m_btnLanguage");
		Assert.True(GameHost.Click("m_btnEnglish"));	// the language in use: nothing to confirm
		Assert.Null(MessageBox());
		Click("m_btnKorean");
		Assert.Equal("Change the language to 한국어?", MessageBox());
		Click("m_btnOK", 3f);

		Assert.Equal("GameRuns", Application.loadedLevelName);
		Assert.NotSame(before, GameRuns.Instance);
		Assert.Equal(1, PlayerPrefs.GetInt("languageType"));
		Click("m_btnStateShow");
		Assert.Equal("공격력: " + GPlayer.Instance.GetLastAttackPoint(false), Label("PanelStateShow/m_strAttPoint"));

		GameHost.Start(dir);
		GameHost.Wait(5f);
		Click("m_btnStateShow");
		Assert.Equal("체력: " + GPlayer.Instance.GetLastHealthPoint(), Label("PanelStateShow/m_strHPPoint"));
		Assert.Empty(Engine.Exceptions);
	}
}
