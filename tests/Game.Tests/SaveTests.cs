using GameDefine;
using UnityEngine;
using Xunit;

// The local save (encrypted PlayerPrefs strings, arrays as JSON) and the request queue's time-out.
[Collection("Engine")]
public class SaveTests
{
	// read_information strips the key chain ("_" and the device key XOR-ed with 1234) from the decrypted text, so SetArray
	// gets the array alone.
	[Fact]
	public void AnArrayComesBackFromItsSaveString()
	{
		var saved = new AntiHackIntArray(5);
		saved.SetAt(new[] { 3, 0, -7, 120, 45 });
		saved.AddValue(1, 9);

		var read = new AntiHackIntArray(5);
		read.SetArray(saved.ToJsonString());

		Assert.Equal(new[] { 3, 9, -7, 120, 45 }, read.ToIntArray());
	}

	[Fact]
	public void TheSaveIsStoredEncryptedAndReadBackOnTheNextLaunch()
	{
		string dir = Play.NewDir();
		GameHost.Start(dir);
		int[] ability = { 2, 0, 5, 3, 1, 0, 4, 0, 0, 7, 2, 0, 6, 1 };
		Define._coin.Long = 123456789012L;
		Define._stage.Int = 57;
		Define._abilityLv.SetAt(ability);
		Define._armyslotbuy.SetAt(new[] { 10, 20, 0, 0 });
		Define._armyslotidnr.SetAt(new[] { 15, 3, 0, 0 });
		Define._stoneItemCount.SetAt(new[] { 4, 0, 2, 1 });
		Define.Instance.save_information();

		string storedAbility = PlayerPrefs.GetString(Define.KEY_ABILITYLV);
		Assert.DoesNotContain("[2,0,5", storedAbility);
		Assert.StartsWith("[2,0,5,3,1,0,4,0,0,7,2,0,6,1]", AESEncryption.AES_decrypt(storedAbility));
		Assert.DoesNotContain("123456789012", PlayerPrefs.GetString(Define.KEY_COIN));

		// The next launch on the same data folder starts from what is in the file, not in memory.
		GameHost.Start(dir);

		Assert.Equal(123456789012L, Define._coin.Long);
		Assert.Equal(57, Define._stage.Int);
		Assert.Equal(ability, Define._abilityLv.ToIntArray());
		Assert.Equal(new[] { 10, 20, 0, 0 }, Define._armyslotbuy.ToIntArray());
		Assert.Equal(new[] { 15, 3, 0, 0 }, Define._armyslotidnr.ToIntArray());
		Assert.Equal(new[] { 4, 0, 2, 1 }, Define._stoneItemCount.ToIntArray());
		Assert.Empty(Engine.Exceptions);
	}

	// The server stand-in answers on the next frame; a time-out of 0 s runs out before that. The caller still gets its
	// answer, as a failure, once; without the time-out this login would succeed.
	[Fact]
	public void ATimedOutRequestStillAnswersItsCaller()
	{
		GameHost.Start(Play.NewDir());
		var server = new Server();	// its constructor hands its time-out handler to the WWWManager of this run
		server.SetBaseUrl(Define._HostURL);
		WWWManager.Instance.timeout_time = 0f;

		int calls = 0;
		bool success = true;
		string data = "";
		server.ReqLogin(string.Empty, (int)Define._OSType, Define._AppName, string.Empty, Define.BUILD_VERSION, (ok, code, response) =>
		{
			calls++;
			success = ok;
			data = response;
		});
		GameHost.Wait(1f);

		Assert.Equal(1, calls);
		Assert.False(success);
		Assert.Null(data);
		Assert.Empty(Engine.Exceptions);
	}
}
