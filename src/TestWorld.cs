/*
 * On start, a timer flips the bubble renderer's visibility every 250 ms for seven ticks, then
 * traces once on completion; Timer.start needs a TimerSingleton already awake in the scene.
 */
using UnityEngine;
using System;

using branoren;

public class TestWorld : MonoBehaviour
{
	public Transform bubbleTransform;
	public Transform rocketTransform;

	private Timer bonusDisappearTimer;

	private void eventBonusDisappearTimer(CustomEvent customEvent){
		Console.trace ("eventBonusDisappearTimer: " + bubbleTransform.GetComponent<Renderer>().enabled);

		bubbleTransform.GetComponent<Renderer>().enabled = !bubbleTransform.GetComponent<Renderer>().enabled;
	}
	
	private void eventBonusDisappearTimerComplete(CustomEvent customEvent){
		Console.trace ("rocketSprite.gotoAndStop(1)");
	}

	// Use this for initialization
	public void Awake ()
	{
		Console.DEBUG = true;
	}

	public void Start(){
		// Seven toggles leave a renderer that began visible hidden at the end.
		bonusDisappearTimer = new Timer(250, 7);
		bonusDisappearTimer.addEventListener ("timer", eventBonusDisappearTimer);
		bonusDisappearTimer.addEventListener ("timerComplete", eventBonusDisappearTimerComplete);
		bonusDisappearTimer.start ();

	}

	public void FixedUpdate ()
	{

	}
}
