// Scene builders for the host: the objects, components and designer values that the scripts look up, art left blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using branoren;

public static class Scenes
{
	/// <summary>
	/// The index given with --scene picks one of these builders; 0 is used when no index is given.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, MainMenu);
		Engine.RegisterScene(1, Game);
		Engine.RegisterScene(2, Presentation);
		Engine.RegisterScene(3, Bench);
	}

	// scene 0

	public static void MainMenu()
	{
		// Root objects like this Canvas are where the command paths start, as in
		// Canvas/MainMenuPanel/StartButton.
		GameObject canvas = Make("Canvas", null);
		canvas.AddComponent<global::MainMenu>();

		// Label puts the text in a child named Text, so a button's caption is found at paths like
		// Canvas/MainMenuPanel/StartButton/Text.
		Label(Make("TitleImage", canvas), "Text", "Title");

		GameObject main = Make("MainMenuPanel", canvas);
		Label(Make("StartButton", main), "Text", "Play");
		Label(Make("OptionsButton", main), "Text", "Options");
		Label(Make("AboutButton", main), "Text", "About");
		Label(Make("LeaderboardsButton", main), "Text", "High Scores");
		Label(Make("QuitButton", main), "Text", "Quit");
		Label(Make("RateUsButton", main), "Text", "Rate Us");
		Label(Make("AppStoreButton", main), "Text", "App Store");
		Label(Make("GooglePlayButton", main), "Text", "Google Play");
		Label(Make("FacebookButton", main), "Text", "Facebook");
		Label(Make("AchievementsButton", main), "Text", "Achievements");

		Make("HighScoresPanel", canvas);

		GameObject input = Make("HighScoresInputPanel", canvas);
		Make("InputField", input).AddComponent<InputField>();
		Label(Make("OkButton", input), "Text", "OK");

		GameObject result = Make("HighScoresResultPanel", canvas);
		Label(Make("Panel_1", result), "Text", "");

		GameObject top = Make("HighScoresTop", canvas);
		Label(Make("Panel_1", top), "Text", "");

		GameObject options = Make("OptionsPanel", canvas);
		Label(Make("RestoreButton", options), "Text", "Restore");
		Label(Make("FXButton", options), "Text", "FX");
		Label(Make("SoundButton", options), "Text", "Sounds");
		Label(Make("MusicButton", options), "Text", "Music");
		Label(Make("ResetButton", options), "Text", "Reset Scores");

		GameObject about = Make("AboutPanel", canvas);
		Label(Make("Panel", about), "Text", "");

		GameObject confirmation = Make("ConfirmationPanel", canvas);
		Label(Make("YesButton", confirmation), "Text", "Yes");
		Label(Make("NoButton", confirmation), "Text", "No");

		GameObject console = Make("Console", canvas);
		Label(Make("ScrollRect", console), "Text", "");

		// The fade overlay is added last; ScreenOverlay.instance throws until an overlay's Awake
		// has run, and Presentation and Bench build none.
		Overlay();
	}

	// scene 1

	public static void Game()
	{
		GameObject pool = Make("ObjectPool", null);
		// The pool comes first in the scene, with one entry for each prefab name the managers
		// below ask for.
		pool.AddComponent<ObjectPool>().entries = PoolEntries();

		GameObject tower = Make("SkyscraperController", null);
		SkyscraperController skyscraper = tower.AddComponent<SkyscraperController>();
		skyscraper.scoreFactor = 10f;
		// Every name in both lists has a pool entry in PoolEntries.
		skyscraper.prefabBorderList = new string[] { "BorderLeft_1", "BorderLeft_2", "BorderRight_1", "BorderRight_2" };
		skyscraper.prefabElementList = new string[] { "Element_1", "Balcony", "Glass", "Hole" };

		BonusManager bonusManager = tower.AddComponent<BonusManager>();
		bonusManager.probability = 0.2f;
		bonusManager.prefabList = new string[] { "StarCherry", "StarBanana", "StarStrawberry", "Shield", "MagicDrink", "Rocket" };
		// One weight per bonus name, in the same order, summing to 1 (0.25 + 0.125 + 0.125 + 0.25
		// + 0.125 + 0.125).
		bonusManager.probabilityScale = new float[] { 0.25f, 0.125f, 0.125f, 0.25f, 0.125f, 0.125f };

		DecalManager decalManager = tower.AddComponent<DecalManager>();
		// An empty list means this manager gets no prefab names.
		decalManager.prefabList = new string[0];

		FallingManager fallingManager = tower.AddComponent<FallingManager>();
		fallingManager.prefabList = new string[] { "Candy", "Mermaid", "Swirl" };
		// The weights follow the names in order and sum to 1 (0.5 + 0.25 + 0.25).
		fallingManager.probabilityScale = new float[] { 0.5f, 0.25f, 0.25f };

		GameObject player = Make("player", tower, 0, 8, 0);
		player.tag = "Player";
		// SetLayer leaves the default layer in place when no layer named Player exists.
		SetLayer(player, "Player");
		Rigidbody body = player.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 5f;
		// The player's box spans z 0.1 to 0.7, in front of the wall cells, whose boxes span z -1
		// to 0.
		Box(player, new Vector3(0, 0, 0.4f), new Vector3(1f, 1f, 0.6f), false);
		player.AddComponent<PlayerController>();
		GameObject avatar = Make("avatar", player);
		avatar.AddComponent<Animator>();
		Sprite(Make("planePlayerShield", avatar)).AddComponent<MonoBehaviourProxy>();
		Sprite(Make("planePlayerBubble", avatar)).AddComponent<MonoBehaviourProxy>();
		Sprite(Make("planePlayerRocket", avatar)).AddComponent<MonoBehaviourProxy>();
		Sprite(Make("shadow", avatar));
		Make("particleRocket", avatar).AddComponent<ParticleSystem>();

		// Rows are recycled 6 below the collector and the newest sits about 26 above it; the box reaches past both (and the
		// first border at -12), so what leaves it has fallen, or been thrown, out of play.
		GameObject collector = Make("objectCollector", tower);
		collector.AddComponent<ObjectCollector>();
		// A box centred 10 up with a height of 48 spans y -14 to 34 around the collector, x -30 to
		// 30 and z -10 to 10.
		Box(collector, new Vector3(0, 10, 0), new Vector3(60, 48, 20), true);

		// Columns sit at x 0..8 in a row: the items shift them to centre the tower on the player.
		Make("items", tower, -4, 0, 0);
		Make("obstacles", tower);

		Make("TimerSingleton", null).AddComponent<TimerSingleton>();

		SoundPlayer sound = Make("SoundPlayer", null).AddComponent<SoundPlayer>();
		// Each clip is registered with the sound player under its own id; the theme gets the
		// longest length.
		sound.addAsset("mainTheme", AudioClip.Create("mainTheme", 90f));
		foreach (string id in new string[] { "playerBubble", "playerRocket", "sliderMove", "rotatorMove" })
		{
			sound.addAsset(id, AudioClip.Create(id, 2f));
		}
		foreach (string id in new string[] { "playerBottom", "bonusHit", "drawerOpen", "fallingObjectHit_01", "fallingObjectHit_02", "fallingObjectHit_03", "fallingObjectHit_04" })
		{
			sound.addAsset(id, AudioClip.Create(id, 0.5f));
		}

		Make("ParticleManager", null).AddComponent<ParticleManager>();

		// The camera sits 18 in front of the rig at world (0, 11, 18) and is turned 180 degrees
		// about y, so it looks along -z back at the tower face.
		GameObject rig = Make("cameraRig", null, 0, 11, 0);
		GameObject camera = Make("camera", rig, 0, 0, 18);
		camera.transform.localRotation = Quaternion.Euler(0, 180, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>();

		// At z -30 relative to the rig, the clouds are behind the tower as the camera sees it.
		GameObject clouds = Make("CloudManager", rig, 0, 0, -30);
		CloudManager cloudManager = clouds.AddComponent<CloudManager>();
		cloudManager.prefabList = new string[] { "Cloud_1", "Cloud_2" };

		GameObject light = Make("light", null, 0, 10, 10);
		light.AddComponent<Light>().intensity = 1f;
		light.AddComponent<LightController>();

		GameObject canvas = Make("Canvas", null);
		canvas.AddComponent<StoreKitDecorator>();
		canvas.AddComponent<InAppPurchaseMenu>();
		canvas.AddComponent<PauseMenu>();

		// The panels and pages built below start inactive, so they stay hidden until a script
		// shows them.
		Label(Make("TitleImage", canvas), "Text", "").SetActive(false);
		Label(Make("TopBarImage", canvas), "Text", "");

		GameObject pause = Make("PauseMenuPanel", canvas);
		Label(Make("ResumeButton", pause), "Text", "Resume");
		Label(Make("EndGameButton", pause), "Text", "End Game");
		Label(Make("TutorialButton", pause), "Text", "Tutorial");
		pause.SetActive(false);

		GameObject tutorial = Make("TutorialPanel", canvas);
		string[] pages = { "Tilt to steer the climber.", "Catch fruit for points.", "Shield, drink and rocket help you climb.", "Avoid holes and falling things." };
		for (int i = 0; i < pages.Length; i++)
		{
			// The pages are named Panel_1 to Panel_4, each with its own text.
			Label(Make("Panel_" + (i + 1), tutorial), "Text", pages[i]).SetActive(false);
		}
		tutorial.SetActive(false);

		Label(Make("Copyright", canvas), "Text", "(c) The authors");

		GameObject purchase = Make("InAppPurchasePanel", canvas);
		GameObject purchasePanel = Make("Panel", purchase);
		Label(purchasePanel, "Text", "Upgrade to the full game to climb on.");
		GameObject images = Make("ImagesPanel", purchasePanel);
		for (int i = 1; i <= 3; i++)
		{
			Make("Image_" + i, images).AddComponent<Image>();
		}
		Label(Make("UpgradeButton", purchase), "Text", "Upgrade");
		Label(Make("RestoreButton", purchase), "Text", "Restore");
		Label(Make("BackButton", purchase), "Text", "Back");
		purchase.SetActive(false);

		GameObject confirmation = Make("ConfirmationPanel", canvas);
		Label(Make("Panel_1", confirmation), "Text", "");
		Label(Make("ContinueButton", confirmation), "Text", "Continue");
		confirmation.SetActive(false);

		Overlay();
	}

	// every prefab the scripts take from the pool by name

	private static ObjectPoolEntry[] PoolEntries()
	{
		List<ObjectPoolEntry> entries = new List<ObjectPoolEntry>();

		entries.Add(Entry(Row<SkyscraperRowCompound>("RowDefault"), 16));

		GameObject slider = Row<SkyscraperRowSlider>("RowSlider");
		// x 4 is the middle of a row whose columns sit at x 0 to 8.
		Mover(Make("slideBoxWeight", slider, 4, 1.25f, 0.5f));
		entries.Add(Entry(slider, 2));

		foreach (string name in new string[] { "RowRotatorLeft", "RowRotatorRight" })
		{
			GameObject rotator = Row<SkyscraperRowRotator>(name);
			Mover(Make("propeller", rotator, 4, 1.25f, 0.5f));
			entries.Add(Entry(rotator, 2));
		}

		GameObject caution = Make("RowCaution", null);
		// A box 12 wide centred at x 4 spans x -2 to 10, past the outer cells, which span -1 to 1
		// and 7 to 9.
		Box(caution, new Vector3(4, 1.25f, 0.5f), new Vector3(12, 2.5f, 2), true);
		caution.AddComponent<SkyscraperCautionRow>();
		Mesh(Make("cautionLine", caution, 4, 1.25f, 0.1f));
		entries.Add(Entry(caution, 1));

		// Every 8th row gets a band across the tower; its kinematic body lets the collector see it leave.
		GameObject border = Mesh(Make("RowBorder", null));
		border.tag = "SkyscraperBorder";
		Rigidbody borderBody = border.AddComponent<Rigidbody>();
		borderBody.useGravity = false;
		borderBody.isKinematic = true;
		// The band is 10 wide and centred at x 4, so it spans x -1 to 9, the full width of the
		// row's cells; in depth it spans z -0.5 to -0.1.
		Box(border, new Vector3(4, 0, -0.3f), new Vector3(10, 0.4f, 0.4f), true);
		entries.Add(Entry(border, 3));

		// A wall cell is 2 wide and 2.5 high, its face at z 0; the player and the falling things move in front of it.
		entries.Add(Entry(Element<SkyscraperElement>("Element_1", new Vector3(0, 1.25f, -0.5f), new Vector3(2, 2.5f, 1), false), 40));
		entries.Add(Entry(Element<SkyscraperElement>("Element_2", new Vector3(0, 1.25f, -0.5f), new Vector3(2, 2.5f, 1), false), 10));
		entries.Add(Entry(Element<SkyscraperElement>("Element_4", new Vector3(0, 1.25f, -0.5f), new Vector3(2, 2.5f, 1), false), 20));
		// The balcony is a low slab at y 0 to 0.6 and z 0 to 1, jutting in front of the face.
		entries.Add(Entry(Element<BalconyElement>("Balcony", new Vector3(0, 0.3f, 0.5f), new Vector3(2, 0.6f, 1), false), 6));

		// The glass is a trigger 1.6 by 2 in front of the face; its mesh sits under child/top.
		GameObject glass = Element<GlassController>("Glass", new Vector3(0, 1.25f, 0.5f), new Vector3(1.6f, 2, 1), true);
		Mesh(Make("top", Make("child", glass)));
		entries.Add(Entry(glass, 6));

		// The hole and portal triggers span y 0.65 to 1.85 and z 0 to 0.8; the spring's trigger
		// sits lower, at y 0 to 0.8.
		entries.Add(Entry(Element<HoleController>("Hole", new Vector3(0, 1.25f, 0.4f), new Vector3(1.2f, 1.2f, 0.8f), true), 3));
		entries.Add(Entry(Element<PortalController>("Portal", new Vector3(0, 1.25f, 0.4f), new Vector3(1.2f, 1.2f, 0.8f), true), 1));
		entries.Add(Entry(Element<SpringController>("Spring", new Vector3(0, 0.4f, 0.4f), new Vector3(1.2f, 0.8f, 0.8f), true), 1));

		foreach (string name in new string[] { "BorderLeft_1", "BorderLeft_2", "BorderRight_1", "BorderRight_2" })
		{
			entries.Add(Entry(Mesh(Make(name, null)), 8));
		}

		// After the type, the arguments are duration, score, achievement id, controllability, mass
		// and speed; the fruit stars score 10, 20 and 40, with no duration.
		entries.Add(Entry(Bonus("StarCherry", BonusController.Type.Star, 0f, 10f, Achievements.cherryHunter.id, 0f, 0f, 0f), 2));
		entries.Add(Entry(Bonus("StarBanana", BonusController.Type.Star, 0f, 20f, Achievements.bananaHunter.id, 0f, 0f, 0f), 2));
		entries.Add(Entry(Bonus("StarStrawberry", BonusController.Type.Star, 0f, 40f, Achievements.strawberryHunter.id, 0f, 0f, 0f), 2));
		// The shield lasts 8 and adds 5 to mass; the drink adds 2 to controllability, takes 2 from
		// mass and adds 1.5 to speed; the rocket adds 3 to controllability and 4 to speed.
		entries.Add(Entry(Bonus("Shield", BonusController.Type.Shield, 8f, 5f, string.Empty, 0f, 5f, 0f), 2));
		entries.Add(Entry(Bonus("MagicDrink", BonusController.Type.MagicDrink, 8f, 5f, string.Empty, 2f, -2f, 1.5f), 2));
		entries.Add(Entry(Bonus("Rocket", BonusController.Type.Rocket, 8f, 10f, Achievements.rocketRider.id, 3f, 0f, 4f), 2));

		entries.Add(Entry(Falling<CandyController>("Candy"), 3));
		entries.Add(Entry(Falling<MermaidController>("Mermaid"), 3));
		entries.Add(Entry(Falling<SwirlController>("Swirl"), 3));

		entries.Add(Entry(Prop("PlayerButton"), 1));
		entries.Add(Entry(Prop("PlayerRocket"), 1));

		foreach (string name in new string[] { "Cloud_1", "Cloud_2" })
		{
			GameObject cloud = Mesh(Make(name, null));
			cloud.AddComponent<CloudController>();
			entries.Add(Entry(cloud, 6));
		}

		GameObject particle = Make("CollisionParticle", null);
		particle.AddComponent<ParticleSystem>();
		particle.AddComponent<ParticleSystemAutoDestroy>();
		entries.Add(Entry(particle, 4));

		return entries.ToArray();
	}

	private static ObjectPoolEntry Entry(GameObject root, int count)
	{
		ObjectPoolEntry entry = new ObjectPoolEntry();
		// Engine.MakeAsset turns the built root into the prefab the pool copies from.
		entry.prefab = Engine.MakeAsset(root);
		entry.count = count;
		return entry;
	}

	private static GameObject Row<T>(string name) where T : SkyscraperRow
	{
		GameObject row = Make(name, null);
		row.AddComponent<T>();
		return row;
	}

	// the slider's weight and the rotator's propeller: bodies without gravity and without a collider, so they never leave the collector
	private static void Mover(GameObject go)
	{
		Mesh(go);
		// Only a Rigidbody with gravity off is added here; there is no collider.
		go.AddComponent<Rigidbody>().useGravity = false;
	}

	private static GameObject Element<T>(string name, Vector3 center, Vector3 size, bool trigger) where T : SkyscraperElement
	{
		GameObject element = Mesh(Make(name, null));
		Box(element, center, size, trigger);
		element.AddComponent<T>();
		return element;
	}

	private static GameObject Bonus(string name, BonusController.Type type, float duration, float score, string achievement, float controllability, float mass, float speed)
	{
		GameObject bonus = Make(name, null);
		// Each bonus is a unit trigger cube at its centre, with child and shadow sprites below it.
		Box(bonus, Vector3.zero, Vector3.one, true);
		BonusController controller = bonus.AddComponent<BonusController>();
		controller.type = type;
		controller.duration = duration;
		controller.score = score;
		controller.achievement = achievement;
		controller.controllabilityAdjust = controllability;
		controller.massAdjust = mass;
		controller.speedAdjust = speed;
		Sprite(Make("child", bonus));
		Sprite(Make("shadow", bonus));
		return bonus;
	}

	private static GameObject Falling<T>(string name) where T : FallingController
	{
		GameObject falling = Make(name, null);
		falling.tag = "Obstacle";
		// Falling things are tagged Obstacle and have gravity, a mass of 25 and a solid 0.8 by 0.8
		// by 0.6 box.
		Rigidbody body = falling.AddComponent<Rigidbody>();
		body.useGravity = true;
		body.mass = 25f;
		Box(falling, Vector3.zero, new Vector3(0.8f, 0.8f, 0.6f), false);
		Sprite(Make("shadow", falling));
		Sprite(Make("child", falling));
		falling.AddComponent<T>();
		return falling;
	}

	// what a shield or rocket drops when it runs out
	private static GameObject Prop(string name)
	{
		GameObject prop = Sprite(Make(name, null));
		prop.tag = "Obstacle";
		Rigidbody body = prop.AddComponent<Rigidbody>();
		body.useGravity = true;
		// Same shape of setup as a falling thing, but lighter (mass 2) with a smaller 0.6 by 0.6
		// by 0.3 box.
		body.mass = 2f;
		Box(prop, Vector3.zero, new Vector3(0.6f, 0.6f, 0.3f), false);
		return prop;
	}

	// scene 2

	public static void Presentation()
	{
		GameObject canvas = Make("Canvas", null);
		string[] texts = { "A climbing game.", "Climb the candy tower.", "Catch the bonuses, dodge what falls." };
		Transform[] pages = new Transform[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			GameObject page = Label(Make("Page_" + (i + 1), canvas), "Text", texts[i]);
			page.SetActive(false);
			pages[i] = page.transform;
		}
		// The manager gets the page transforms in order, Page_1 first, all of them hidden.
		Make("PresentationManager", null).AddComponent<PresentationManager>().screenPages = pages;
	}

	// scene 3

	public static void Bench()
	{
		Make("TimerSingleton", null).AddComponent<TimerSingleton>();

		// With no rotation the camera faces +z, toward the test objects placed at z 5.
		GameObject camera = Make("camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		// body2 starts 0.6 from body1: the pull is slow, so it stops within 0.2 after a few seconds
		GameObject body1 = Mesh(Make("body1", null, -2, 0, 5));
		GameObject body2 = Mesh(Make("body2", null, -1.4f, 0, 5));
		// Only body2 gets a Rigidbody, so body1 stays fixed while body2 is pulled toward it.
		body2.AddComponent<Rigidbody>().useGravity = false;
		TestManager testManager = Make("TestManager", null).AddComponent<TestManager>();
		testManager.body1 = body1.transform;
		testManager.body2 = body2.transform;

		GameObject bubble = Mesh(Make("bubble", null, -2, -3, 5));
		GameObject rocket = Mesh(Make("rocket", null, 2, -3, 5));
		TestWorld testWorld = Make("TestWorld", null).AddComponent<TestWorld>();
		testWorld.bubbleTransform = bubble.transform;
		testWorld.rocketTransform = rocket.transform;

		TexPaint paint = Mesh(Make("paint", null, 0, 3, 5)).AddComponent<TexPaint>();
		// A 64 by 64 texture painted with a 4 by 4 brush.
		paint.width = 64;
		paint.height = 64;
		paint.brushWidth = 4;
		paint.brushHeight = 4;

		Make("TouchInputController", null).AddComponent<TouchInputController>();
		GameObject button = Mesh(Make("button", null, 0, 0, 0));
		// A solid 2 by 2 by 1 box at the origin.
		Box(button, Vector3.zero, new Vector3(2, 2, 1), false);
		button.AddComponent<MonoBehaviourProxy>();
	}

	// shared parts

	private static void Overlay()
	{
		GameObject overlay = Make("ScreenOverlay", null);
		overlay.AddComponent<Image>();
		// The Image goes on before ScreenOverlay, which fetches it with GetComponent in Awake.
		overlay.AddComponent<ScreenOverlay>();
	}

	private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		// The position is set after parenting, so x, y and z are local; the camera at (0, 0, 18)
		// under the rig at (0, 11, 0) ends up at (0, 11, 18).
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// gives go a child holding a Text; returns go
	private static GameObject Label(GameObject go, string name, string text)
	{
		Make(name, go).AddComponent<Text>().text = text;
		return go;
	}

	private static GameObject Mesh(GameObject go)
	{
		go.AddComponent<MeshRenderer>();
		return go;
	}

	private static GameObject Sprite(GameObject go)
	{
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	private static void SetLayer(GameObject go, string name)
	{
		int layer = LayerMask.NameToLayer(name);
		// NameToLayer returns -1 for an unknown name, and the object's layer is then left as it
		// was.
		if (layer >= 0)
		{
			go.layer = layer;
		}
	}
}
