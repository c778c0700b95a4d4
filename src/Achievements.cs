/*
 * Signs the local user in to the Unity Social API, activated as Google Play Games, keeps a best
 * score and tracks a fixed list of five achievements. authenticate starts a chain of callbacks. A
 * successful sign-in seeds highScore from PlayerPrefs and calls load. On Android, load reads the
 * leaderboard score before onLeaderboardLoadComplete asks for the achievement list, while on
 * iPhone it goes straight to that callback. The returned achievements, plus placeholders for any
 * listed ones that are missing, fill _achievementDict, which getAchievement reads. reportScore and
 * reportProgress do nothing until the user is authenticated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using branoren;

public class Achievements
{
	/// <summary>
	/// Each entry pairs a platform achievement id with a count, and the same five objects are
	/// listed again in _achievements so they can be checked after loading.
	/// </summary>
	public static readonly AchievementData cherryHunter = new AchievementData("ACHIEVEMENT_ID_CHERRY_HUNTER", 15);
	public static readonly AchievementData bananaHunter = new AchievementData("ACHIEVEMENT_ID_BANANA_HUNTER", 25);
	public static readonly AchievementData strawberryHunter = new AchievementData("ACHIEVEMENT_ID_STRAWBERRY_HUNTER", 50);
	public static readonly AchievementData rocketRider = new AchievementData("ACHIEVEMENT_ID_ROCKET_RIDER", 15);
	public static readonly AchievementData climberHero = new AchievementData("ACHIEVEMENT_ID_CLIMBER_HERO", 250);
	
	private static Achievements _instance = null;
	/// <summary>
	/// Created on first access and shared after that; being static, highScore and the achievement
	/// dictionary outlive scene loads.
	/// </summary>
	public static Achievements instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Achievements();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Best score known locally: taken from PlayerPrefs key high_score on sign-in, then raised by a
	/// higher leaderboard value or by reportScore, and not lowered anywhere in this class.
	/// </summary>
	public long highScore = 0;
	private ILeaderboard highScoresBoard;
	
	private readonly AchievementData[] _achievements = new AchievementData[]
	{
		cherryHunter,
		bananaHunter,
		strawberryHunter,
		rocketRider,
		climberHero
	};
	/// <summary>
	/// Keyed by achievement id and filled by onAchievementsLoadComplete with both the achievements
	/// the platform returns and locally created placeholders.
	/// </summary>
	private Dictionary<string, IAchievement> _achievementDict = new Dictionary<string, IAchievement>();

	public void authenticate()
	{
		Console.trace("Achievements::authenticate()");
		GooglePlayGames.PlayGamesPlatform.Activate();
		// Authentication is asynchronous, so nothing is loaded until onProcessAuthentication
		// receives the result.
		Social.localUser.Authenticate(onProcessAuthentication);
	}
	
	private void onAchievementsReset(bool result)
	{
		Console.trace("onAchievementsReset: " + result);
	}
	
	private void onProcessAuthentication(bool success)
	{
		Console.trace("onProcessAuthentication: " + success);
		if (success)
		{
			Console.trace("success");
			// The stored value is read only when the key exists, so on a first run highScore stays
			// 0 until the leaderboard answers.
			if (PlayerPrefs.HasKey("high_score"))
			{
				highScore = PlayerPrefs.GetInt("high_score");
			}
			load();
		}
	}
	
	public void load()
	{
		if (Social.localUser.authenticated)
		{
			// iPhone passes false, so the leaderboard score is skipped and only achievements load;
			// Android reads its best from the leaderboard first.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				onLeaderboardLoadComplete(false);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				highScoresBoard = Social.CreateLeaderboard();
				highScoresBoard.id = "LEADERBOARD_ID_HIGH_SCORES";
				highScoresBoard.LoadScores(onLeaderboardLoadComplete);
			}
		}
	}
	
	private void onLeaderboardLoadComplete(bool success)
	{
		Console.trace("onLeaderboardLoadComplete: " + success);

		if (success)
		{
			// Only the local user's entry counts: a leaderboard best of 1200 over a stored 900
			// raises highScore to 1200 and writes it back, while a leaderboard value of 700 leaves
			// 900 in place.
			long hs = highScoresBoard.localUserScore.value;
			if (hs > highScore)
			{
				highScore = hs;
				PlayerPrefs.SetInt("high_score", (int) hs);
			}
			Console.trace("highScores: " + highScore);
		}

		// Achievements load whether or not the score load succeeded.
		Social.LoadAchievements(onAchievementsLoadComplete);
	}
	
	private void onAchievementsLoadComplete(IAchievement[] achievements)
	{
		Console.trace("Got " + achievements.Length + " achievements");

		foreach (IAchievement a in achievements)
		{
			_achievementDict.Add(a.id, a);
		}

		// Any listed achievement that the platform did not return gets a new placeholder with the
		// same id, so later lookups by those five ids find an entry.
		for (int i = 0, max = _achievements.Length; i < max; i++)
		{
			AchievementData data = _achievements[i];
			if (!_achievementDict.ContainsKey(data.id))
			{
				IAchievement a = Social.CreateAchievement();
				a.id = data.id;
				_achievementDict.Add(a.id, a);
			}
		}
		
		Console.trace("dict contains:\n" + ToString());
	}
	
	public void reportProgress(string id)
	{
		if (Social.localUser.authenticated)
		{
			// Each call adds one step to the incremental achievement, and the result is only
			// traced in onReportProgressComplete.
			Console.trace("achievement.IncrementAchievement");
			(Social.Active as GooglePlayGames.PlayGamesPlatform).IncrementAchievement(id, 1, onReportProgressComplete);
		}
	}
	
	private void onReportProgressComplete(bool success)
	{
		Console.trace("onReportProgressComplete(): " + success);
	}
	
	public void reportScore(long score)
	{
		Console.trace("Social.ReportScore = " + score);
		if (Social.localUser.authenticated)
		{
			// Scores not above highScore are dropped without a network call. For example, with
			// highScore 500, reporting 450 does nothing, and reporting 620 saves 620 locally and
			// sends it to the leaderboard.
			if (score > highScore)
			{
				highScore = score;
				PlayerPrefs.SetInt("high_score", (int) score);
				Social.ReportScore(score, "LEADERBOARD_ID_HIGH_SCORES", onReportScore);
			}
		}
	}
	
	private void onReportScore(bool result)
	{
		if (result)
		{
			Console.trace("Score reported");
		}
		else
		{
			Console.warning("Failed to report score");
		}
	}
	
	public IAchievement getAchievement(string id)
	{
		// The dictionary indexer throws KeyNotFoundException for an id not yet loaded, so call
		// this only after onAchievementsLoadComplete has run.
		return _achievementDict[id];
	}
	
	public AchievementData getAchievementData(string id)
	{
		// Linear search of the fixed list by exact id; returns null when nothing matches.
		for (int i = 0, max = _achievements.Length; i < max; i++)
		{
			AchievementData data = _achievements[i];
			if (data.id == id)
			{
				return data;
			}
		}
		return null;
	}
	
	public override string ToString()
	{
		string result = string.Empty;
		foreach(KeyValuePair<string, IAchievement> elem in _achievementDict)
		{
			IAchievement a = elem.Value;
			// One line per achievement, with id, percent completed, completed flag and last report
			// date separated by spaces.
			result += a.id + " " + a.percentCompleted + " " + a.completed + " " + a.lastReportedDate + "\n"; 
		}
		
		return result;
	}
}

/// <summary>
/// Holds an achievement id with the number given alongside it, and is looked up through
/// Achievements.getAchievementData.
/// </summary>
public class AchievementData
{
	public string id;
	public int steps;
	
	public AchievementData(string id, int steps)
	{
		this.id = id;
		this.steps = steps;
	}
}
