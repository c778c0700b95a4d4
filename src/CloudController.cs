/*
 * Drifts a cloud rightward at a speed picked on each enable between 0.4 and 1 units per second;
 * past x = 16 it frees its line in CloudManager and returns to the pool.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Objects/CloudController")]
public class CloudController : MonoBehaviour 
{
	private float speed;

	public void OnEnable() 
	{
		speed = Random.Range(0.4f, 1f);
	}
	
	public void Update () 
	{
		if (Time.timeScale == 0f) return;

		Vector3 position = transform.localPosition;
		position.x += speed * Time.deltaTime;
		if (position.x > 16f)
		{
			CloudManager.instance.removeAtLine(position.y);
			ObjectPool.poolInstance(gameObject);
		}
		else
		{
			transform.localPosition = position;
		}
	}
}
