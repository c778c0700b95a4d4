/*
 * Spawns with one roll against probability, then picks from prefabList uniformly; returns null
 * when the roll fails.
 */
using UnityEngine;
using branoren;

public class ObjectManager : MonoBehaviour
{
	public float probability;
	public string[] prefabList;
	
	public virtual GameObject createObject()
	{
		if (Random.value < probability)
		{
			int index = Random.Range(0, prefabList.Length);
			return ObjectPool.getInstance(prefabList[index]);
		}
		return null;
	}
}
