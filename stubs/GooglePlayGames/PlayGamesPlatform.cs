// Stand-in for the Google Play Games plugin's platform and its sign-in, achievement and leaderboard
// services, which can't be had here: the local user always signs in, and achievements and scores are
// kept in memory for the run. Its "screen" is standard output.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		private readonly Dictionary<string, PlayGamesAchievement> achievements = new Dictionary<string, PlayGamesAchievement>();
		private readonly Dictionary<string, long> boards = new Dictionary<string, long>();
		private string defaultLeaderboard = string.Empty;

		/// <summary>
		/// Each call makes a new platform with no achievements or scores, while the plugin hands
		/// back its one shared instance.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			PlayGamesAchievement achievement = getAchievement(id);
			achievement.steps += steps;
			// The total comes from the game's own data for that id; an unknown id completes at once.
			AchievementData data = Achievements.instance.getAchievementData(id);
			int total = data != null ? data.steps : 1;
			achievement.percentCompleted = Math.Min(100.0, 100.0 * achievement.steps / total);
			achievement.lastReportedDate = DateTime.Now;
			// The callback gets true at once, before this returns, while the plugin reports the
			// service's answer.
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!boards.TryGetValue(board, out best) || score > best)
			{
				boards[board] = score;
			}
			callback(true);
		}

		public long getScore(string board)
		{
			long best;
			return boards.TryGetValue(board, out best) ? best : 0;
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(new List<IAchievement>(achievements.Values).ToArray());
		}

		public IAchievement CreateAchievement()
		{
			return new PlayGamesAchievement();
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new PlayGamesLeaderboard(this);
		}

		public void SetDefaultLeaderboardForUI(string id)
		{
			defaultLeaderboard = id;
		}

		public void ShowAchievementsUI()
		{
			System.Console.WriteLine("Achievements:");
			foreach (PlayGamesAchievement a in achievements.Values)
			{
				System.Console.WriteLine("  " + a.id + " " + a.steps + " steps, " + a.percentCompleted.ToString("0.#") + "%" + (a.completed ? " completed" : ""));
			}
		}

		public void ShowLeaderboardUI()
		{
			System.Console.WriteLine("Leaderboard " + defaultLeaderboard + ":");
			long best;
			if (boards.TryGetValue(defaultLeaderboard, out best))
			{
				System.Console.WriteLine("  1. " + user.userName + " " + best);
			}
		}

		private PlayGamesAchievement getAchievement(string id)
		{
			PlayGamesAchievement achievement;
			if (!achievements.TryGetValue(id, out achievement))
			{
				achievement = new PlayGamesAchievement();
				achievement.id = id;
				achievements.Add(id, achievement);
			}
			return achievement;
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		/// <summary>
		/// This is a fixed name, not the signed-in player's name as in the plugin.
		/// </summary>
		public string userName { get { return "Player"; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	public class PlayGamesAchievement : IAchievement
	{
		public int steps;
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public DateTime lastReportedDate { get; set; }
	}

	/// <summary>
	/// Loads the local user's best on its board from the platform's kept scores (0 when none).
	/// </summary>
	public class PlayGamesLeaderboard : ILeaderboard
	{
		private readonly PlayGamesPlatform platform;

		public PlayGamesLeaderboard(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public string id { get; set; }
		public IScore localUserScore { get; private set; }

		public void LoadScores(Action<bool> callback)
		{
			localUserScore = new PlayGamesScore { value = platform.getScore(id) };
			callback(true);
		}
	}

	public class PlayGamesScore : IScore
	{
		public long value { get; set; }
	}
}
