/*
 * Returns its object to the pool once a second of unpaused time has passed since it was enabled.
 */
using UnityEngine;
using branoren;

public class ParticleSystemAutoDestroy : MonoBehaviour 
{
	private float counter = 0f;
	
	public void OnEnable()
	{
		counter = 0f;
	}
	
	public void Update () 
	{
		if (Time.timeScale == 0f) return;
		counter += Time.deltaTime;
		
		if (counter > 1f)
		{
			ObjectPool.poolInstance(gameObject);
		}
	}
}
