/*
 * When a collider leaves its trigger, borders and obstacles go back to ObjectPool, the player is
 * left alone, and any other tag throws.
 */
using UnityEngine;
using branoren;

public class ObjectCollector : MonoBehaviour
{
	public void Start()
	{
	}
	
	public void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag("SkyscraperBorder"))
		{
			ObjectPool.poolInstance(collider.gameObject);
		}
		else if (collider.CompareTag("Obstacle"))
		{
			ObjectPool.poolInstance(collider.gameObject);
		}
		else if (!collider.CompareTag("Player"))
		{
			throw new UnityException("Cannon pool game object " + collider.name + ".");
		}
	}
}
