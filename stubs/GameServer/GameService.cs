// Stands in for the game's own server (login, nickname, ranking event, cloud save) as Server.cs speaks to it; state in <data>/gameserver.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using NetCommon;

namespace GameServer
{
	class ServerPlayer
	{
		public string UserName = "";
		public int Point, Kills;
		public int Tickets = RankingCommon.MaxRankingBattleCnt;
		public long TicketTime, BattleStart;
		public int RewardCnt, RewardStone, RewardRebirth;
	}

	class GameLink
	{
		public bool isServiceEnable = true;
		public string Title = "", AppID = "", ImageURL = "";
	}

	class ServerState
	{
		public long Seed, NextPid = 1, EventOrigin;
		public int Season;
		public bool Banner = true, Video = true;
		public string NoticKey = "";
		public List<GameLink> GameLinker = new List<GameLink>();
		public Dictionary<string, ServerPlayer> Players = new Dictionary<string, ServerPlayer>();
		public Dictionary<string, string> Saves = new Dictionary<string, string>();
	}

	static class GameService
	{
		// The client itself assumes a 5 h event once the announced one opens (UIPanelMain.InvokeRankingEventOpenTime);
		// one event a day is inferred.
		const long EventLength = 5 * 60 * 60, EventPeriod = 24 * 60 * 60;
		const int MaxTickets = RankingCommon.MaxRankingBattleCnt, TicketRefill = RankingCommon.MaxRankingBattleCntRemainTime;
		// The bonus steps the battle screen draws (UIPanelRankingMain.UpdateBonusSeal); one seal per step reached is inferred.
		static readonly int[] BonusSteps = { 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000 };
		// The rule of Define.CheckingSpecialText.
		const string SpecialChars = @"[~!@\#$%^&*\()\=+|\\/:;?""<>']";
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static readonly JsonSerializerOptions AnswerOptions = new JsonSerializerOptions { IncludeFields = true };
		static readonly object Gate = new object();
		static long s_lastSeed;

		public static byte[] Handle(string url, byte[] postData, Dictionary<string, string> headers)
		{
			string msg;
			if (!Servers.ParseForm(postData).TryGetValue(PacketKey.MSG, out msg))
				throw new InvalidOperationException("400 Bad Request: no MSG field");
			JsonElement req = JsonDocument.Parse(GameDefine.Define.AES_Decrypt(msg)).RootElement;
			string path = new Uri(url).AbsolutePath.Trim('/');
			lock (Gate)
			{
				string file = Servers.DataFile("gameserver.json");
				ServerState state = File.Exists(file) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(file), Options) : new ServerState();
				long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				if (state.EventOrigin == 0)
					state.EventOrigin = now;
				Settle(state, now);
				var answer = new Dictionary<string, object>();
				answer[PacketKey.Result] = (int)Answer(path, req, state, now, answer);
				// Server.InvalidateSeed drops an answer whose Seed is not above the last one of the run.
				s_lastSeed = state.Seed = Math.Max(now, Math.Max(state.Seed, s_lastSeed) + 1);
				answer[PacketKey.Seed] = state.Seed;
				File.WriteAllText(file, JsonSerializer.Serialize(state, Options));
				return Servers.Encrypted(JsonSerializer.Serialize(answer, AnswerOptions));
			}
		}

