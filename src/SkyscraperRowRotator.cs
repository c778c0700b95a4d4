/*
 * A row with a spinning propeller. OnEnable finds the propeller's rigidbody and flips the spin
 * direction with a 50% chance. FixedUpdate applies a constant torque of 128 around z, and Update
 * sets the volume of a looping sound from the spin speed. init starts that sound and keeps its
 * channel index, and destroy stops the sound on that channel and zeroes the spin.
 */
using UnityEngine;

using branoren;


[AddComponentMenu("Scripts/Tower/SkyscraperRowRotator")]
public class SkyscraperRowRotator:SkyscraperRow
{

    private Rigidbody propeller;
    private Vector3 torque = new Vector3(0, 0, 128);
    private int soundChannelIndex = -1;
    
	public void OnEnable()
	{
        
        Transform t = transform.Find("propeller");
        propeller = t.GetComponent<Rigidbody>();
        
        if(Random.value < 0.5f)
        {
            torque.z *= -1;
        }
	}
	
	public override void destroy()
	{
		base.destroy();
				
		propeller.angularVelocity = Vector3.zero;
        
		SoundPlayer.instance.stop("rotatorMove", soundChannelIndex);
	}
    
    public override void init(float[] probabilityScale, int rowIndex, bool allowBonus, bool allowObstacle)
	{
		base.init(probabilityScale, rowIndex, allowBonus, allowObstacle);
        soundChannelIndex = SoundPlayer.instance.play("rotatorMove", true, "sound");
	}
    
    public void Update()
    {
        // Full volume is reached at an angular speed of 3.5 radians per second, so a speed of 1.75
        // gives 0.5.
        float volume = Mathf.Abs(propeller.angularVelocity.z/3.5F);
        volume = Mathf.Clamp(volume, 0, 1);
        
        SoundPlayer.instance.setVolume("rotatorMove", volume, soundChannelIndex);
    }
	
	public void FixedUpdate()
	{
        propeller.AddTorque(torque);

	}

}
