/*
 * Tests the score limit of the demo on iPhone: at a score of 1250 a caution row appears. When the
 * climber meets that row, the upgrade menu opens and the game is paused. The menu's back,
 * continue, upgrade and restore buttons either close the menu and resume play, or, when
 * AppStore.paid is set, lift the limit for good. A lifted limit shows as a negative
 * SettingManager.scoreDemoLimiter, and the tests check that it survives a restart of the scene.
 * Each test rebuilds the game through Harness and advances it by whole frames with Engine.Frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DemoLimitTests
{
	// An iPhone first start with a shield on: the score at the limit brings the caution row with the next recycled row,
	// and the climber is moved onto its trigger.
	private static SkyscraperCautionRow enterCautionRow()
	{
		Harness.startGame(2, RuntimePlatform.IPhonePlayer);
		Assert.Equal(1250f, SettingManager.scoreDemoLimiter);
		SettingManager.score = 1250f;
		GameObject row = null;
		// Polls one frame at a time, for at most 60 frames, until the tower has placed a
		// RowCaution under its items.
		for (int i = 0; i < 60 && row == null; i++)
		{
			Engine.Frames(1);
			row = Harness.find("SkyscraperController/items/RowCaution");
		}
		PlayerController player = Harness.find<PlayerController>();
		// The shield is given first so that assertMenuOpen can see it still active while the menu
		// is open and gone once the menu closes.
		player.addBonus(branoren.ObjectPool.getInstance("Shield").GetComponent<BonusController>());
		// Subtracting the climber box's center offset puts the centers of the two boxes on the
		// same point, so they overlap at the next physics step.
		player.transform.position = row.GetComponent<Collider>().bounds.center - player.GetComponent<BoxCollider>().center;
		Engine.Frames(2);
		return row.GetComponent<SkyscraperCautionRow>();
	}

	private static void assertMenuOpen(bool open)
	{
		Assert.Equal(open, Harness.find("Canvas/InAppPurchasePanel").activeSelf);
		Assert.Equal(open, InAppPurchaseMenu.instance.enabled);
		// An open menu freezes play with timeScale 0, and closing it returns timeScale to 1.
		Assert.Equal(open ? 0f : 1f, Time.timeScale);
		Assert.False(Harness.find("Canvas/PauseMenuPanel").activeSelf);
		Assert.Equal(open, Harness.find<PlayerController>().activeBonus == BonusController.Type.Shield);
		if (!open)
		{
			Assert.False(Harness.find("Canvas/ConfirmationPanel").activeSelf);
		}
	}

	[Fact]
	public void cautionRowOpensTheUpgradeMenuWhereBackUpgradeAndRestoreResumePlayUnpaid()
	{
		enterCautionRow();
		assertMenuOpen(true);
		Image slide = Harness.find("Canvas/InAppPurchasePanel/Panel/ImagesPanel/Image_1").GetComponent<Image>();
		Engine.Frames(30);
		Assert.Equal(1f, slide.color.a);
		InAppPurchaseMenu.instance.backButtonClick();
		assertMenuOpen(false);

		foreach (Action ask in new Action[] { () => InAppPurchaseMenu.instance.upgradeButtonClick(), () => InAppPurchaseMenu.instance.restoreButtonClick() })
		{
			enterCautionRow();
			ask();
			Assert.True(Harness.find("Canvas/ConfirmationPanel/ContinueButton").activeInHierarchy);
			Assert.NotEmpty(Harness.text("Canvas/ConfirmationPanel/Panel_1/Text"));
			assertMenuOpen(true);
			InAppPurchaseMenu.instance.continueButtonClick();
			assertMenuOpen(false);
			// A limit still above zero shows that neither button made a purchase.
			Assert.True(SettingManager.scoreDemoLimiter > 0f);
		}

		// This fresh game is started without the iPhone platform, and there even a huge score
		// brings no caution row.
		Harness.startGame(2);
		SettingManager.score = 1e6f;
		Engine.Frames(60);
		Assert.Null(Harness.find("SkyscraperController/items/RowCaution"));
	}

	[Fact]
	public void aPaidUpgradeLiftsTheLimitHidesTheCautionLineAndStaysLiftedAfterARestart()
	{
		SkyscraperCautionRow row = enterCautionRow();
		AppStore.paid = true;
		InAppPurchaseMenu.instance.upgradeButtonClick();
		Assert.False(InAppPurchaseMenu.instance.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(row.transform.Find("cautionLine").gameObject.activeSelf);

		Harness.restart(1, RuntimePlatform.IPhonePlayer);
		Engine.Frames(2);
		SettingManager.score = 1e6f;
		Engine.Frames(60);
		// The limit stays lifted across the restart, and a negative limiter is how a lifted limit
		// shows.
		Assert.True(SettingManager.scoreDemoLimiter < 0f);
		Assert.Null(Harness.find("SkyscraperController/items/RowCaution"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void mainMenuRestoreLiftsTheLimitOnlyWhenPaid()
	{
		// Restore from the main menu leaves the limit at 1250 until AppStore.paid is set, and
		// after that it is gone once the scene restarts.
		Harness.start(0, RuntimePlatform.IPhonePlayer);
		Engine.Frames(2);
		Harness.find<MainMenu>().restoreButtonClick();
		Assert.Equal(1250f, SettingManager.scoreDemoLimiter);
		AppStore.paid = true;
		Harness.find<MainMenu>().restoreButtonClick();
		Harness.restart(0, RuntimePlatform.IPhonePlayer);
		Engine.Frames(2);
		Assert.True(SettingManager.scoreDemoLimiter < 0f);
	}
}
