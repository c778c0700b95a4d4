/*
 * Drives the main menu scene. Start finds its panels and buttons by child name, hides store or
 * social buttons depending on the platform, and chooses the first screen. On first launch it
 * initializes SettingManager and starts sign-in through Achievements. After a game with a positive
 * score it reports progress; if that score beats the known best it reports the score and shows the
 * new-top panel, and otherwise it shows the main panel. Each panel switch runs hideSubMenus before
 * turning one panel on. Starting and quitting wait for the ScreenOverlay fade to raise its
 * complete event, and the link buttons share a half-second click delay that Update counts down.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using branoren;
using Random = UnityEngine.Random;

[AddComponentMenu("Scripts/Controls/MainMenu")]
public class MainMenu : MenuBase
{
	private Transform mainMenuTransform;
	private Transform highScoresTransform;
	private Transform highScoresInputTransform;
	private Transform highScoresResultTransform;
	private Transform highScoresTopTransform;
    private Transform optionsTransform;
	private Transform aboutTransform;
	private Transform confirmationTransform;
	private Transform rateUsTransform;
	private Transform appStoreTransform;
	private Transform googlePlayTransform;
	private Transform facebookTransform;
	/// <summary>
	/// Seconds left before another link button may open a URL; each accepted click sets it to 0.5,
	/// and Update counts it down to 0.
	/// </summary>
	private float _nextButtonClickDelay;
	/// <summary>
	/// Set by showAlert and called with 1 by the Yes button or 0 by the No button.
	/// </summary>
	private ConfirmationResultCallback _resultCallback;
	private string playerName = string.Empty;
	/// <summary>
	/// Counts Facebook clicks that got past the delay and appears in that button's trace line.
	/// </summary>
	private int index;
	private string[] links = new string[] 
	{
		"fb://page/rclimber",
		"fb://page/1642119866011997",
		"https://m.facebook.com/rclimber",
		"http://m.facebook.com/rclimber",
		"https://facebook.com/rclimber",
		"http://facebook.com/rclimber"
	};
	
	public void Awake()
	{
		Console.DEBUG = true;
		FPSDisplay.DEBUG = false;
		Stats.DEBUG = false;
	}
	
	public override void Start()
	{
		base.Start();
		Console.console = transform.FindChild("Console");
		Console.visible = false;
		// The frame rate is capped at 30 with vSync off, because Unity ignores targetFrameRate
		// while vSyncCount is not 0.
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		mainMenuTransform = transform.FindChild("MainMenuPanel");
		highScoresTransform = transform.FindChild("HighScoresPanel");
		highScoresInputTransform = transform.FindChild("HighScoresInputPanel");
		highScoresResultTransform = transform.FindChild("HighScoresResultPanel");
		highScoresTopTransform = transform.FindChild("HighScoresTop");
		optionsTransform = transform.FindChild("OptionsPanel");
		aboutTransform = transform.FindChild("AboutPanel");
		confirmationTransform = transform.FindChild("ConfirmationPanel");
		// These four buttons are children of the main panel, not of this object, so they are
		// looked up under mainMenuTransform, which must already be set.
		rateUsTransform = mainMenuTransform.FindChild("RateUsButton");
		appStoreTransform = mainMenuTransform.FindChild("AppStoreButton");
		googlePlayTransform = mainMenuTransform.FindChild("GooglePlayButton");
		facebookTransform = mainMenuTransform.FindChild("FacebookButton");

		// Phones hide both store buttons, and any other platform hides the rate button and the
		// achievements button instead.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			appStoreTransform.gameObject.SetActive(false);
			googlePlayTransform.gameObject.SetActive(false);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			appStoreTransform.gameObject.SetActive(false);
			googlePlayTransform.gameObject.SetActive(false);
		}
		else
		{
			rateUsTransform.gameObject.SetActive(false);
			Transform t = mainMenuTransform.FindChild("AchievementsButton");
			t.gameObject.SetActive(false);
		}
		
		// If SettingManager is already initialized, the score left by the last game decides the
		// first screen; otherwise settings are initialized and sign-in begins.
		if (SettingManager.initialized)
		{
			// Keeps the screen awake. mainMenuButtonClick(true) restores the system setting, so
			// the screen stays awake only on the new-top path until the player leaves that panel.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			if (SettingManager.score > 0f)
			{
				if (Social.localUser.authenticated)
				{
					Achievements.instance.reportProgress(Achievements.climberHero.id);
					
					// Compared against the best score Achievements knows before reportScore raises
					// it. For example, a score of 800 against 650 shows the new-top panel, while
					// 600 returns to the main panel.
					if (SettingManager.score > Achievements.instance.highScore)
					{
						Achievements.instance.reportScore((long) SettingManager.score);
						showHighScoresTop();
					}
					else
					{
						mainMenuButtonClick(true);
					}
				}
				else
				{
					mainMenuButtonClick(true);
				}
			}
			else
			{
				mainMenuButtonClick(true);
			}
		}
		else
		{
			SettingManager.init(1.28f);
			Console.trace("R-Climber v" + SettingManager.VERSION);
			Achievements.instance.authenticate();
			// Passing false leaves the sleep timeout untouched on first launch.
			mainMenuButtonClick(false);
		}

		// Each path ends by fading the overlay out to reveal whichever panel was chosen.
		ScreenOverlay.instance.fadeOut(1.25f);
	}
	
	/// <summary>
	/// The listener removes itself before resetting the score and loading scene index 1, so a later
	/// fade on this overlay does not start another game.
	/// </summary>
	private void eventScreenFadeNewGameComplete(CustomEvent customEvent)
	{
		ScreenOverlay.instance.removeEventListener("complete", eventScreenFadeNewGameComplete);
		SettingManager.score = 0f;
		SettingManager.scoreBonus = 0f;
		Application.LoadLevel(1);
	}
	
	private void eventScreenFadeQuitComplete(CustomEvent customEvent)
	{
		ScreenOverlay.instance.removeEventListener("complete", eventScreenFadeQuitComplete);
		Application.Quit();
	}
	
	/// <summary>
	/// Turns off every panel this menu switches between, leaving the title and the link buttons as
	/// they are.
	/// </summary>
	private void hideSubMenus()
	{
		mainMenuTransform.gameObject.SetActive(false);
		highScoresTransform.gameObject.SetActive(false);
		highScoresInputTransform.gameObject.SetActive(false);
		highScoresResultTransform.gameObject.SetActive(false);
		highScoresTopTransform.gameObject.SetActive(false);
		optionsTransform.gameObject.SetActive(false);
		aboutTransform.gameObject.SetActive(false);
		confirmationTransform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Both destroy and application pause flush SettingManager, so setting changes are written out
	/// in either case.
	/// </summary>
	public void OnDestroy()
	{
		SettingManager.flush();
	}
	
	public void OnApplicationPause(bool pause)
	{
		SettingManager.flush();
	}
	
	/// <summary>
	/// A result of 1 (Yes) resets the stored scores, and either answer returns to the options
	/// panel.
	/// </summary>
	public void resetScoresCallback(int result)
	{
		if (result > 0)
		{
			SettingManager.resetScores();
		}
		optionsButtonClick();
	}
	
	/// <summary>
	/// Shows the confirmation panel on its own, with label as the title, and keeps the callback for
	/// the Yes and No buttons.
	/// </summary>
	protected void showAlert(string label, string text, ConfirmationResultCallback resultCallback)
	{
		hideSubMenus();
		title = label;
		confirmationTransform.gameObject.SetActive(true);
		_resultCallback = resultCallback;
	}
	
	public void showHighScoresInput()
	{
		hideSubMenus();
		title = "Enter Name";
		highScoresInputTransform.gameObject.SetActive(true);
		Transform t = highScoresInputTransform.FindChild("InputField");
		InputField inputField = t.GetComponent<InputField>();
		// Prefilled with the last name entered during this run.
		inputField.text = playerName;
	}
	
	public void inputHighScoresNameButtonClick()
	{
		if (TouchScreenKeyboard.visible)
		{
			// Hides the touch keyboard's input line before the field is read.
			TouchScreenKeyboard.hideInput = true;
		}
		Transform t = highScoresInputTransform.FindChild("InputField");
		InputField inputField = t.GetComponent<InputField>();
		// The name is set on SettingManager before addToHighScores is called, and afterwards the
		// platform leaderboard UI opens.
		playerName = inputField.text;
		SettingManager.playerLastName = playerName;
		SettingManager.addToHighScores();
		currentPage = Page.HighScores;
		leaderboardsButtonClick();
	}
	
	public void showHighScoresResult()
	{
		hideSubMenus();
		title = "Game Over!";
		highScoresResultTransform.gameObject.SetActive(true);
		// Scores are floats truncated to long before formatting, so 1234.9 is passed as 1234, and
		// rich-text color tags show the two numbers in white.
		String label = SettingManager.playerLastName + "\nYour Score: <color=white>" + NumberFormatter.format((long) SettingManager.score) + "</color>\nHighest Score: <color=white>" + NumberFormatter.format((long) SettingManager.getHighestScore()) + "</color>";
		Transform panel_1 = highScoresResultTransform.FindChild("Panel_1");
		Transform text = panel_1.FindChild("Text");
		Text labelText = text.GetComponent<Text>();
		labelText.text = label;
	}
	
	public void showHighScoresTop()
	{
		hideSubMenus();
		title = "Game Over!";
		highScoresTopTransform.gameObject.SetActive(true);
		Console.trace("SettingManager.score = " + SettingManager.score);
		// Uses the score just reported as the new top, truncated to long the same way.
		String label = "Congratulations!\nNew Top: <color=white>" + NumberFormatter.format((long) SettingManager.score) + "</color>";
		Transform panel_1 = highScoresTopTransform.FindChild("Panel_1");
		Transform text = panel_1.FindChild("Text");
		Text labelText = text.GetComponent<Text>();
		labelText.text = label;
	}
	
	public void highScoresResultButtonClick()
	{
		currentPage = Page.Main;
		mainMenuButtonClick(true);
	}

	public void confirmationNoButtonClick()
	{
		// _resultCallback must have been set by showAlert before either confirmation button is
		// pressed.
		_resultCallback(0);
	}

	public void confirmationYesButtonClick()
	{
		_resultCallback(1);
	}

	public void appStoreButtonClick()
	{
		// Ignored while the shared delay from the last link click is still running, so a double
		// tap opens one URL.
		if (_nextButtonClickDelay > 0f)
		{
			return;
		}
		_nextButtonClickDelay = 0.5f;
		// On iPhone the app-store URL scheme opens the store app directly, and elsewhere the web
		// address is used.
		if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/r-climber/id975023004");
		}
		else
		{
			Application.OpenURL("https://itunes.apple.com/app/r-climber/id975023004");
		}
	}

	public void googlePlayButtonClick()
	{
		if (_nextButtonClickDelay > 0f)
		{
			return;
		}
		_nextButtonClickDelay = 0.5f;
		// On Android the market scheme opens the store app, and elsewhere the web page is used.
		if (Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("market://details?id=com.branoren.CandyClimber");
		}
		else
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.branoren.CandyClimber");
		}
	}

	public void facebookButtonClick()
	{
		Console.trace("facebookButtonClick: " + index + " - " + _nextButtonClickDelay);
		if (_nextButtonClickDelay > 0f)
		{
			return;
		}
		_nextButtonClickDelay = 0.5f;
		// Phones get the mobile page and other platforms the desktop page.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("https://m.facebook.com/rclimber");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/rclimber");
		}
		index++;
	}

	public void startGameButtonClick()
	{
		// An enabled overlay is treated as a fade in progress, so the click is ignored.
		if (ScreenOverlay.instance.enabled)
		{
			return;
		}
		
		// Forces a garbage collection before the fade that leads to the scene change.
		System.GC.Collect();
		// The listener is added before fadeIn so the complete event is caught.
		ScreenOverlay.instance.addEventListener("complete", eventScreenFadeNewGameComplete);
		ScreenOverlay.instance.fadeIn();
	}
	
	/// <summary>
	/// Passing true also returns the sleep timeout to the system setting, and the score and bonus
	/// are cleared every time the main panel is shown.
	/// </summary>
	public void mainMenuButtonClick(bool customEvent)
	{
		hideSubMenus();
		title = "R-Climber";
		if (customEvent)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		mainMenuTransform.gameObject.SetActive(true);
		SettingManager.score = 0f;
		SettingManager.scoreBonus = 0f;
	}
	
	public void achievementsButtonClick()
	{
		Console.trace("Social.ShowAchievementsUI(): " + Social.Active);
		// The platform UI opens, and the menu falls straight back to the main panel behind it.
		Social.ShowAchievementsUI();
		
		currentPage = Page.Main;
		mainMenuButtonClick(true);
	}
	
	public void leaderboardsButtonClick()
	{
		// Sets the high-scores leaderboard as the default so the UI opens on it.
		Console.trace("Social.ShowLeaderboardUI(): " + Social.Active);
		(Social.Active as GooglePlayGames.PlayGamesPlatform).SetDefaultLeaderboardForUI("LEADERBOARD_ID_HIGH_SCORES");
		Social.ShowLeaderboardUI();

		currentPage = Page.Main;
		mainMenuButtonClick(true);
	}
	
	public void optionsButtonClick()
	{
		hideSubMenus();
		title = "Options";
		optionsTransform.gameObject.SetActive(true);
		Transform restoreButton = optionsTransform.FindChild("RestoreButton");
		// The restore button stays visible only on iPhone.
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			restoreButton.gameObject.SetActive(false);
		}

		// Each label reads ON or OFF from its setting, and a disabled option is drawn in
		// half-transparent black instead of solid black.
		String f_label;
		if (SettingManager.fxEnabled)
		{
			f_label = "FX ON";
		}
		else
		{
			f_label = "FX OFF";
		}
		
		String m_label;
		if (SettingManager.musicEnabled)
		{
			m_label = "Music ON";
		}
		else
		{
			m_label = "Music OFF";
		}
		
		String s_label;
		if (SettingManager.soundEnabled)
		{
			s_label = "Sounds ON";
		}
		else
		{
			s_label = "Sounds OFF";
		}
		
		Transform fx = optionsTransform.FindChild("FXButton");
		Transform sounds = optionsTransform.FindChild("SoundButton");
		Transform music = optionsTransform.FindChild("MusicButton");
		
		Transform fx_label = fx.FindChild("Text");
		Transform sounds_label = sounds.FindChild("Text");
		Transform music_label = music.FindChild("Text");
		
		Text label_fx = fx_label.GetComponent<Text>();
		Text label_sounds = sounds_label.GetComponent<Text>();
		Text label_music = music_label.GetComponent<Text>();
		
		if (!SettingManager.fxEnabled)
		{
			label_fx.color = new Color(0f, 0f, 0f, 0.5f);
		}
		else
		{
			label_fx.color = Color.black;
		}
		
		if (!SettingManager.soundEnabled)
		{
			label_sounds.color = new Color(0f, 0f, 0f, 0.5f);
		}
		else
		{
			label_sounds.color = Color.black;
		}
		
		if (!SettingManager.musicEnabled)
		{
			label_music.color = new Color(0f, 0f, 0f, 0.5f);
		}
		else
		{
			label_music.color = Color.black;
		}

		label_fx.text = f_label;
		label_sounds.text = s_label;
		label_music.text = m_label;
	}

	/// <summary>
	/// A restored upgrade lifts the demo limit and saves it, as a completed purchase does in game.
	/// </summary>
	public void restoreButtonClick()
	{
		if (AppStore.restore(StoreKitDecorator.PRODUCT_UPGRADE))
		{
			SettingManager.scoreDemoLimiter = -1.0F; SettingManager.flush();
		}
	}

	public void resetButtonClick()
	{
		previousPage = currentPage;
		currentPage = Page.Confirmation;
		showAlert("Options", "Reset Scores?", resetScoresCallback);
	}

	/// <summary>
	/// Each toggle flips its setting and rebuilds the options panel so the labels and colors match.
	/// </summary>
	public void soundButtonClick()
	{
		SettingManager.soundEnabled = !SettingManager.soundEnabled;
		optionsButtonClick();
	}

	public void musicButtonClick()
	{
		SettingManager.musicEnabled = !SettingManager.musicEnabled;
		optionsButtonClick();
	}

	public void fxButtonClick()
	{
		SettingManager.fxEnabled = !SettingManager.fxEnabled;
		optionsButtonClick();
	}
	
	public void aboutButtonClick()
	{
		hideSubMenus();
		title = "About";
		// Phones keep the about text already in the scene, and other platforms replace it with
		// fixed credits.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else
		{
			Transform panel_1 = aboutTransform.FindChild("Panel");
			Transform text = panel_1.FindChild("Text");
			Text about = text.GetComponent<Text>();
			about.text = "\nWelcome to R-Climber.\n\nDesigned and developed\nby Alex Morgan.\n\nMusic by Jordan Blake.\n\n\n\n\n\n<color=white>contact@game-support.example</color>";
		}

		aboutTransform.gameObject.SetActive(true);
	}
	
	public void quitGameButtonClick()
	{
		if (ScreenOverlay.instance.enabled)
		{
			return;
		}
		
		ScreenOverlay.instance.addEventListener("complete", eventScreenFadeQuitComplete);
		ScreenOverlay.instance.fadeIn();
	}
	
	public void Update()
	{
		// Escape only sets currentPage back to Main from Options, About or HighScores; it switches
		// no panel.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (currentPage == Page.Options || currentPage == Page.About || currentPage == Page.HighScores)
			{
				currentPage = Page.Main;
			}
		}
		
		// Counts the link delay down by frame time and clamps it to 0..1, so the 0.5 set by a
		// click reaches 0 after half a second.
		_nextButtonClickDelay = Mathf.Clamp01(_nextButtonClickDelay - Time.deltaTime);
		
		// Both buttons swing up to 8 degrees each way, with a full swing about every 1.57 seconds
		// of level time; the Facebook button turns about the opposite axis, so it mirrors the rate
		// button.
		float angles = Mathf.Sin(Time.timeSinceLevelLoad * 4f) * 8f;
		rateUsTransform.localRotation = Quaternion.AngleAxis(angles, Vector3.forward);
		facebookTransform.localRotation = Quaternion.AngleAxis(angles, Vector3.back);
	}
}
