/*
 * Drives the main menu scene through its button handlers, then checks what is shown, what is saved
 * to prefs and what is reported to the social platform. The launch helper starts scene 0 on a
 * chosen platform and runs one frame so the menu's start-up code has run. backFromGame mimics
 * returning from a game by setting the score and reloading scene 0. Once the user is signed in,
 * Social.Active is the play-games platform, and the tests read its scores and achievement progress
 * back through getScore, progress and its private defaultLeaderboard field. SettingManager carries
 * the score list and options across scene loads and restarts.
 */
using System;
using System.Collections.Generic;
using branoren;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
	private const string board = "LEADERBOARD_ID_HIGH_SCORES";

	private static MainMenu launch(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		Harness.start(0, platform);
		Engine.Frames(1);
		return Harness.find<MainMenu>();
	}

	private static bool shown(string path)
	{
		// activeInHierarchy is used, so a panel under a hidden parent also counts as hidden.
		return Harness.find(path).activeInHierarchy;
	}

	private static void backFromGame(float score)
	{
		SettingManager.score = score;
		Application.LoadLevel(0);
		// Two frames let the reloaded menu start and handle the returned score.
		Engine.Frames(2);
	}

	private static double progress(string id)
	{
		double percent = 0;
		// The result is only correct because the callback runs before LoadAchievements returns; an
		// id that is not found leaves 0.
		Social.LoadAchievements(list =>
		{
			foreach (IAchievement a in list)
			{
				if (a.id == id) percent = a.percentCompleted;
			}
		});
		return percent;
	}

	[Fact]
	public void launchShowsTheMenuSavesSettingsSignsInAndPicksPlatformButtons()
	{
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.IPhonePlayer, RuntimePlatform.Android })
		{
			launch(platform);
			bool device = platform != RuntimePlatform.WindowsPlayer;
			Assert.Equal("R-Climber", Harness.text("Canvas/TitleImage/Text"));
			Assert.True(shown("Canvas/MainMenuPanel"));
			Assert.False(shown("Canvas/OptionsPanel"));
			// Launch writes the settings to prefs at once, and score_9, the last of the ten score
			// slots, shows the score list was saved too.
			Assert.Equal(1.28f, PlayerPrefs.GetFloat("version"));
			Assert.Equal(1, PlayerPrefs.GetInt("fx"));
			Assert.True(PlayerPrefs.HasKey("score_9"));
			Assert.True(Social.localUser.authenticated);
			// Devices show the rate and achievements buttons, while the desktop shows the two
			// store buttons instead.
			Assert.Equal(device, shown("Canvas/MainMenuPanel/RateUsButton"));
			Assert.Equal(device, shown("Canvas/MainMenuPanel/AchievementsButton"));
			Assert.Equal(!device, shown("Canvas/MainMenuPanel/AppStoreButton"));
			Assert.Equal(!device, shown("Canvas/MainMenuPanel/GooglePlayButton"));
		}
	}

	[Fact]
	public void optionsTogglesAreSavedAndReadBack()
	{
		MainMenu menu = launch();
		menu.optionsButtonClick();
		Assert.Equal("FX ON", Harness.text("Canvas/OptionsPanel/FXButton/Text"));
		Assert.Equal("Music ON", Harness.text("Canvas/OptionsPanel/MusicButton/Text"));
		Assert.Equal("Sounds ON", Harness.text("Canvas/OptionsPanel/SoundButton/Text"));
		menu.fxButtonClick();
		menu.soundButtonClick();
		Assert.Equal("FX OFF", Harness.text("Canvas/OptionsPanel/FXButton/Text"));
		Assert.Equal("Sounds OFF", Harness.text("Canvas/OptionsPanel/SoundButton/Text"));
		Assert.Equal("Music ON", Harness.text("Canvas/OptionsPanel/MusicButton/Text"));
		// The pause message flushes the settings, so fx is already 0 in prefs.
		Engine.SendMessageToAll("OnApplicationPause", true);
		Assert.Equal(0, PlayerPrefs.GetInt("fx"));
		// Music is turned off after that flush, so its OFF state after the restart comes from the
		// save the first run makes when it is torn down.
		menu.musicButtonClick();
		Assert.Equal("Music OFF", Harness.text("Canvas/OptionsPanel/MusicButton/Text"));

		Harness.restart(0);
		Engine.Frames(1);
		Harness.find<MainMenu>().optionsButtonClick();
		Assert.Equal("FX OFF", Harness.text("Canvas/OptionsPanel/FXButton/Text"));
		Assert.Equal("Music OFF", Harness.text("Canvas/OptionsPanel/MusicButton/Text"));
		Assert.Equal("Sounds OFF", Harness.text("Canvas/OptionsPanel/SoundButton/Text"));
	}

	[Fact]
	public void resetScoresAsksThenClearsOrKeepsThem()
	{
		MainMenu menu = launch();
		SettingManager.score = 300f;
		SettingManager.addToHighScores();
		menu.optionsButtonClick();
		menu.resetButtonClick();
		Assert.True(shown("Canvas/ConfirmationPanel"));
		Assert.False(shown("Canvas/OptionsPanel"));
		// Answering no keeps the scores, and answering yes below clears them to a highest score of
		// 0; both return to the options panel.
		menu.confirmationNoButtonClick();
		Assert.True(shown("Canvas/OptionsPanel"));
		Assert.Equal(300f, SettingManager.getHighestScore());

		menu.resetButtonClick();
		menu.confirmationYesButtonClick();
		Assert.True(shown("Canvas/OptionsPanel"));
		Assert.False(shown("Canvas/ConfirmationPanel"));
		Assert.Equal(0f, SettingManager.getHighestScore());
	}

	[Fact]
	public void aboutShowsItsTextSetOnDesktopOnly()
	{
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.Android })
		{
			launch(platform).aboutButtonClick();
			Assert.Equal("About", Harness.text("Canvas/TitleImage/Text"));
			Assert.True(shown("Canvas/AboutPanel"));
			Assert.False(shown("Canvas/MainMenuPanel"));
			Assert.Equal(platform == RuntimePlatform.WindowsPlayer, Harness.text("Canvas/AboutPanel/Panel/Text").Contains("Welcome to R-Climber."));
		}
	}

	[Fact]
	public void highScoresInputSavesTheNameAndResultShowsTheScores()
	{
		MainMenu menu = launch();
		SettingManager.score = 500f;
		menu.showHighScoresInput();
		Assert.True(shown("Canvas/HighScoresInputPanel"));
		InputField field = Harness.find<InputField>();
		field.text = "Ann";
		menu.inputHighScoresNameButtonClick();
		// Submitting stores the name as the last player name and on the top entry with the score,
		// and sets the platform's default leaderboard to the high-score board.
		Assert.Equal("Ann", SettingManager.playerLastName);
		Assert.Equal("Ann", SettingManager.scoreList[0].name);
		Assert.Equal(500f, SettingManager.scoreList[0].score);
		Assert.Equal(board, Harness.get(Social.Active, "defaultLeaderboard"));
		Assert.True(shown("Canvas/MainMenuPanel"));
		// Reopening the input refills the emptied field with the last name.
		field.text = string.Empty;
		menu.showHighScoresInput();
		Assert.Equal("Ann", field.text);

		SettingManager.score = 200f;
		menu.showHighScoresResult();
		Assert.Equal("Game Over!", Harness.text("Canvas/TitleImage/Text"));
		// The result panel shows the current score of 200 next to the stored best of 500.
		Assert.Equal("Ann\nYour Score: <color=white>200</color>\nHighest Score: <color=white>500</color>", Harness.text("Canvas/HighScoresResultPanel/Panel_1/Text"));
		menu.highScoresResultButtonClick();
		Assert.True(shown("Canvas/MainMenuPanel"));
		Assert.False(shown("Canvas/HighScoresResultPanel"));
	}

	[Fact]
	public void linksOpenTheirURLAtMostOnceInHalfASecond()
	{
		MainMenu menu = launch();
		// The second store click comes straight after the first and is dropped. The social click
		// 14 frames later is also dropped. The store click at frame 16 goes through, so the window
		// ends between 14 and 16 frames. The last click, 16 frames after that, opens the third
		// link.
		menu.appStoreButtonClick();
		menu.googlePlayButtonClick();
		Engine.Frames(14);
		menu.facebookButtonClick();
		Engine.Frames(2);
		menu.googlePlayButtonClick();
		Engine.Frames(16);
		menu.facebookButtonClick();
		Assert.Equal(new List<string>
		{
			"https://itunes.apple.com/app/r-climber/id975023004",
			"https://play.google.com/store/apps/details?id=com.branoren.CandyClimber",
			"https://www.facebook.com/rclimber"
		}, Engine.openedURLs);
	}

	[Fact]
	public void linksOpenTheDeviceSchemesOnDevices()
	{
		MainMenu menu = launch(RuntimePlatform.IPhonePlayer);
		// On an iPhone the store button uses the device store scheme and the social button uses
		// the mobile page. Each launch starts with an empty list, so the Android check sees only
		// its own link.
		menu.appStoreButtonClick();
		Engine.Frames(16);
		menu.facebookButtonClick();
		Assert.Equal(new List<string> { "itms-apps://itunes.apple.com/app/r-climber/id975023004", "https://m.facebook.com/rclimber" }, Engine.openedURLs);

		launch(RuntimePlatform.Android).googlePlayButtonClick();
		Assert.Equal(new List<string> { "market://details?id=com.branoren.CandyClimber" }, Engine.openedURLs);
	}

	[Fact]
	public void achievementsAndLeaderboardButtonsShowTheirUIAndReturnToTheMenu()
	{
		MainMenu menu = launch(RuntimePlatform.Android);
		menu.optionsButtonClick();
		// The leaderboard button works from the options panel and brings back the main menu; the
		// achievements button does the same from the about panel and restores the title.
		menu.leaderboardsButtonClick();
		Assert.Equal(board, Harness.get(Social.Active, "defaultLeaderboard"));
		Assert.True(shown("Canvas/MainMenuPanel"));
		Assert.False(shown("Canvas/OptionsPanel"));

		menu.aboutButtonClick();
		menu.achievementsButtonClick();
		Assert.True(shown("Canvas/MainMenuPanel"));
		Assert.False(shown("Canvas/AboutPanel"));
		Assert.Equal("R-Climber", Harness.text("Canvas/TitleImage/Text"));
	}

	[Fact]
	public void startGameFadesIntoSceneOneAndQuitFadesOutSaving()
	{
		MainMenu menu = launch();
		Engine.Frames(40);
		SettingManager.score = 70f;
		SettingManager.scoreBonus = 5f;
		// The start button turns on the fade overlay. The scene is still 0 after 10 frames and is
		// 1 after 16, and the game's score and bonus are cleared.
		menu.startGameButtonClick();
		Assert.True(ScreenOverlay.instance.enabled);
		Engine.Frames(10);
		Assert.Equal(0, Engine.loadedScene);
		Engine.Frames(6);
		Assert.Equal(1, Engine.loadedScene);
		Assert.Equal(0f, SettingManager.score);
		Assert.Equal(0f, SettingManager.scoreBonus);

		menu = launch();
		Engine.Frames(40);
		menu.fxButtonClick();
		// Quit fades with the same timing, and the fx change made just before it is in prefs once
		// the engine has quit.
		menu.quitGameButtonClick();
		Engine.Frames(10);
		Assert.False(Engine.quit);
		Engine.Frames(6);
		Assert.True(Engine.quit);
		Assert.Equal(0, PlayerPrefs.GetInt("fx"));
	}

	[Fact]
	public void backFromAGameReportsAndShowsANewTopOtherwiseTheMenu()
	{
		launch().leaderboardsButtonClick();
		Assert.Equal(board, Harness.get(Social.Active, "defaultLeaderboard"));
		// The cast relies on the leaderboard click having left the play-games platform active.
		PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
		Achievements.instance.reportProgress(Achievements.cherryHunter.id);
		// cherryHunter takes 15 reports to complete, so one report is 100/15 percent.
		Assert.Equal(100.0 / 15, progress(Achievements.cherryHunter.id), 3);

		backFromGame(1234f);
		Assert.True(shown("Canvas/HighScoresTop"));
		Assert.False(shown("Canvas/MainMenuPanel"));
		// 1234 beats the empty list, so the top panel shows it with a thousands separator. The
		// leaderboard receives 1234, and climberHero moves one of its 250 steps.
		Assert.Equal("Congratulations!\nNew Top: <color=white>1,234</color>", Harness.text("Canvas/HighScoresTop/Panel_1/Text"));
		Assert.Equal(1234, platform.getScore(board));
		Assert.Equal(100.0 / 250, progress(Achievements.climberHero.id), 3);

		backFromGame(1234f);
		// The same score again is not a new top, so the menu shows. climberHero still advances,
		// and the score is reset to 0.
		Assert.True(shown("Canvas/MainMenuPanel"));
		Assert.Equal(2 * 100.0 / 250, progress(Achievements.climberHero.id), 3);
		Assert.Equal(0f, SettingManager.score);

		// A score of 0 adds no climberHero step.
		backFromGame(0f);
		Assert.Equal(2 * 100.0 / 250, progress(Achievements.climberHero.id), 3);

		// With the local platform active, even 5000 goes straight to the menu.
		Social.Active = new Local();
		backFromGame(5000f);
		Assert.True(shown("Canvas/MainMenuPanel"));
	}

	[Fact]
	public void achievementsSignInReportAndLoadOnIPhone()
	{
		Harness.start(0, RuntimePlatform.IPhonePlayer);
		Achievements achievements = Achievements.instance;
		PlayerPrefs.SetInt("high_score", 700);
		// Before sign-in the report is ignored and highScore stays 0.
		achievements.reportScore(900);
		Assert.Equal(0, achievements.highScore);

		// Signing in makes the play-games platform active and loads the saved best of 700 from
		// prefs.
		achievements.authenticate();
		PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(700, achievements.highScore);
		// 600 is below 700, so nothing reaches the leaderboard. 900 then raises highScore, the
		// pref and the leaderboard together.
		achievements.reportScore(600);
		Assert.Equal(0, platform.getScore(board));
		achievements.reportScore(900);
		Assert.Equal(900, achievements.highScore);
		Assert.Equal(900, PlayerPrefs.GetInt("high_score"));
		Assert.Equal(900, platform.getScore(board));
		achievements.reportProgress(Achievements.rocketRider.id);
		Assert.Equal(100.0 / 15, progress(Achievements.rocketRider.id), 3);

		Assert.Equal(Achievements.cherryHunter.id, achievements.getAchievement(Achievements.cherryHunter.id).id);
		// For an unknown id, getAchievement throws and getAchievementData returns null; for a
		// known id, getAchievementData returns the same static object.
		Assert.Throws<KeyNotFoundException>(() => achievements.getAchievement("ACHIEVEMENT_ID_UNKNOWN"));
		Assert.Same(Achievements.rocketRider, achievements.getAchievementData(Achievements.rocketRider.id));
		Assert.Null(achievements.getAchievementData("ACHIEVEMENT_ID_UNKNOWN"));
	}

	[Fact]
	public void achievementsLoadOnlyOnDevicesAndroidFirstReadsTheLeaderboardBestAndReportOnlySignedIn()
	{
		Harness.start(0);
		PlayGamesPlatform.Activate();
		// On the desktop, a progress report before sign-in changes nothing, and authenticate loads
		// no achievements, so getAchievement throws.
		Achievements.instance.reportProgress(Achievements.cherryHunter.id);
		Assert.Equal(0.0, progress(Achievements.cherryHunter.id));
		Achievements.instance.authenticate();
		Assert.Throws<KeyNotFoundException>(() => Achievements.instance.getAchievement(Achievements.cherryHunter.id));

		Harness.start(0, RuntimePlatform.Android);
		PlayGamesPlatform platform = PlayGamesPlatform.Activate();
		// The leaderboard already holds 3000 and the user is signed in, so load takes that best as
		// highScore and writes it to prefs.
		platform.ReportScore(3000, board, ok => { });
		platform.localUser.Authenticate(ok => { });
		Achievements.instance.load();
		Assert.Equal((3000L, 3000), (Achievements.instance.highScore, PlayerPrefs.GetInt("high_score")));
		Assert.Equal(Achievements.cherryHunter.id, Achievements.instance.getAchievement(Achievements.cherryHunter.id).id);
	}

	[Fact]
	public void highScoreListInsertsInOrderAndDropsTheLast()
	{
		launch();
		// Eleven scores go into ten slots: the lowest, 5, is dropped, and the two 300s keep their
		// arrival order.
		float[] scores = { 50f, 900f, 300f, 300f, 10f, 700f, 80f, 600f, 20f, 40f, 5f };
		for (int i = 0; i < scores.Length; i++)
		{
			SettingManager.score = scores[i];
			SettingManager.playerLastName = "p" + i;
			SettingManager.addToHighScores();
		}
		Assert.Equal(new[] { 900f, 700f, 600f, 300f, 300f, 80f, 50f, 40f, 20f, 10f }, Array.ConvertAll(SettingManager.scoreList, s => s.score));
		Assert.Equal("p2", SettingManager.scoreList[3].name);
		Assert.Equal("p3", SettingManager.scoreList[4].name);
		SettingManager.score = 10f;
		// reachHighScore needs more than the lowest kept score: 10 ties it and fails, while 11
		// passes.
		Assert.False(SettingManager.reachHighScore());
		SettingManager.score = 11f;
		Assert.True(SettingManager.reachHighScore());
	}

	[Fact]
	public void firstStartSavesOnlyAfterInitAndKeepsTheDesktopLimit()
	{
		Harness.start(0);
		// Before the first frame the settings are not initialised, so flush writes nothing. After
		// that frame the desktop limit float.MaxValue is saved, and a restart reads it back.
		SettingManager.flush();
		Assert.False(PlayerPrefs.HasKey("version"));
		Engine.Frames(1);
		Assert.Equal(float.MaxValue, PlayerPrefs.GetFloat("score_demo_limiter"));

		Harness.restart(0);
		Engine.Frames(1);
		Assert.Equal(float.MaxValue, SettingManager.scoreDemoLimiter);
	}
}
