// Stands in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager, GPGPlayerInfo, GPGAchievementMetadata): signs in a local player whose id is kept in the data folder; achievements and scores are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		// Steps per achievement id and the best score per leaderboard id, as the service would hold them (tests may read them).
		public static readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
		public static readonly Dictionary<string, long> leaderboardScores = new Dictionary<string, long>();

		static GPGPlayerInfo m_player;   // null until signed in

		public static void authenticate()
		{
			AbstractManager.Later(() =>
			{
				m_player = new GPGPlayerInfo { playerId = LocalPlayerId() };
				GPGManager.authenticationSucceeded(m_player.playerId);
			});
		}

		// The engine's data folder is the parent of persistentDataPath; the id made on the first sign-in stays there.
		static string LocalPlayerId()
		{
			string file = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "playgames_player_id.txt");
			if (!File.Exists(file)) File.WriteAllText(file, "g" + System.Random.Shared.NextInt64(1000000000000000000L, long.MaxValue));
			return File.ReadAllText(file);
		}

		public static bool isSignedIn()
		{
			return m_player != null;
		}

		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			return m_player;
		}

		public static void showAchievements()
		{
			Debug.Log("Play Games achievements: " + string.Join(", ", achievementSteps.Select(a => a.Key + "=" + a.Value)));
		}

		public static void showLeaderboards()
		{
			Debug.Log("Play Games leaderboards: " + string.Join(", ", leaderboardScores.Select(s => s.Key + "=" + s.Value)));
		}

		// The stand-in has no Play Console, so it knows no achievement's total steps: the percentage stays 0.
		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			return achievementSteps.Keys.Select(id => new GPGAchievementMetadata { achievementId = id }).ToList();
		}

		// As on Play Games, steps are set to at least the given number and never go down.
		public static void setAchievementSteps(string achievementId, int numSteps)
		{
			int steps;
			achievementSteps.TryGetValue(achievementId, out steps);
			achievementSteps[achievementId] = Math.Max(steps, numSteps);
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
			int steps;
			achievementSteps.TryGetValue(achievementId, out steps);
			achievementSteps[achievementId] = steps + numSteps;
		}

		// A leaderboard keeps each player's best score.
		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			long best;
			if (!leaderboardScores.TryGetValue(leaderboardId, out best) || score > best) leaderboardScores[leaderboardId] = score;
		}
	}

	public class GPGManager : AbstractManager
	{
		public static event Action<string> authenticationSucceededEvent;

		internal static void authenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
		}
	}

	public class GPGPlayerInfo
	{
		public string playerId;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public double progress;   // percent complete
	}
}
