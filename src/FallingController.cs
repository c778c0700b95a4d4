/*
 * Base for pooled falling objects. Each enable shows or hides the shadow by the effects setting
 * and gives a random sideways impulse, and each disable clears the rigidbody's motion so a reused
 * instance starts still. Hard collisions play a hit sound, throttled by _counter.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Objects/FallingController")]
public class FallingController : ObjectBase 
{
	protected float _counter = 0f;
	protected Rigidbody _rigidbody;
	protected Transform child;
	protected Transform shadow;
	
	private Vector3 acceleration;
	private float accelerationMagnitude;
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Needs a relative speed above 3.8 and over 0.75 seconds of unpaused time since the last
		// hit sound.
		if (collision.relativeVelocity.magnitude > 3.8f && _counter > 0.75f)
		{
			_counter = 0f;
			int index = (int)(Random.value * 3) + 1;
			SoundPlayer.instance.play("fallingObjectHit_0" + index);
		}
	}

	public virtual void OnEnable()
	{
		_rigidbody = GetComponent<Rigidbody>();
		
		shadow = transform.FindChild("shadow");
		shadow.gameObject.SetActive(SettingManager.fxEnabled);
		Vector3 localPosition = shadow.localPosition;
		localPosition += new Vector3(0, -0.05f, 0);
		
		// Sideways impulse of up to 4.4 × 25 = 110 either way.
		acceleration = new Vector3(Random.Range(-4.4f, 4.4f), 0f, 0f) * 25f;
		accelerationMagnitude = 3.2f; 
	
		_rigidbody.AddForce(acceleration, ForceMode.Impulse);
	}
	
	public void OnDisable()
	{
		_rigidbody.angularVelocity = Vector3.zero;
		_rigidbody.velocity = Vector3.zero;
	}
	
	public virtual void Update()
	{
		if (Time.timeScale == 0f) return;
		_counter += Time.deltaTime;
	}
	
	public virtual void FixedUpdate()
	{
		accelerationMagnitude = Mathf.Clamp(accelerationMagnitude - 0.5f, 0f, 3.2f);
		acceleration = Vector3.ClampMagnitude(acceleration, accelerationMagnitude);
	}
}
