/*
 * Spawns bonuses in two rolls: one against probability, then a weighted pick among prefabList by
 * the probabilityScale weights, which Start checks sum to 1.
 */
using UnityEngine;
using branoren;

public class BonusManager : ObjectManager
{
	public float[] probabilityScale;
	
	protected GameObject addItem()
	{
		float sum = 0f;
		float value = Random.value;
		for (int i = 0; i < probabilityScale.Length; ++i)
		{
			sum += probabilityScale[i];
			// Cumulative pick: with weights 0.5, 0.3, 0.2 and value 0.7, the sums run 0.5 then
			// 0.8, so prefab 1 is chosen.
			if (sum >= value)
			{
				return ObjectPool.getInstance(prefabList[i]);
			}
		}
		throw new UnityException("Cannot add item because of probability probabilityScale wrong data.");
	}
	
	public GameObject createObject(bool containsStar)
	{
		if (Random.value < probability)
		{
			return addItem();
		}
		return null;
	}
	
	public void Start()
	{
		if (probabilityScale.Length > 0)
		{
			float sum = 0f;
			for (int i = 0; i < probabilityScale.Length; ++i)
			{
				sum += probabilityScale[i];
			}
			if (!Mathf.Approximately(sum, 1f))
			{
				throw new UnityException("Probability scale sum is " + sum + " (must be equal for 1): " + Utils.arrayToString(probabilityScale));
			}
		}
	}
}
