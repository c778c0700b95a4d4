/*
 * Runs the in-game overlay. The pauseGame property both reports pause and, when set, stops time
 * and audio and shows the pause menu, the tutorial or nothing. Start saves the scene's time scale
 * for resuming. On a first session with the tutorial enabled it pauses at once so the tutorial
 * pages appear; otherwise it starts the main theme. Update writes the score to the top bar every
 * frame, then lets Escape, a touch or a left click pause. Ending the game sets closeGame, mutes
 * audio and fades to scene 0, and OnDestroy clears the score only in that case.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System;
using branoren;

[AddComponentMenu("Scripts/Controls/PauseMenu")]
public class PauseMenu : MenuBase
{
	private Transform topBarTransform;
	private Transform pauseMenuTransform;
	private Transform tutorialTransform;
	private Transform copyrightTransform;
	/// <summary>
	/// Static and exposed through closeGame; Update stops working and OnDestroy clears the score
	/// once it is set.
	/// </summary>
	private static bool _closeGame;
	/// <summary>
	/// Time scale captured in Start and restored whenever the game is unpaused.
	/// </summary>
	private static float timeScale = 1f;
	private Text topBarText;
	private Transform[] tutorialPages;
	/// <summary>
	/// One-based: showTutorialNext shows page index minus one and then increments the index.
	/// </summary>
	private int tutorialPageIndex = 1;
	
	public override void Start()
	{
		base.Start();
		_closeGame = false;
		timeScale = Time.timeScale;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		menuWidth = Screen.width;
		menuHeight = Screen.height;
		topBarTransform = transform.FindChild("TopBarImage");
		pauseMenuTransform = transform.FindChild("PauseMenuPanel");
		tutorialTransform = transform.FindChild("TutorialPanel");
		copyrightTransform = transform.FindChild("Copyright");

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			copyrightTransform.gameObject.SetActive(false);
		}
		
		tutorialPages = new Transform[]
		{
			tutorialTransform.FindChild("Panel_1"),
			tutorialTransform.FindChild("Panel_2"),
			tutorialTransform.FindChild("Panel_3"),
			tutorialTransform.FindChild("Panel_4")
		};

		Transform t = topBarTransform.FindChild("Text");
		topBarText = t.GetComponent<Text>();
		
		if (SettingManager.tutorialEnabled && SettingManager.firstSession)
		{
			pauseGame = true;
		}
		else
		{
			SoundPlayer.instance.play("mainTheme", true, "music");
		}
		
		ScreenOverlay.instance.fadeOut();
	}
	
	public void endGameButtonClick()
	{
		_closeGame = true;
		pauseGame = false;
		if (SettingManager.musicEnabled)
		{
			SoundPlayer.instance.setVolumeByGroup("music", 0f);
		}
		if (SettingManager.soundEnabled)
		{
			SoundPlayer.instance.setVolumeByGroup("sound", 0f);
		}
		
		if (!ScreenOverlay.instance.enabled)
		{
			ScreenOverlay.instance.addEventListener("complete", eventScreenFadeEndGameComplete);
			ScreenOverlay.instance.fadeIn();
		}
	}
	
	public void resumeGameButtonClick()
	{
		pauseGame = false;
	}

	public static bool closeGame
	{
		get
		{
			return _closeGame;
		}
	}
	
	public bool pauseGame
	{
		get
		{
			// Paused exactly when the time scale is 0, so other code that stops time also reads as
			// paused here.
			return Time.timeScale == 0f;
		}

		set
		{
			AudioListener.pause = value;
			
			if (value)
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				Time.timeScale = 0;
				// While the purchase menu is enabled, time still stops but no panel is shown,
				// which leaves that menu in front.
				if (!InAppPurchaseMenu.instance.enabled)
				{
					if (SettingManager.tutorialEnabled && SettingManager.firstSession)
					{
						showTutorialButtonClick();
					}
					else
					{
						showPauseMenu();
					}
				}
			}
			else
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				Time.timeScale = timeScale;
				showGameMenu();
			}
		}
	}
	
	public void OnDestroy()
	{
		// The score is cleared only when the game was ended from the pause menu, and settings are
		// flushed either way.
		if (closeGame)
		{
			SettingManager.score = 0f;
			SettingManager.scoreBonus = 0f;
		}
		SettingManager.flush();
	}
	
	public void OnApplicationPause(bool pause)
	{
		Console.trace("OnApplicationPause: " + pause);
		// Going to the background always pauses, and returning leaves the game paused until the
		// player resumes.
		if (pause)
		{
			pauseGame = true;
		}
		SettingManager.flush();
	}

	private void eventScreenFadeEndGameComplete(CustomEvent customEvent)
	{
		ScreenOverlay.instance.removeEventListener("complete", eventScreenFadeEndGameComplete);
		Application.LoadLevel(0);
	}

	private void hideSubMenus()
	{
		titleTransform.gameObject.SetActive(false);
		pauseMenuTransform.gameObject.SetActive(false);
		tutorialTransform.gameObject.SetActive(false);
	}
	
	public void showGameMenu()
	{
		hideSubMenus();
	}
	
	public void showPauseMenu()
	{
		hideSubMenus();
		title = "Paused";
		titleTransform.gameObject.SetActive(true);
		pauseMenuTransform.gameObject.SetActive(true);
		// Pauses audio also when this panel is shown directly rather than through the pauseGame
		// setter.
		if (!AudioListener.pause)
		{
			AudioListener.pause = true;
		}
	}

	public void showTutorialButtonClick()
	{
		hideSubMenus();
		title = "Tutorial";
		titleTransform.gameObject.SetActive(true);
		tutorialTransform.gameObject.SetActive(true);
		currentPage = Page.Tutorial;
		tutorialPageIndex = 1;
		showTutorialNext();
	}
	
	public void showTutorialNext()
	{
		// Hides every page, then shows the page at the index minus one while pages remain. With
		// four pages, indices 1 to 4 show Panel_1 to Panel_4, and 5 ends the tutorial.
		for (int i = 0, max = tutorialPages.Length; i < max; i++)
		{
			tutorialPages[i].gameObject.SetActive(false);
		}
		if (tutorialPageIndex <= tutorialPages.Length)
		{
			// Pauses through the setter only if not already paused; otherwise the setter would
			// call showTutorialButtonClick again and reset the index to 1.
			if (!pauseGame)
			{
				pauseGame = true;
			}
			tutorialPages[(tutorialPageIndex-1)].gameObject.SetActive(true);
		}
		else
		{
			// Past the last page the game resumes, and the tutorial flags are cleared so later
			// pauses show the pause menu.
			pauseGame = false;
			SettingManager.tutorialEnabled = false;
			SettingManager.firstSession = false;
			currentPage = Page.Main;
			showGameMenu();
			// If the sound has stopped...
			if (!SoundPlayer.instance.isPlaying("mainTheme", 0))
			{
				SoundPlayer.instance.play("mainTheme", true, "music");
			}
		}
		
		tutorialPageIndex++;
	}

	public void Update()
	{
		if (closeGame)
		{
			return;
		}
		
		string topBarString = "Score: " + NumberFormatter.format((long) SettingManager.score);
		if (SettingManager.scoreBonus > 0f)
		{
			// While a bonus is active, the bonus threshold value is appended in white.
			topBarString = topBarString + "<color=white>+" + NumberFormatter.format((long) SettingManager.scoreBonusThershold) + "</color>";
		}
		topBarText.text = topBarString;
		
		// While a fade or the purchase menu is active, input is ignored but the score keeps
		// updating.
		if (ScreenOverlay.instance.enabled)
		{
			return;
		}
		if (InAppPurchaseMenu.instance.enabled)
		{
			return;
		}
		
		// Escape toggles pause, except during the tutorial.
		if (Input.GetKeyDown(KeyCode.Escape) && currentPage != Page.Tutorial)
		{
			pauseGame = !pauseGame;
		}
		
		if (pauseGame)
		{
			return;
		}

		// On phones a new first touch pauses the game. Elsewhere a left click toggles pause, but
		// the paused return above means it can only pause at this point.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					pauseGame = true;
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(MouseButton.LEFT_BUTTON))
			{
				pauseGame = !pauseGame;
			}
		}
	}
}