		static eErrorCode Answer(string path, JsonElement req, ServerState state, long now, Dictionary<string, object> a)
		{
			switch (path)
			{
			case "login": return Login(req, state, now, a);
			case "registration": return Registration(req, state, a);
			case "savegamedata":
				string id = Text(req, PacketKey.PlayerGameID), data = Text(req, PacketKey.GameData);
				if (id == "" || data == "")
					return eErrorCode.eErrorCode_UknowFailed;
				state.Saves[id] = data;
				return eErrorCode.eErrorCode_Success;
			case "loadgamedata":
				string blob;
				if (!state.Saves.TryGetValue(Text(req, PacketKey.PlayerGameID), out blob))
					return eErrorCode.eErrorCode_NotExistInfo;
				a[PacketKey.GameData] = blob;
				return eErrorCode.eErrorCode_Success;
			case "viewrankinginfo": case "startgameofranking": case "endgameofranking":
			case "receiverewardofranking": case "restorebattlecount":
				break;
			default:
				throw new InvalidOperationException("404 Not Found: " + path);
			}

			string pid = Text(req, PacketKey.PID);
			ServerPlayer p;
			if (!state.Players.TryGetValue(pid, out p))
				return eErrorCode.eErrorCode_NotFoundUser;
			Refill(p, now);
			switch (path)
			{
			case "viewrankinginfo":
				List<string> ranked = Ranked(state);
				int rank = ranked.IndexOf(pid) + 1;		// 0: no points in this event yet
				bool pending = p.RewardCnt > 0;
				a[PacketKey.isCanReward] = pending;
				a[PacketKey.PointBonusLv] = Steps(p.Point);
				a[PacketKey.ExistRewardCnt] = p.RewardCnt;
				a[PacketKey.UDID] = pid;
				a[PacketKey.StoneNum] = pending ? p.RewardStone : RewardStones(rank);
				a[PacketKey.isEnableSuperRebirthTicket] = (pending ? p.RewardRebirth : RewardTickets(rank)) > 0;
				a[PacketKey.RankForPercent] = rank == 0 ? 0 : (int)(rank * 1000000L / ranked.Count);	// percent x 10000
				Tickets(p, now, a);
				a[PacketKey.PID] = pid;
				a[PacketKey.UserName] = p.UserName;
				a[PacketKey.RankTop5] = ranked.Take(5).Select((top, i) => Row(state, top, i + 1)).ToList();
				a[PacketKey.RankMe] = Row(state, pid, rank);
				if (rank > 1)
					a[PacketKey.RankFront] = Row(state, ranked[rank - 2], rank - 1);
				if (rank > 0 && rank < ranked.Count)
					a[PacketKey.RankBack] = Row(state, ranked[rank], rank + 1);
				break;
			case "startgameofranking":
				if (!EventOpen(state, now))
					return eErrorCode.eErrorCode_NotRankingEventTime;
				if (p.Tickets == 0)
					return eErrorCode.eErrorCode_NotEnoughRankingBattleCount;
				if (p.Tickets == MaxTickets)
					p.TicketTime = now;
				p.Tickets--;
				p.BattleStart = now;
				Tickets(p, now, a);
				a[PacketKey.BattleLv] = p.Kills;	// the next battle goes on from the kills of this event
				break;
			case "endgameofranking":
				if (p.BattleStart == 0)
					return eErrorCode.eErrorCode_NotFoundBattleInfo;
				p.BattleStart = 0;
				if (!EventOpen(state, now))
					return eErrorCode.eErrorCode_NotRankingEventTime;
				int before = Steps(p.Point);
				p.Point += Int(req, PacketKey.Point);
				p.Kills += Int(req, PacketKey.BattleLv);
				a[PacketKey.RemainEventTime] = RemainEventTime(state, now);
				a[PacketKey.Point] = p.Point;
				a[PacketKey.SealNum] = Steps(p.Point) - before;
				break;
			case "receiverewardofranking":
				if (p.RewardCnt == 0)
					return eErrorCode.eErrorCode_AlreadyReceiveReward;
				a[PacketKey.StoneNum] = p.RewardStone;
				a[PacketKey.SuperRebirthNum] = p.RewardRebirth;
				p.RewardCnt = p.RewardStone = p.RewardRebirth = 0;
				break;
			case "restorebattlecount":
				Tickets(p, now, a);
				break;
			}
			return eErrorCode.eErrorCode_Success;
		}

		static eErrorCode Login(JsonElement req, ServerState state, long now, Dictionary<string, object> a)
		{
			ServerPlayer p = null;
			string pid = Text(req, PacketKey.PID);
			if (pid != "" && !state.Players.TryGetValue(pid, out p))
				return eErrorCode.eErrorCode_NotFoundUser;
			// Every game that logs in is listed for cross-promotion; the client leaves its own entry out.
			string game = Text(req, PacketKey.GameName);
			if (!state.GameLinker.Exists(g => g.Title == game))
				state.GameLinker.Add(new GameLink { Title = game });
			a[PacketKey.Banner] = state.Banner;
			a[PacketKey.Video] = state.Video;
			a[PacketKey.isCanReward] = p != null && p.RewardCnt > 0;
			a[PacketKey.ExistRewardCnt] = p == null ? 0 : p.RewardCnt;
			a[PacketKey.NoticKey] = state.NoticKey;
			a[PacketKey.RemainEventTime] = RemainEventTime(state, now);
			a["GameLinker"] = state.GameLinker;
			return eErrorCode.eErrorCode_Success;
		}

