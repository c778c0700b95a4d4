/*
 * xUnit tests that each load a scene by index through Harness.start, then drive it with text
 * commands via Harness.run or frame steps via Engine.Frames, and check the replies and object
 * state found by path. They cover the menu and game host commands, the timed presentation pages,
 * and a bench scene.
 */
using System.IO;
using UnityEngine;
using branoren;
using Xunit;

public class ScenesTests
{
	[Fact]
	public void hostCommandsStartSteerPauseResumeEndAndQuit()
	{
		Harness.start(0);
		Harness.run("frames 60");
		Harness.run("call MainMenu.startGameButtonClick");
		// The reply "frames N: scene S" reports which scene is loaded after stepping N frames.
		Assert.Equal("frames 120: scene 1", Harness.run("frames 120"));
		for (int i = 0; i < 4; i++)
		{
			Harness.run("call PauseMenu.showTutorialNext");
		}
		Harness.run("axis Horizontal 1");
		Harness.run("frames 30");
		// A positive Horizontal axis held for 30 frames is expected to move the player toward
		// negative x.
		Assert.True(Harness.find("SkyscraperController/player").transform.position.x < -1f);
		Harness.run("key Escape");
		Harness.run("frames 1");
		Assert.Contains("Canvas/TitleImage/Text: Paused", Harness.run("show"));
		Harness.run("call PauseMenu.resumeGameButtonClick");
		Assert.Contains("timeScale: 1", Harness.run("show"));
		Harness.run("call PauseMenu.endGameButtonClick");
		Assert.Equal("frames 120: scene 0", Harness.run("frames 120"));
		// Negative values for the limiter are rejected, whether set through the manager or
		// directly in PlayerPrefs.
		Assert.StartsWith("error:", Harness.run("call SettingManager.scoreDemoLimiter -1"));
		Assert.StartsWith("error:", Harness.run("call PlayerPrefs.SetFloat score_demo_limiter -1"));
		Harness.run("call MainMenu.quitGameButtonClick");
		// After quit, the reply gains a ", quit" suffix while scene 0 stays loaded.
		Assert.Equal("frames 120: scene 0, quit", Harness.run("frames 120"));
		Harness.restart(0);
		// Queued stdin lines feed Program.Main, so the typed name must end up stored under
		// name_last in the prefs file.
		System.Console.SetIn(new StringReader("frames 2\ncall MainMenu.showHighScoresInput\ntype Dee\ncall MainMenu.inputHighScoresNameButtonClick\n"));
		Program.Main(new[] { "--prefs", PlayerPrefs.path });
		Assert.Equal("Dee", PlayerPrefs.GetString("name_last"));
	}

	[Fact]
	public void presentationShowsEachPageForFiveSecondsThenLoadsTheMenu()
	{
		Harness.start(2);
		string order = "";
		int[] frames = new int[4];
		while (Engine.loadedScene == 2 && Time.frameCount < 1300)
		{
			Engine.Frames(1);
			int page = 0;
			for (int i = 1; i <= 3 && Engine.loadedScene == 2; i++)
			{
				// Records the highest active page index, or 0 when none is active.
				page = Harness.find("Canvas/Page_" + i).activeSelf ? i : page;
			}
			// Only page changes are appended, so "01230" means none, then pages 1, 2 and 3 in
			// turn, then none.
			order += order.EndsWith(page.ToString()) ? "" : page.ToString();
			frames[page]++;
		}
		Assert.Equal("01230", order);
		// Allows a frame or two of slack around 300 frames per page.
		Assert.All(new[] { frames[1], frames[2], frames[3] }, n => Assert.InRange(n, 299, 302));
	}

	[Fact]
	public void benchPullsTheBodyPaintsTheCurveClicksTheTouchedProxyAndRunsItsTimer()
	{
		Harness.start(3);
		MonoBehaviourProxy button = Harness.find<MonoBehaviourProxy>();
		CustomEvent click = null;
		button.addEventListener(MouseEvent.CLICK, e => click = e);
		Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
		button.transform.position = new Vector3(10, 0, 0);
		// This first touch lands while the button is offset to x 10, so no click may fire even
		// after it moves back.
		Input.Touch(center);
		Engine.Frames(1);
		button.transform.position = Vector3.zero;
		Engine.Frames(1);
		Assert.Null(click);
		Input.Touch(center);
		Engine.Frames(238);
		Assert.Same(button, click.target);
		Transform body2 = Harness.find("body2").transform;
		Assert.InRange((body2.position - Harness.find("body1").transform.position).magnitude, 0.1f, 0.2f);
		Assert.True(body2.GetComponent<Rigidbody>().velocity == Vector3.zero);
		Texture2D texture = (Texture2D)Harness.find("paint").GetComponent<Renderer>().material.mainTexture;
		// Three pixels on the painted curve must be white, while (50, 50) off the curve stays
		// clear.
		Assert.Equal((Color.white, Color.white, Color.white), (texture.GetPixel(1, 51), texture.GetPixel(26, 26), texture.GetPixel(51, 1)));
		Assert.Equal(Color.clear, texture.GetPixel(50, 50));
		Assert.False(Harness.find("bubble").GetComponent<Renderer>().enabled);
	}
}
