/*
 * Base for the menu scripts. Start sets both page fields to Main, records the screen size and dpi
 * in Stats, and finds the title image. The title property reads and writes the Text on that
 * image's child named Text. Subclasses must call base.Start before using title, because
 * titleTransform is only set there.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

public class MenuBase : MonoBehaviourDispatcher
{
	public enum Page
	{
		About,
		Confirmation,
		HighScores,
		HighScoreInput,
		HighScoreResult,
		InAppPurchase,
		Main,
		Pause,
		Options,
		Tutorial
	}
	
	protected Page currentPage;
	protected Page previousPage;
	protected int menuWidth;
	protected int menuHeight;
	protected Transform titleTransform;
	
	protected string title
	{
		get
		{
			Transform t = titleTransform.FindChild("Text");
			Text ui = t.GetComponent<Text>();
			return ui.text;
		}
		
		set
		{
			Transform t = titleTransform.FindChild("Text");
			Text ui = t.GetComponent<Text>();
			ui.text = value;
		}
	}
	
	public virtual void Start()
	{
		currentPage = Page.Main;
		previousPage = Page.Main;
		Stats.setValue("Screen.height", Screen.height);
		Stats.setValue("Screen.width", Screen.width);
		Stats.setValue("Screen.dpi", Screen.dpi);
		menuWidth = Screen.width;
		menuHeight = Screen.height;
		titleTransform = transform.FindChild("TitleImage");
	}
}