		static eErrorCode Registration(JsonElement req, ServerState state, Dictionary<string, object> a)
		{
			string name = Text(req, PacketKey.UserName);
			if (name.Length < 2 || name.Length > 8 || Regex.IsMatch(name, SpecialChars))
				return eErrorCode.eErrorCode_UknowFailed;
			if (state.Players.Values.Any(o => o.UserName == name))
				return eErrorCode.eErrorCode_ExistUser;
			string pid = (10000000 + state.NextPid++).ToString();
			state.Players[pid] = new ServerPlayer { UserName = name };
			a[PacketKey.PID] = pid;
			a[PacketKey.UserName] = name;
			return eErrorCode.eErrorCode_Success;
		}

		// Events open at EventOrigin + n * EventPeriod for EventLength seconds.
		static bool EventOpen(ServerState state, long now)
		{
			return (now - state.EventOrigin) % EventPeriod < EventLength;
		}

		// Seconds to the end of the open event, or minus the seconds until the next one opens.
		static int RemainEventTime(ServerState state, long now)
		{
			long into = (now - state.EventOrigin) % EventPeriod;
			return (int)(into < EventLength ? EventLength - into : into - EventPeriod);
		}

		// When the event the points belong to has closed, its ranks are rewarded and the points start again.
		static void Settle(ServerState state, long now)
		{
			int current = (int)((now - state.EventOrigin) / EventPeriod) + (EventOpen(state, now) ? 0 : 1);
			if (state.Season >= current)
				return;
			List<string> ranked = Ranked(state);
			for (int i = 0; i < ranked.Count; i++)
			{
				ServerPlayer p = state.Players[ranked[i]];
				p.RewardCnt++;
				p.RewardStone += RewardStones(i + 1);
				p.RewardRebirth += RewardTickets(i + 1);
			}
			foreach (ServerPlayer p in state.Players.Values)
				p.Point = p.Kills = 0;
			state.Season = current;
		}

		// Inferred amounts: the prefab's reward rows for ranks 1-3 are not in the code.
		static int RewardStones(int rank)
		{
			return rank == 0 ? 0 : rank == 1 ? 300 : rank == 2 ? 200 : rank == 3 ? 100 : 50;
		}

		static int RewardTickets(int rank)
		{
			return rank >= 1 && rank <= 3 ? 1 : 0;
		}

		static List<string> Ranked(ServerState state)
		{
			return state.Players.Where(kv => kv.Value.Point > 0).OrderByDescending(kv => kv.Value.Point)
				.ThenBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key).ToList();
		}

		static Dictionary<string, object> Row(ServerState state, string pid, int rank)
		{
			ServerPlayer p = state.Players[pid];
			return new Dictionary<string, object> { { PacketKey.Rank, rank }, { PacketKey.Point, p.Point }, { PacketKey.UserName, p.UserName } };
		}

		static int Steps(int point)
		{
			return BonusSteps.Count(step => point >= step);
		}

		// A ticket comes back every TicketRefill seconds up to MaxTickets.
		static void Refill(ServerPlayer p, long now)
		{
			while (p.Tickets < MaxTickets && now - p.TicketTime >= TicketRefill)
			{
				p.Tickets++;
				p.TicketTime += TicketRefill;
			}
		}

		static void Tickets(ServerPlayer p, long now, Dictionary<string, object> a)
		{
			a[PacketKey.RemainBattleCnt] = p.Tickets;
			a[PacketKey.RemainBattleCntTime] = p.Tickets < MaxTickets ? (int)(TicketRefill - (now - p.TicketTime)) : TicketRefill;
		}

		static string Text(JsonElement req, string key)
		{
			JsonElement v;
			if (!req.TryGetProperty(key, out v))
				return "";
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
		}

		static int Int(JsonElement req, string key)
		{
			int n;
			return int.TryParse(Text(req, key), out n) ? n : 0;
		}
	}
}
