/*
 * Spawns falling obstacles with a chance that grows with the score. It chooses the prefab by
 * probabilityScale weights and parents it under the obstacles child, whose contents toXMLString
 * lists.
 */
using UnityEngine;
using branoren;

public class FallingManager : ObjectManager
{
	public float[] probabilityScale;
	
	private SkyscraperController skyscraperController;
	private Transform obstaclesTransform;
	private float counter = 0f;
	
	public void Start()
	{
		obstaclesTransform = transform.Find("obstacles");
		// The loop relies on poolInstance taking each child out of obstacles, since it always
		// reads child 0.
		while (obstaclesTransform.childCount > 0)
		{
			Transform child = obstaclesTransform.GetChild(0);
			ObjectPool.poolInstance(child.gameObject);
		}
		skyscraperController = SkyscraperController.instance;
	}
	
	private GameObject addItem()
	{
		float sum = 0f;
		float value = Random.value;
		for (int i = 0; i < probabilityScale.Length; ++i)
		{
			sum += probabilityScale[i];
			if (sum >= value)
			{
				GameObject gameObject = ObjectPool.getInstance(prefabList[i]);
				// Parenting here is what lets toXMLString find the obstacle.
				gameObject.transform.parent = obstaclesTransform;
				return gameObject;
			}
		}
		throw new UnityException("Cannot add item because of probability probabilityScale wrong data.");
	}
	
	public override GameObject createObject()
	{
		float score = 1f + SettingManager.score;
		// Log curve: score 0 gives log10(16/25) < 0, so nothing spawns; score 234 gives
		// log10(10)·0.06 = 6%; score 2484 gives 12%.
		float chance = Mathf.Log10((score + 15f) / 25f) * 0.06f;
		if (Random.value < chance)
		{
			return addItem();
		}
		return null;
	}
	
	public string toXMLString()
	{
		string result = "<obstacleList>\n";
		for (int i = 0; i < obstaclesTransform.childCount; ++i)
		{
			Transform child = obstaclesTransform.GetChild(i);
			FallingController fallingController = child.GetComponent<FallingController>();
			string item = "<obstacle type=\"" + fallingController + "\" pos=\"" + child.localPosition + "\" rot=\"" + child.localRotation + "\" vel=\"" + child.GetComponent<Rigidbody>().velocity + "\"></obstacle>\n";
			result += item;
		}
		result += "</obstacleList>";
		return result;
	}
}
