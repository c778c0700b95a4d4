using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh process would: the engine and the game's static state reset, the host's
/// scene builders registered, prefs in a file of the test's own.
/// </summary>
public static class Harness
{
	private static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt");

	static Harness()
	{
		Scenes.Register();
	}

	/// <summary>
	/// A first start: empty prefs.
	/// </summary>
	public static void start(int scene, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		launch(scene, platform, true);
	}

	/// <summary>
	/// A later start: what the earlier run saved (its scripts' OnDestroy flush included) stays in the prefs file.
	/// </summary>
	public static void restart(int scene, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		launch(scene, platform, false);
	}

	private static void launch(int scene, RuntimePlatform platform, bool fresh)
	{
		Engine.Reset();
		UnityEngine.Random.InitState(0);
		Application.platform = platform;
		Social.Active = new UnityEngine.SocialPlatforms.Local();
		AppStore.paid = false;
		typeof(Achievements).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SettingManager.VERSION = 0f;
		SettingManager.score = 0f;
		SettingManager.scoreBonus = 0f;
		SettingManager.scoreBonusThershold = 0f;
		SettingManager.scoreDemoLimiter = 0f;
		SettingManager.playerLastName = string.Empty;
		SettingManager.initialized = false;
		SettingManager.firstSession = true;
		SettingManager.fxEnabled = true;
		SettingManager.musicEnabled = true;
		SettingManager.soundEnabled = true;
		SettingManager.tutorialEnabled = true;
		PlayerPrefs.path = prefsFile;
		if (fresh) PlayerPrefs.DeleteAll();
		else PlayerPrefs.Load();
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// Starts the game scene with the tutorial already done and runs it into play.
	/// </summary>
	public static void startGame(int frames = 2, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		start(1, platform);
		SettingManager.tutorialEnabled = false;
		Engine.Frames(frames);
	}

	public static T find<T>() where T : Component
	{
		foreach (GameObject gameObject in Engine.sceneObjects)
		{
			T component = gameObject.GetComponent<T>();
			if (component != null) return component;
		}
		return null;
	}

	public static GameObject find(string path)
	{
		return Commands.Find(path);
	}

	public static string text(string path)
	{
		return find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	public static object get(object target, string field)
	{
		Type type = target.GetType();
		while (type != null)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (info != null) return info.GetValue(target);
			type = type.BaseType;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static string run(string command)
	{
		return Commands.Run(command);
	}
}
