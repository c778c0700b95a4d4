/*
 * Holds game settings and a ten-entry high score table in static fields, with a Statistics counter
 * class beside them. init must run first: it resets the table, then either seeds defaults and
 * writes them on a first run or reads saved values. flush writes values back and does nothing
 * before init. addToHighScores and reachHighScore compare the current score against the table.
 */
using UnityEngine;
using branoren;
using System;

public class Statistics
{
	public int totalGamePlayed = 0;
	public float highScore = 0f;
	public float lastScore = 0f;
	public float averageScore = 0f;
	public float totalPlayTime = 0f;
	public float longestPlayTime = 0f;
	public float lastPlayTime = 0f;
	
	public int bonusWeightUsed = 0;
	public int bonusEneryDrinkUsed = 0;
	public int bonusRocketUsed = 0;
	public int bonusCherryUsed = 0;
	public int bonusBananaUsed = 0;
	public int bonusStrawberryUsed = 0;
	
	public int shakedDownByCandy = 0;
	public int shakedDownByPropeller = 0;
	public int blockedByObstacle= 0;
	public int swallowedByBlackHole = 0;
}

public class SettingManager
{
	static public float VERSION = 0f;
	static public float score = 0f;
	
	static public float scoreBonus = 0f;
	static public float scoreBonusThershold = 0f;
	static public float scoreDemoLimiter = 0f;
	
	static public string playerLastName = string.Empty;
	
	static public bool initialized = false;
	static public bool firstSession = true;
	
	static public bool fxEnabled = true;
	static public bool musicEnabled = true;
	static public bool soundEnabled = true;
	static public bool tutorialEnabled = true;
	
	static public ScoreData[] scoreList = new ScoreData[10];
	static public Achievements achievements = new Achievements();
	static public Statistics statistics = new Statistics();
	
	static public void addToHighScores()
	{
		for (int i = 0; i < getScoreCount(); ++i)
		{
			// The strict comparison inserts before the first lower entry, so a tie goes after
			// existing equal scores. With 500, 300, 100 and score 400, entries from index 1 shift
			// down one, the last entry drops off, and 400 lands at index 1.
			if (scoreList[i].score < score)
			{
				for (int j = getScoreCount() - 1; j > i; --j)
				{
					scoreList[j].name = scoreList[j - 1].name;
					scoreList[j].score = scoreList[j - 1].score;
				}
				scoreList[i].name = playerLastName;
				scoreList[i].score = score;
				break;
			}
		}
	}

	static public void flush()
	{
		if (!initialized) return;
		
		SharedObject.setFloat("version", VERSION);
		SharedObject.setFloat("score_demo_limiter", scoreDemoLimiter);
		SharedObject.setBool("fx", fxEnabled);
		SharedObject.setBool("music", musicEnabled);
		SharedObject.setBool("sound", soundEnabled);
		SharedObject.setBool("tutorial", tutorialEnabled);
		SharedObject.setString("name_last", playerLastName);

		// Names and scores go to PlayerPrefs directly under indexed keys such as name_0 and
		// score_0.
		for (int i = 0; i < getScoreCount(); ++i)
		{
			PlayerPrefs.SetString("name_" + i, scoreList[i].name);
			PlayerPrefs.SetFloat("score_" + i, scoreList[i].score);
		}
	}

	static public int getScoreCount() 
	{
		return scoreList.Length;
	}

	static public float getHighestScore()
	{
		return scoreList.Length > 0 ? scoreList[0].score : 0f;
	}
	
	static public void init(float version = 1f)
	{
		if (initialized) return;
		VERSION = version;
		// resetScores runs first, filling every slot with a new ScoreData that the loads below
		// then overwrite.
		resetScores();
		// Set before the first-run flush, which returns early while initialized is false.
		initialized = true;

		// Determine is the version exists in prefs. 
		// No? Then this is the first entry.
		if (!PlayerPrefs.HasKey("version"))
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				
				scoreDemoLimiter = 1250f;
				Console.trace("We use in-app: scoreDemoLimiter = " + scoreDemoLimiter);
			}
			else
			{
				// float.MaxValue, which no float score can exceed.
				scoreDemoLimiter = float.MaxValue;
				Console.trace("We don;t use in-app: scoreDemoLimiter = " + scoreDemoLimiter);
			}
			
			flush();
		}
		else
		{
			scoreDemoLimiter = SharedObject.getFloat("score_demo_limiter", 0f);
			
			playerLastName = SharedObject.getString("name_last", string.Empty);
			fxEnabled = SharedObject.getBool("fx", true);
			musicEnabled = SharedObject.getBool("music", true);
			soundEnabled = SharedObject.getBool("sound", true);
			tutorialEnabled = SharedObject.getBool("tutorial", true);

			for (int i = 0; i < getScoreCount(); ++i)
			{
				string name = PlayerPrefs.GetString("name_" + i);
				float score = PlayerPrefs.GetFloat("score_" + i);

				scoreList[i].name = name;
				scoreList[i].score = score;
			}
		}
	}
	
	/// <summary>
	/// Uses the same test as addToHighScores, so true means addToHighScores would insert the
	/// current score.
	/// </summary>
	static public bool reachHighScore()
	{
		for (int i = 0; i < getScoreCount(); ++i)
		{
			if (scoreList[i].score < score)
			{
				return true;
			}
		}
		return false;
	}
	
	static public void resetScores()
	{
		score = 0f;
		playerLastName = string.Empty;
		for (int i = 0; i < getScoreCount(); ++i)
		{
			scoreList[i] = new ScoreData();
		}
	}
}
