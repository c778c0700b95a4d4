/*
 * Slides a panel's child out along local z and back on a repeating timer, and swaps the top
 * material's texture offset to match. Update advances a counter that flips state between default
 * (closed) and activated (open), eases the child toward the matching position, and makes the
 * collider a trigger only while the child sits near the closed end. Anything staying in that
 * trigger keeps restarting the counter, which delays the next state change.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Tower/GlassController")]

public class GlassController : SkyscraperElement
{
	private const float INTERVAL_MIN = 1.2F;
	private const float INTERVAL_MAX = 2.0F;

	private readonly Vector3 originalPosition = new Vector3(0, 0, 0);
	private readonly Vector3 translatePosition = new Vector3(0, 0, 1.0F);
	
	private Transform child;
	
	private Material topMaterial;
	private GameObject top;

	private Collider _collider;
	
	private Vector2 offsetDefault;
	private Vector2 offsetMiddle;
	private Vector2 offsetActivated;

	private float interval;
	private float counter;

	public void Start()
	{
		child = transform.Find("child");
		top = child.transform.Find("top").gameObject;
		
		topMaterial = top.GetComponent<Renderer>().material;

		_collider = GetComponent<Collider>();

		offsetDefault = topMaterial.mainTextureOffset;
		// The middle shift is exactly half the activated shift, so the three frames are evenly
		// spaced: a default of (0, 0.5) gives (0, 0.26575) and (0, 0.0315).
		offsetMiddle = offsetDefault + new Vector2(0.0f, -0.23425f);
		offsetActivated = offsetDefault + new Vector2(0.0f, -0.4685f);
	}
	
	public override int state
	{
		set
		{
			// Only the setter is overridden and the getter comes from the base class, so each
			// switch to a non-default state plays the sound once.
			base.state = value;
			
			// reset
			if (state == STATE_DEFAULT)
			{
			}
			else
			{
				SoundPlayer.instance.play("drawerOpen", false, "sound");
			}
		}
	}
	
	public void OnEnable()
	{
		interval = Random.Range(INTERVAL_MIN, INTERVAL_MAX);
		
		// OnEnable runs before Start on the first enable, when child is still null, so this reset
		// only covers later re-enables.
		if (child != null)
		{
			child.localPosition = new Vector3(0, 0, 0);
			state = STATE_DEFAULT; _collider.isTrigger = false;
		}
	}
	
	private const float JUMP_SPEED = 5.0F;
	
	public void Update()
	{
		if (Time.timeScale == 0.0f)
			return;
		
		// STATE_DEFAULT means closed and STATE_ACTIVATED means opened. The panel opens after
		// interval seconds and closes at twice interval, when the counter resets.
		if (state == STATE_DEFAULT)
		{
			child.localPosition = Vector3.Lerp(child.localPosition, originalPosition, JUMP_SPEED * Time.deltaTime);
			
			if (counter > interval)
				state = STATE_ACTIVATED;
		}
		
		if (state == STATE_ACTIVATED)
		{
			child.localPosition = Vector3.Lerp(child.localPosition, translatePosition, JUMP_SPEED * Time.deltaTime);
			
			if (counter > interval * 2)
			{
				state = STATE_DEFAULT;
				counter = 0.0F;
			}
		}
		
		// The z position picks the frame: z = 0.5 falls in the 0.35 to 0.65 band and shows the
		// middle offset.
		if (child.localPosition.z < 0.35F)
			topMaterial.mainTextureOffset = offsetDefault;
		else
			if (child.localPosition.z < 0.65F)
			topMaterial.mainTextureOffset = offsetMiddle;
		else
			topMaterial.mainTextureOffset = offsetActivated;
		
		if (child.localPosition.z < 0.35F)
		{
			if (_collider.isTrigger == false)
				_collider.isTrigger = true;
		}
		else
		{
			if (_collider.isTrigger == true)
				_collider.isTrigger = false;
		}
		
		counter += Time.deltaTime;
	}
	
	public void OnTriggerStay(Collider collider)
	{
		counter = 0.0F;
	}
}
