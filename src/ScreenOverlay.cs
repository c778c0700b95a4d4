using UnityEngine;
using UnityEngine.UI;
using branoren;

/// <summary>
/// Full-screen fade over the Image on the same object. The component is enabled only while a fade
/// runs; at its end it dispatches "complete" and disables itself. Unscaled time keeps it running
/// while the game is paused.
/// </summary>
[AddComponentMenu("Scripts/Controls/ScreenOverlay")]
public class ScreenOverlay : MonoBehaviourDispatcher
{
	private static ScreenOverlay _instance = null;
	public static ScreenOverlay instance
	{
		get
		{
			if (_instance != null) return _instance;
			throw new UnityException("ScreenOverlay instance is not initialized.");
		}
	}
	
	private Image image;
	private float alphaFrom;
	private float alphaTo;
	private float duration;
	private float counter;
	
	public void Awake()
	{
		_instance = this;
		image = GetComponent<Image>();
		enabled = false;
	}
	
	public void fadeIn(float seconds = 0.5f)
	{
		fade(1f, seconds);
	}
	
	public void fadeOut(float seconds = 0.5f)
	{
		fade(0f, seconds);
	}
	
	private void fade(float alpha, float seconds)
	{
		alphaFrom = image.color.a;
		alphaTo = alpha;
		duration = seconds;
		counter = 0f;
		enabled = true;
	}
	
	public void Update()
	{
		counter += Time.unscaledDeltaTime;
		float t = Mathf.Clamp01(counter / duration);
		Color color = image.color;
		color.a = Mathf.Lerp(alphaFrom, alphaTo, t);
		image.color = color;
		if (t >= 1f)
		{
			enabled = false;
			dispatchEvent(new CustomEvent(CustomEvent.COMPLETE));
		}
	}
}
