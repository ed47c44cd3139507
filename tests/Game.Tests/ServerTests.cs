using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameDefine;
using UnityEngine;
using Xunit;

// Login at start: GameLogo asks the game server stand-in and goes on to the next scene whatever the answer.
[Collection("Engine")]
public class ServerTests
{
	const string KeyPID = "CggI_tXHmwoQAhBT";	// the PID key GameLogo reads and clears

	// Starts on a data folder whose preferences already hold a PID.
	static void StartWithPID(string dir, string pid)
	{
		Engine.Reset(dir);
		PlayerPrefs.SetString(KeyPID, pid);
		GameHost.Start(dir);
	}

	[Fact]
	public void LoginSetsTheFlagsFromTheServersAnswer()
	{
		string dir = Play.NewDir();
		long opened = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2 * 60 * 60;
		File.WriteAllText(Path.Combine(dir, "gameserver.json"), "{\"EventOrigin\":" + opened + ",\"Banner\":false,\"Video\":false,\"NoticKey\":\"n7\"," +
			"\"GameLinker\":[{\"isServiceEnable\":true,\"Title\":\"OtherGame\",\"AppID\":\".example.other\",\"ImageURL\":\"\"}," +
			"{\"isServiceEnable\":false,\"Title\":\"OldGame\",\"AppID\":\".example.old\",\"ImageURL\":\"\"}]," +
			"\"Players\":{\"10000001\":{\"UserName\":\"Tester\",\"RewardCnt\":2,\"RewardStone\":400,\"RewardRebirth\":1}}}");
		StartWithPID(dir, "10000001");

		GameHost.Wait(1f);

		Assert.Equal("GameLogo", Application.loadedLevelName);
		Assert.False(Define._isEnableBanner);
		Assert.False(Define._isEnableVideo);
		Assert.True(Define._isCanReward);
		Assert.Equal(2, Define._ExistRewardCnt);
		Assert.Equal("n7", Define._NoticKey);
		Assert.InRange(Define._RemainRankingEventTime, 3 * 60 * 60 - 10, 3 * 60 * 60);	// the 5 h event opened 2 h ago
		// The disabled entry and the game's own entry (added by its login) are left out.
		Assert.Equal(new[] { "OtherGame" }, GameLogo._arrGameMoreInfos.Select(g => g.Title));
		Assert.Equal("10000001", PlayerPrefs.GetString(KeyPID));
		Assert.Empty(Engine.Exceptions);

		// The answer still holds in the next scene, whose first use of Define makes a new one.
		GameHost.Wait(4f);
		Assert.Equal("GamePrologue", Application.loadedLevelName);
		Assert.False(Define._isEnableBanner);
		Assert.False(Define._isEnableVideo);
	}

	[Fact]
	public void AnUnknownPlayerHasItsStoredPIDCleared()
	{
		string dir = Play.NewDir();
		StartWithPID(dir, "10000042");	// the server has no players yet: error 214

		GameHost.Wait(1f);
		Assert.Equal("", PlayerPrefs.GetString(KeyPID));
		Assert.Empty(Engine.Exceptions);

		GameHost.Wait(4f);
		Assert.Equal("GamePrologue", Application.loadedLevelName);
	}

	[Fact]
	public void TheLogoGoesOnWhenTheServerIsUnreachable()
	{
		string dir = Play.NewDir();
		GameHost.Start(dir);
		WWW.RegisterHost(new Uri(Define._HostURL).Host, (url, postData, headers) => throw new IOException("Cannot connect to destination host"));

		GameHost.Wait(5f);

		Assert.Equal("GamePrologue", Application.loadedLevelName);
		Assert.False(File.Exists(Path.Combine(dir, "gameserver.json")));
	}

	// An answer whose seed is not above the last one is dropped, and the last seed stays.
	[Fact]
	public void AnAnswerWithAnOlderSeedIsDroppedAndLeavesTheSeed()
	{
		GameHost.Start(Play.NewDir());
		int seed = Define._Seed;
		Assert.True(Server.Instance.InvalidateSeed(new Dictionary<string, object> { { "Seed", seed + 20 } }));
		Assert.False(Server.Instance.InvalidateSeed(new Dictionary<string, object> { { "Seed", seed + 10 } }));
		Assert.Equal(seed + 20, Define._Seed);
		Assert.False(Server.Instance.InvalidateSeed(new Dictionary<string, object> { { "Seed", seed + 20 } }));
	}
}
