/*
 * Shared constants: the ranking limits and the exact key strings used in the request and response
 * dictionaries exchanged with the game server.
 */
using UnityEngine;


namespace NetCommon
{
	public class RankingCommon
	{
		/// <summary>
		/// The cap on ranking battles.
		/// </summary>
		public const int MaxRankingBattleCnt = 5;
		/// <summary>
		/// Written as 60*15, which evaluates to 900.
		/// </summary>
		public const int MaxRankingBattleCntRemainTime = 60*15;
		public const int MaxRankingBattleTime = 60;
	}

	/// <summary>
	/// Keys must match the server byte for byte. Server.Response reads Result in lowercase, while
	/// RequestDirect reads a capitalized "Result" literal instead.
	/// </summary>
	public class PacketKey
	{

		public const string MSG = "MSG";
		public const string Result = "result";
		public const string PID = "PID";
		public const string OSType = "deviceType";
		public const string GameName = "gameName";
		public const string UserName = "UserName";
		public const string RemainEventTime = "RemainRankingEventTime";
		public const string ExistRewardCnt = "ExistRewardCnt";
		public const string isCanReward = "isCanReward";
		public const string BuildNo = "buildNo";
		public const string Banner = "banner";
		public const string Video = "video";

		public const string Rank = "Rank";
		public const string Point = "Point";
		public const string RankTop5 = "RankTop5";
		public const string RankMe = "RankMe";
		public const string RankFront = "RankFront";
		public const string RankBack = "RankBack";
		public const string PointBonusLv = "PointBonusLv";
		public const string RemainBattleCntTime = "RemainBattleCntTime";
		public const string RemainBattleCnt = "RemainBattleCnt";
		/// <summary>
		/// Key names are case-sensitive, and the casing varies between entries (PID, gameName,
		/// deviceType).
		/// </summary>
		public const string LastStartGameOfRankingTime ="LastStartGameOfRankingTime";
		public const string StoneNum = "StoneNum";
		public const string SuperRebirthNum = "SuperRebirthNum";
		public const string RankForPercent = "RankForPercent";
		public const string SealNum = "SealNum";
		public const string UDID = "UDID";
		public const string NoticKey = "NoticKey";
		public const string Seed = "Seed";
		/// <summary>
		/// ReqEndGameOfRanking sends its killCount argument under this key.
		/// </summary>
		public const string BattleLv = "BattleLv";
		public const string isEnableSuperRebirthTicket = "isEnableSuperRebirthTicket";

		/// <summary>
		/// These keys carry the save and load payloads for ReqSaveGameData and ReqLoadGameData.
		/// </summary>
		public const string PlayerGameID = "PlayerGameID";
		public const string GameData = "GameData";
		public const string GameDataBackup = "GameDataBackup";
		public const string GameDataTime = "GameDataTime";
	}
	
}
