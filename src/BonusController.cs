/*
 * Pickup that a player collects on contact: the hit is offered to PlayerController.addBonus, and
 * only an accepted bonus plays its sound and goes back to ObjectPool. While active it swings its
 * child back and forth above a lowered shadow, whose visibility Start sets from the effects
 * setting.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Objects/BonusController")]
public class BonusController : ObjectBase 
{
	public enum Type
	{
		Shield = 0,
		MagicDrink = 1,
		Rocket = 2,
		Star = 3,
		None = 4
	}
	
	public float duration = 0f;
	public float controllabilityAdjust = 0f;
	public float massAdjust = 0f;
	public float speedAdjust = 0f;
	public float score = 0f;
	public string achievement = string.Empty;
	
	public Type type = Type.None;
	private Transform child;
	private Transform shadow;

	private Quaternion defaultRotation;

	public void OnTriggerEnter(Collider collider) 
	{
		if (collider.CompareTag("Player"))
		{
			PlayerController playerController = collider.GetComponent<PlayerController>();
			
			// A culled bonus is ignored even when the player touches it.
			if ( state == STATE_CULLED ) return;
			
			bool hit = playerController.addBonus( this );
			if (hit)
			{
				SoundPlayer.instance.play("bonusHit");
				SoundPlayer.instance.setVolume("bonusHit", 0.5f, 0);
				ObjectPool.poolInstance( gameObject );
			}
		}
	}
	
    public void Start()
    {
    	child = transform.FindChild("child");
    	shadow = transform.FindChild("shadow");
    	
    	// Start runs once per object, so the 0.05 drop is applied once even when the pool reuses
    	// this instance.
    	Vector3 localPosition = shadow.localPosition;
    	localPosition += new Vector3(0, -0.05f, 0);
    	shadow.localPosition = localPosition;
    	
    	shadow.gameObject.SetActive(SettingManager.fxEnabled);
    	
    	defaultRotation = child.localRotation;
    }
    
    public void Update()
    {
    	if (Time.timeScale == 0f) return;
    	
    	// Swings up to 25 degrees either way around z, and sin(t·5) repeats about every 1.26
    	// seconds.
    	float angle = Mathf.Sin(Time.timeSinceLevelLoad * 5f) * 25f;
		child.localRotation = defaultRotation * Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
