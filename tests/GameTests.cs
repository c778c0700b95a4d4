/*
 * Plays the game scene through Harness and whole Engine frames and checks its rules end to end.
 * These cover tower rows and their recycling, score, steering and camera, bonuses, falling things,
 * hazards, death, pause, the tutorial, the XML level snapshot and the object collector. Most tests
 * call startGame, which seeds Random so the course repeats, and then use placeAtPlayer to put a
 * pooled object's box on the climber so that a physics step reports the overlap within a frame or
 * two. Frame counts are read at 60 frames a second: the score check divides by 60, and a 2-second
 * shield ends after about 120 frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using branoren;
using Xunit;

public class GameTests
{
	private static PlayerController player
	{
		get { return Harness.find<PlayerController>(); }
	}

	// a fixed course: no random hole, bonus or falling thing meets the climber unasked
	private static void startGame(int frames, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		// Seeding before the scene starts makes every Random draw repeat from run to run.
		UnityEngine.Random.InitState(3);
		Harness.startGame(frames, platform);
	}

	private static Transform collector
	{
		get { return Harness.find("SkyscraperController/objectCollector").transform; }
	}

	private static List<Transform> children(string path)
	{
		return Harness.find(path).transform.Cast<Transform>().ToList();
	}

	// puts a pooled object's box on the climber's box, dx to the side
	private static GameObject placeAtPlayer(string prefab, float dx = 0f)
	{
		GameObject go = ObjectPool.getInstance(prefab);
		// offset is how far the object's box center sits from its pivot, and subtracting it lines
		// the box centers up. Example: with the box 0.5 above the pivot, a climber box center at
		// (0, 6, 0) and dx -0.6, the position becomes (-0.6, 5.5, 0).
		Vector3 offset = go.GetComponent<Collider>().bounds.center - go.transform.position;
		go.transform.position = player.GetComponent<Collider>().bounds.center - offset + new Vector3(dx, 0f, 0f);
		return go;
	}

	private static BonusController bonus(string name)
	{
		return ObjectPool.getInstance(name).GetComponent<BonusController>();
	}

	private static bool hitSoundPlaying()
	{
		// The hit sound is one of three clips, so any of them counts.
		return Enumerable.Range(1, 3).Any(i => SoundPlayer.instance.isPlaying("fallingObjectHit_0" + i));
	}

	[Fact]
	public void towerBuildsFourteenRowsRecyclesThemAndGrowsFeaturesWithTheScore()
	{
		startGame(1);
		List<Transform> rows = children("SkyscraperController/items").Where(t => t.GetComponent<SkyscraperRow>()).ToList();
		Assert.Equal(14, rows.Count);
		// Every starting row has all five of its elements at 0.
		Assert.All(rows, r => Assert.Equal("0,0,0,0,0", r.GetComponent<SkyscraperRow>().ToString()));

		Engine.Frames(240);
		List<Transform> items = children("SkyscraperController/items");
		rows = items.Where(t => t.GetComponent<SkyscraperRow>()).ToList();
		Assert.Equal(14, rows.Count);
		// Rows are recycled from below, so none stays more than 6.1 under the collector.
		Assert.True(rows.Min(r => r.localPosition.y) >= collector.localPosition.y - 6.1f);
		Assert.True(rows.Max(r => r.GetComponent<SkyscraperRow>().index) > 13);
		foreach (Transform row in rows)
		{
			bool border = items.Any(t => t.name == "RowBorder" && t.localPosition.y == row.localPosition.y);
			// A RowBorder sits at the height of every row whose index is a multiple of 8, and at
			// no other row.
			Assert.Equal(row.GetComponent<SkyscraperRow>().index % 8 == 0, border);
		}

		// At score 3800, a hundred extra rows must bring every feature listed below, either as a
		// row name or as the name of a row's child.
		SettingManager.score = 3800f;
		SkyscraperController tower = Harness.find<SkyscraperController>();
		for (int i = 0; i < 100; i++)
		{
			tower.addItem(true);
		}
		items = children("SkyscraperController/items");
		List<string> names = items.Select(t => t.name).Concat(items.SelectMany(t => t.Cast<Transform>()).Select(t => t.name)).ToList();
		foreach (string name in new string[] { "Balcony", "Glass", "Hole", "RowSlider", "RowRotatorLeft", "RowRotatorRight" })
		{
			Assert.Contains(name, names);
		}
	}

	[Fact]
	public void scoreGrowsWithTimeSpeedAndScoreFactorPlusBonusAndShowsInTheTopBar()
	{
		startGame(60);
		// Score per frame is speed times scoreFactor divided by 60 frames a second.
		float perFrame = player.speed * Harness.find<SkyscraperController>().scoreFactor / 60f;
		float score = SettingManager.score;
		Engine.Frames(60);
		Assert.Equal(score + 60 * perFrame, SettingManager.score, 2);

		// With bonus and threshold both 1, the bonus is paid at 0.25 a frame. The first frame adds
		// 0.25 and shows +1 in the top bar; after 5 frames the full 1 has been added and the +1 is
		// gone.
		SettingManager.scoreBonus = SettingManager.scoreBonusThershold = 1f;
		score = SettingManager.score;
		Engine.Frames(1);
		Assert.Equal(score + perFrame + 0.25f, SettingManager.score, 3);
		Assert.Equal("Score: " + (long)SettingManager.score + "<color=white>+1</color>", Harness.text("Canvas/TopBarImage/Text"));
		Engine.Frames(4);
		Assert.Equal(score + 5 * perFrame + 1f, SettingManager.score, 3);
		Assert.Equal("Score: " + (long)SettingManager.score, Harness.text("Canvas/TopBarImage/Text"));
	}

	[Fact]
	public void steeringKeepsTheClimberWithinTheTowerWhileItClimbsAndTheCameraFollowsAndTilts()
	{
		foreach (RuntimePlatform platform in new RuntimePlatform[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.IPhonePlayer })
		{
			startGame(2, platform);
			Input.SetAxis("Horizontal", 1f);
			Input.acceleration = new Vector3(-0.3f, 0f, 0f);
			Engine.Frames(90);
			// On Windows the Horizontal axis at 1 drives x to between -4.5 and -3.5. On iPhone the
			// tilt of -0.3 drives x to between 3.5 and 4.5. side flips the sign so one range fits
			// both.
			float side = platform == RuntimePlatform.WindowsPlayer ? -1f : 1f;
			Assert.InRange(player.transform.position.x * side, 3.5f, 4.5f);
			Engine.Frames(30);
			Assert.InRange(player.transform.position.x * side, 3.5f, 4.5f);
			Assert.InRange(player.transform.position.y - collector.position.y, 5f, 8f);
			Transform rig = Harness.find("cameraRig").transform;
			Assert.InRange(rig.position.y - collector.position.y, 10f, 12f);
			// The yaw is first mapped into -180..180. On Windows a yaw of 6 gives 6, and times
			// side -1 that is -6, inside the range. On iPhone the yaw must instead be near 354,
			// which maps to -6.
			Assert.InRange(((rig.rotation.eulerAngles.y + 180f) % 360f - 180f) * side, -8f, -5f);
		}
	}

	[Fact]
	public void bonusesChangeTheClimberCountDownBlinkAndAreRemoved()
	{
		startGame(2);
		Achievements.instance.authenticate();
		PlayerController climber = player;

		GameObject star = placeAtPlayer("StarCherry");
		Engine.Frames(2);
		Assert.False(star.activeSelf);
		// Picking up the cherry star raised the bonus threshold to 10.
		Assert.Equal(10f, SettingManager.scoreBonusThershold);

		BonusController shield = bonus("Shield");
		shield.duration = 2f;
		Assert.True(climber.addBonus(shield));
		Assert.Equal(10f, climber.rigidbody.mass);
		Engine.Frames(60);
		// Adding the shield again 60 frames in restarts its 2 seconds, so it ends about 120 frames
		// later, not 60.
		Assert.True(climber.addBonus(shield));
		int frames = 0, hidden = 0;
		for (; frames < 150 && climber.activeBonus == BonusController.Type.Shield; frames++)
		{
			Engine.Frames(1);
			hidden += climber.shield.objectEnabled ? 0 : 1;
		}
		Assert.InRange(frames, 118, 122);
		// The shield blinks as it runs out, so some frames show it hidden, but not every frame
		// does.
		Assert.InRange(hidden, 1, 96);
		Assert.Equal(5f, climber.rigidbody.mass);
		Assert.True(Harness.find("PlayerButton").activeInHierarchy);

		BonusController drink = bonus("MagicDrink");
		drink.duration = 2.1f;
		Assert.True(climber.addBonus(drink));
		Assert.Equal(3f, climber.rigidbody.mass);
		Assert.Equal(PlayerController.X_CONTROLLABILITY + 2f, (float)Harness.get(climber, "xControllability"));
		Engine.Frames(121);
		Assert.Equal(2.4f, climber.level, 2);
		Assert.Equal(PlayerController.SPEED + 1.5f, climber.speed, 2);
		Engine.Frames(8);
		Assert.Equal(BonusController.Type.None, climber.activeBonus);
		Assert.False(climber.bubble.objectEnabled);

		BonusController rocket = bonus("Rocket");
		rocket.duration = 1.2f;
		Assert.True(climber.addBonus(rocket));
		Assert.True(climber.rocket.objectEnabled);
		Engine.Frames(75);
		Assert.Equal(BonusController.Type.None, climber.activeBonus);
		Assert.True(Harness.find("PlayerRocket").activeInHierarchy);

		IAchievement[] achievements = null;
		Social.LoadAchievements(a => achievements = a);
		// Only the cherry and rocket achievements have been reported, in that order.
		Assert.Equal(new string[] { Achievements.cherryHunter.id, Achievements.rocketRider.id }, achievements.Select(a => a.id));
	}

	[Fact]
	public void fallingThingsPushTheClimberHalfWithAShieldAndGlassPanelsOpenAndClose()
	{
		float[] push = new float[2];
		for (int shielded = 0; shielded < 2; shielded++)
		{
			startGame(2);
			if (shielded == 1)
			{
				player.addBonus(bonus("Shield"));
			}
			// The Mermaid starts at rest, 0.6 to the left of the climber.
			placeAtPlayer("Mermaid", -0.6f).GetComponent<Rigidbody>().velocity = Vector3.zero;
			for (int i = 0; i < 3 && !hitSoundPlaying(); i++)
			{
				Engine.Frames(1);
			}
			Assert.True(hitSoundPlaying());
			push[shielded] = player.rigidbody.velocity.x;
		}
		Assert.InRange(push[0], 12f, 15f);
		// With a shield the push is half the push without one, to whole units.
		Assert.Equal(push[0] / 2f, push[1], 0);

		Animator animator = player.transform.Find("avatar").GetComponent<Animator>();
		placeAtPlayer("Swirl", 0.6f);
		player.removeBonus(player.activeBonus);
		Engine.Frames(2);
		Assert.Equal(PlayerController.ANIM_STATE_COMPACT, animator.GetInteger("state"));

		GameObject glass = ObjectPool.getInstance("Glass");
		// The glass is placed 12 to the right of the climber. Its panel must open past 0.65 and
		// then close below 0.35, each within 150 frames.
		glass.transform.position = player.transform.position + Vector3.right * 12f;
		Transform panel = glass.transform.Find("child");
		for (int i = 0; i < 150 && panel.localPosition.z < 0.65f; i++)
		{
			Engine.Frames(1);
		}
		Assert.True(panel.localPosition.z >= 0.65f);
		Assert.True(SoundPlayer.instance.isPlaying("drawerOpen"));
		for (int i = 0; i < 150 && panel.localPosition.z >= 0.35f; i++)
		{
			Engine.Frames(1);
		}
		Assert.True(panel.localPosition.z < 0.35f);
	}

	[Fact]
	public void deathStopsTheClimberFadesTheMusicAndReturnsToTheMainMenu()
	{
		startGame(40);
		Assert.Equal(0.45f, SoundPlayer.instance.getVolume("mainTheme"));
		player.die(true);
		player.die(false);
		Assert.False(ScreenOverlay.instance.enabled);
		Engine.Frames(1);
		Assert.Equal(PlayerController.State.Dead, player.state);
		Assert.True(SoundPlayer.instance.isPlaying("playerBottom"));
		float y = player.transform.position.y;
		// Within 60 frames of death the climber falls more than 1 and the theme fades from 0.45 to
		// 0. Then 65 more frames bring back scene 0 with its MainMenu.
		Engine.Frames(60);
		Assert.True(player.transform.position.y < y - 1f);
		Assert.Equal(0f, SoundPlayer.instance.getVolume("mainTheme"));
		Engine.Frames(65);
		Assert.Equal(0, Engine.loadedScene);
		Assert.NotNull(Harness.find<MainMenu>());
	}

	[Fact]
	public void escapeClickTouchAndBackgroundPauseAndTheButtonsResumeOrEndTheGame()
	{
		startGame(40, RuntimePlatform.Android);
		Input.Touch(new Vector2(100f, 100f));
		Engine.Frames(1);
		assertPaused(true);
		PauseMenu menu = Harness.find<PauseMenu>();
		menu.resumeGameButtonClick();
		assertPaused(false);

		startGame(40);
		menu = Harness.find<PauseMenu>();
		Input.PressKey(KeyCode.Escape);
		Engine.Frames(1);
		assertPaused(true);
		Input.PressKey(KeyCode.Escape);
		Engine.Frames(1);
		assertPaused(false);
		Input.PressMouseButton(0);
		Engine.Frames(1);
		assertPaused(true);
		menu.resumeGameButtonClick();
		// Sending OnApplicationPause true to every script pauses the game just as a touch, Escape
		// or a click does.
		Engine.SendMessageToAll("OnApplicationPause", true);
		assertPaused(true);

		menu.endGameButtonClick();
		// Ending the game loads scene 0 and resets the score to 0.
		Engine.Frames(35);
		Assert.Equal(0, Engine.loadedScene);
		Assert.Equal(0f, SettingManager.score);
	}

	private static void assertPaused(bool paused)
	{
		Assert.Equal(paused ? 0f : 1f, Time.timeScale);
		Assert.Equal(paused, Harness.find("Canvas/PauseMenuPanel").activeSelf);
		Assert.Equal(paused, AudioListener.pause);
	}

	[Fact]
	public void firstSessionWalksTheTutorialPagesThenPlaysAndNeverShowsItAgain()
	{
		Harness.start(1);
		Engine.Frames(40);
		// While the tutorial holds the game at timeScale 0, an Escape press does not start the
		// theme.
		Input.PressKey(KeyCode.Escape);
		Engine.Frames(1);
		Assert.False(SoundPlayer.instance.isPlaying("mainTheme"));
		PauseMenu menu = Harness.find<PauseMenu>();
		for (int page = 1; page <= 4; page++)
		{
			Assert.Equal(0f, Time.timeScale);
			// Only the current page of the four is active, and the fourth showTutorialNext closes
			// the panel and starts play.
			Assert.Equal(new bool[] { page == 1, page == 2, page == 3, page == 4 }, children("Canvas/TutorialPanel").Select(t => t.gameObject.activeSelf));
			menu.showTutorialNext();
		}
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Harness.find("Canvas/TutorialPanel").activeSelf);
		Assert.True(SoundPlayer.instance.isPlaying("mainTheme"));

		Harness.restart(1);
		Engine.Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Harness.find("Canvas/TutorialPanel").activeSelf);
	}

	[Fact]
	public void levelSnapshotListsTheRowsAndTheFallingObstaclesAsXml()
	{
		startGame(2);
		SettingManager.score = 2000f;
		// Waits up to 600 frames at score 2000 for the first falling obstacle.
		for (int i = 0; i < 600 && children("SkyscraperController/obstacles").Count == 0; i++)
		{
			Engine.Frames(1);
		}
		XmlDocument level = new XmlDocument();
		level.LoadXml(Harness.find<SkyscraperController>().toXMLString());
		XmlNodeList items = level.SelectNodes("/levelData/itemList/item");
		Assert.Equal(14, items.Count);
		// elements holds five single digits separated by commas, for example 0,1,0,2,0.
		Assert.Matches(@"^\d(,\d){4}$", items[0].Attributes["elements"].Value);
		XmlNodeList obstacles = level.SelectNodes("/levelData/obstacleList/obstacle");
		Assert.Equal(children("SkyscraperController/obstacles").Count, obstacles.Count);
		Assert.Contains("Controller", obstacles[0].Attributes["type"].Value);
	}

	[Fact]
	public void hazardsKillUnlessTheDrinkOrRocketIsActive()
	{
		foreach (string hazard in new string[] { "Hole", "Portal", "Spring" })
		{
			foreach (string safe in new string[] { "MagicDrink", "Rocket" })
			{
				startGame(2);
				player.addBonus(bonus(safe));
				placeAtPlayer(hazard);
				Engine.Frames(3);
				Assert.Equal(PlayerController.STATE_DEFAULT, player.state);
				// Once the bonus is removed, the same hazard kills within 3 frames.
				player.removeBonus(player.activeBonus);
				placeAtPlayer(hazard);
				Engine.Frames(3);
				Assert.Equal(PlayerController.State.Dead, player.state);
			}
		}
	}

	[Fact]
	public void drinkAndRocketRefuseEveryPickupAndReplaceAShield()
	{
		foreach (string active in new string[] { "MagicDrink", "Rocket" })
		{
			startGame(2);
			Assert.True(player.addBonus(bonus("Shield")));
			Assert.True(player.addBonus(bonus(active)));
			// The drink or rocket replaces the shield, and the shield's object is hidden.
			Assert.False(player.shield.objectEnabled);
			Assert.True(Harness.find("PlayerButton").activeSelf);
			float counted = SettingManager.scoreBonusThershold;
			GameObject star = placeAtPlayer("StarBanana");
			// While the drink or rocket is active, a second shield and the banana star are both
			// refused: the star stays active and the threshold does not move.
			Assert.False(player.addBonus(bonus("Shield")));
			Engine.Frames(2);
			Assert.True(star.activeSelf);
			Assert.Equal(active, player.activeBonus.ToString());
			Assert.Equal(counted, SettingManager.scoreBonusThershold);
		}
	}

	[Fact]
	public void bonusWeightsThatDoNotSumToOneAreRejected()
	{
		Harness.start(1);
		SettingManager.tutorialEnabled = false;
		// Two weights that sum to 0.75 make the first frame throw.
		Harness.find<BonusManager>().probabilityScale = new float[] { 0.5f, 0.25f };
		Assert.Throws<UnityException>(() => Engine.Frames(1));
	}

	[Fact]
	public void collectorPoolsObstaclesAndBordersThatLeaveItAndRejectsAnyOtherBody()
	{
		startGame(2);
		GameObject stray = new GameObject("stray");
		stray.AddComponent<Rigidbody>().useGravity = false;
		stray.AddComponent<BoxCollider>();
		GameObject[] leaving = { ObjectPool.getInstance("Candy"), ObjectPool.getInstance("RowBorder"), stray };
		foreach (GameObject go in leaving)
		{
			// Each object spends three frames 10 above the collector's position and is then moved
			// 50 to its left.
			go.transform.position = collector.position + Vector3.up * 10f;
		}
		Engine.Frames(3);
		foreach (GameObject go in leaving)
		{
			go.transform.position = collector.position + Vector3.left * 50f;
			if (go == stray)
			{
				Assert.Throws<UnityException>(() => Engine.Frames(2));
			}
			else
			{
				Engine.Frames(2);
				Assert.False(go.activeSelf);
				// A pooled object goes back to the pool inactive, with objectPool as its parent.
				Assert.Equal("objectPool", go.transform.parent.name);
			}
		}
	}
}
