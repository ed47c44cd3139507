using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameDefine;
using UnityEngine;
using Xunit;

// The scenes the game moves through, the local save across launches with its device key, the pause menu's options
// and the language choice.
[Collection("Engine")]
public class FlowTests : IDisposable
{
	// The values these tests set outlive a world; the tests that follow start from their first values.
	public void Dispose()
	{
		Define._coin.Long = Define._stage.Int = Define._evolutionLv.Int = Define._sealCount.Int = Define._useWing.Int = 0;
		Define._attackLv.Int = 1;
		Define._seoulCount.SetAt(new int[3]);
		Define._haveWing.SetAt(new int[30]);
		Define._isPause = false;
	}

	static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "flowtests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new launch of the program: the device key is made again from the data folder, the progress read again from it
	// (the stage, and what a test checks, set to 0 first, as in a new process) and nothing is paused.
	static void Launch(string dir)
	{
		Define.KEY_CHAIN = string.Empty;
		Define._stage.Int = 0;
		Define._isPause = false;
		GameHost.Start(dir);
	}

	// A player past the prologue and the tutorial, in the game.
	static string Playing()
	{
		string dir = NewDataDir();
		Engine.Reset(dir);
		PlayerPrefs.SetInt("GamePrologue", 1);
		PlayerPrefs.SetInt("TutorialNotic", 1);
		Launch(dir);
		GameHost.Wait(5f);
		Assert.Equal("GameRuns", Application.loadedLevelName);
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
		{
			Assert.True(GameHost.Click("m_btnNext"));
			GameHost.Wait(2.2f);
		}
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

	static string Label(string path)
	{
		string line = GameHost.Show().Split('\n').FirstOrDefault(l => l.Contains(path + ": "));
		return line == null ? null : line.Substring(line.IndexOf(": ") + 2);
	}

	[Fact]
	public void TheFirstRunTellsThePrologueAndALaterRunGoesStraightToTheGame()
	{
		string dir = NewDataDir();
		Launch(dir);
		Assert.Equal(new[] { "GameLogo", "GamePrologue" }, Scenes(4.5f));
		Assert.Equal(8, ClickThroughStory());	// one click a page; a page never turns by itself
		Assert.Equal("GameRuns", Application.loadedLevelName);
		GameHost.Wait(5f);
		Assert.Equal("Charge!", Label("m_speechBalloon/m_strDesc"));	// the title intro ends in the rush line

		Launch(dir);
		Assert.Equal(new[] { "GameLogo", "GameRuns" }, Scenes(5f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheBigBossOfFloor1000PlaysTheEndingOnceThenTheGameGoesOn()
	{
		string dir = Playing();
		Define._stage.Int = 999;
		Define.Instance.save_information();
		Launch(dir);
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
		Launch(dir);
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
		Define._attackLv.Int = Define._evolutionLv.Int = Define._sealCount.Int = Define._useWing.Int = 0;
		Define._seoulCount.SetAt(new int[3]);
		Define._haveWing.SetAt(new int[30]);

		Launch(dir);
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
		Define._coin.Long = 0;
		Launch(dir);
		Assert.Equal(777, Define._coin.Long);

		File.Delete(keyFile);
		Define._coin.Long = 0;
		Launch(dir);
		Assert.Equal(777, Define._coin.Long);
		Assert.Equal(key, File.ReadAllText(keyFile));

		File.WriteAllText(keyFile, "another-device");
		Define._coin.Long = 0;
		Launch(dir);
		Assert.Equal(0, Define._coin.Long);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThePauseMenusOptionsAreSavedAndReadBackOnTheNextLaunch()
	{
		string dir = Playing();
		Assert.True(GameHost.Click("m_btnOption"));
		GameHost.Wait(0.5f);
		Assert.True(Define._isPause);
		foreach (string button in new[] { "m_btnSound", "m_btnAlarm", "m_btnSpeechBubble", "m_btnQuality" })
			Assert.True(GameHost.Click(button));
		Assert.False(AudioManager.Instance.isBGAOpend());
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(GameHost.Click("PanelPause/m_btnExit"));
		GameHost.Wait(0.5f);
		Assert.False(Define._isPause);

		// A running stone buff shows its effect only when battery saving is off.
		PlayerPrefs.SetString(Define.KEY_STONEBUF, DateTime.Now.ToBinary().ToString());
		Application.targetFrameRate = 40;
		Launch(dir);
		Assert.False(Define._enablesound || Define._enablemusic || Define._enablealarm || Define._enablespeech || Define._enablequality);
		Assert.False(AudioManager.Instance.isBGAOpend());
		Assert.Equal(30, Application.targetFrameRate);
		Assert.False(BuffEffectShows());
		Assert.True(GameHost.Click("m_btnOption"));
		GameHost.Wait(0.5f);
		Assert.True(Engine.SceneObjects().Single(g => g.name == "m_obAlarmOff").activeSelf);
		Assert.True(GameHost.Click("m_btnQuality"));
		Launch(dir);
		Assert.True(BuffEffectShows());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALanguageChosenInThePauseMenuIsSavedAndTheGameReloadsInIt()
	{
		string dir = Playing();
		GameRuns before = GameRuns.Instance;
		Assert.True(GameHost.Click("m_btnOption"));
		GameHost.Wait(0.5f);
		Assert.True(GameHost.Click("m_btnLanguage"));
		GameHost.Wait(0.5f);
		Assert.True(GameHost.Click("m_btnEnglish"));	// the language in use: nothing to confirm
		Assert.Null(Label("PanelMessageBox/m_strContent"));
		Assert.True(GameHost.Click("m_btnKorean"));
		GameHost.Wait(0.5f);
		Assert.Equal("Change the language to 한국어?", Label("PanelMessageBox/m_strContent"));
		Assert.True(GameHost.Click("m_btnOK"));
		GameHost.Wait(3f);

		Assert.Equal("GameRuns", Application.loadedLevelName);
		Assert.NotSame(before, GameRuns.Instance);
		Assert.Equal(1, PlayerPrefs.GetInt("languageType"));
		Assert.True(GameHost.Click("m_btnStateShow"));
		GameHost.Wait(0.5f);
		Assert.Equal("공격력: " + GPlayer.Instance.GetLastAttackPoint(false), Label("PanelStateShow/m_strAttPoint"));

		Launch(dir);
		GameHost.Wait(5f);
		Assert.True(GameHost.Click("m_btnStateShow"));
		GameHost.Wait(0.5f);
		Assert.Equal("체력: " + GPlayer.Instance.GetLastHealthPoint(), Label("PanelStateShow/m_strHPPoint"));
		Assert.Empty(Engine.Exceptions);
	}
}
