/*
 * Pulses a light around its starting intensity with a cosine wave and scales the result by a fade
 * factor. fadeIn raises the factor per frame from 0, while fadeOut lowers it per second from 1.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Objects/LightController")]
public class LightController : MonoBehaviour
{
	public float duration = 1f;
	private float fadeIntensity = 1f;
	private float fadeDelta;
	private float defaultIntensity;
	private bool useDeltaTime = false;
    
    private static LightController instance = null;
    
    public void Awake()
    	{
    	    instance = this;
    	}
	
	public void fadeIn()
	{
		Console.trace("fadeIn()");
		// Adds 0.02 per frame regardless of frame time, so full brightness takes 50 frames.
		fadeDelta = 0.02f;
		fadeIntensity = 0f;
		useDeltaTime = false;
	}
	
	public void fadeOut()
	{
		Console.trace("fadeOut()");
		// Scaled by deltaTime, so fading from 1 to 0 takes 1.25 seconds.
		fadeDelta = -0.8f;
		fadeIntensity = 1f;
		useDeltaTime = true;
	}

	public static LightController getInstance()
    {
        if (instance == null){
            throw new UnityException("LightController instance is not initialized.");
        }
        return instance;
    }

	public void Start()
	{
		defaultIntensity = GetComponent<Light>().intensity;
		fadeIn();
	}

	public void Update()
	{
		updateFade();
		// One full cosine cycle every duration seconds of game time.
		float t = Time.time / duration * 2f * Mathf.PI;
		float intensity = Mathf.Cos(t);
		GetComponent<Light>().intensity = (defaultIntensity + intensity) * fadeIntensity;
	}
	
	private void updateFade()
	{
		if (useDeltaTime)
		{
			fadeIntensity += fadeDelta * Time.deltaTime;
		}
		else
		{
			fadeIntensity += fadeDelta;
		}
		fadeIntensity = Mathf.Clamp(fadeIntensity, 0f, 1f);
	}
}
