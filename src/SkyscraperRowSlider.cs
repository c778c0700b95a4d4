/*
 * A row with a sliding box. The box is pushed right in the default state and left in the activated
 * state. It switches to activated after interval seconds and back after twice that, with interval
 * drawn between 2.4 and 4 on each enable. init starts a looping sound whose volume follows the box
 * speed, and destroy stops that sound and zeroes the box velocity.
 */
using UnityEngine;

using branoren;

[AddComponentMenu("Scripts/Tower/SkyscraperRowSlider")]
public class SkyscraperRowSlider:SkyscraperRow
{
	
	Rigidbody box;
	
    float interval;
    float counter;
    
    private int soundChannelIndex = -1;
	
	public void OnEnable()
	{
        
        Transform t = transform.Find("slideBoxWeight");
        box = t.GetComponent<Rigidbody>();
                
        interval = Random.Range(2.4f, 4);
	}
	
	public override void destroy()
	{
		base.destroy();
				
		box.velocity = Vector3.zero;
        
        SoundPlayer.instance.stop("sliderMove", soundChannelIndex);
	}
    
    public override void init(float[] probabilityScale, int rowIndex, bool allowBonus, bool allowObstacle)
	{
		base.init(probabilityScale, rowIndex, allowBonus, allowObstacle);
        
        soundChannelIndex = SoundPlayer.instance.play("sliderMove", true, "sound");
	}
	
	public void Update()
    {
        // Full volume is reached at a box speed of 5 units per second along x.
        float volume = Mathf.Abs(box.velocity.x/5);
        volume = Mathf.Clamp(volume, 0, 1);
        
        SoundPlayer.instance.setVolume("sliderMove", volume, soundChannelIndex);
    }
    
	public void FixedUpdate()
	{
		// With an interval of 3, the box gains +0.05 of x velocity every physics step until the
		// counter passes 3. It then gains -0.05 until the counter passes 6, when the counter
		// resets. The counter advances by the fixed time step.
		if(state=="default")
        {
            box.velocity += new Vector3(0.05f, 0, 0);
            if(counter> interval)
            {
                state="activated";
            }
        }
        if(state=="activated")
        {
            box.velocity += new Vector3(-0.05f, 0, 0);
            if(counter> interval*2)
            {
                state="default";
                counter = 0;
            }
        }
        
        counter+=Time.deltaTime;

	}

}
