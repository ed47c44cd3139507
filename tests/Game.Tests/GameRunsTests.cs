using GameDefine;
using UnityEngine;
using Xunit;

// The main scene: after the logo the game goes on to GameRuns, where the hero meets the first enemy and fights it.
[Collection("Engine")]
public class GameRunsTests
{
	[Fact]
	public void AfterTheLogoTheHeroFightsTheFirstEnemy()
	{
		// A data folder that has seen the prologue, so the logo leads straight to the game.
		string dir = Play.NewDir();
		Engine.Reset(dir);
		PlayerPrefs.SetInt("GamePrologue", 1);
		GameHost.Start(dir);

		GameHost.Wait(4f);
		Assert.Equal("GameRuns", Application.loadedLevelName);
		GEnemy enemy = GameRuns.Instance.GetEnemy;
		Assert.True(enemy.gameObject.activeSelf);
		Assert.Equal(enemy.maxHealthPoint, enemy.healthPoint);

		// The hero walks up to the enemy; the first battle opens the tutorial, which pauses the game until it is closed.
		GameHost.Wait(4f);
		Assert.Equal(GPlayer.ePleyType.Battle, GPlayer.Instance.currentState);
		Assert.True(Define._isPause);
		Assert.True(GameHost.Click("PanelTutorial/m_btnExit"));

		GameHost.Wait(1.5f);
		Assert.False(Define._isPause);
		Assert.Same(enemy, GameRuns.Instance.GetEnemy);
		Assert.True(enemy.healthPoint < enemy.maxHealthPoint);
		Assert.Contains("GameRuns/m_panelMain/m_strFloor: 1F", GameHost.Show());
		Assert.Empty(Engine.Exceptions);
	}
}
