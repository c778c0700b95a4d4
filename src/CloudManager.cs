/*
 * Keeps background clouds on 11 horizontal lines, at most one cloud per line, tracked in clouds.
 * Start pools any clouds placed in the scene and scatters six new ones; Update then adds one at x
 * = -16 every 4 to 8 seconds while a line is free, and CloudController frees a line through
 * removeAtLine when its cloud leaves.
 */
using UnityEngine;
using System.Collections.Generic;
using branoren;

public class CloudManager : ObjectManager
{
	private bool[] clouds = new bool[11];
	private float counter = 0f;
	private float spawnInterval = 1f;
	
	private static CloudManager _instance = null;
	public static CloudManager instance
	{
		get
		{
			if (_instance != null) return _instance;
			// Throws until Awake has run.
			throw new UnityException("CloudManager instance is not initialized.");
		}
	}
	
	public void Awake()
	{
		_instance = this;
	}
	public void Start()
	{
		// Walks backwards, because pooling moves each child out from under the manager.
		for (int i = transform.childCount - 1; i >= 0; --i)
		{
			Transform child = transform.GetChild(i);
			ObjectPool.poolInstance(child.gameObject);
		}
		for (int i = 0; i < 6; ++i)
		{
			addObject(getRandomPosition(Random.Range(-12f, 12f)));
		}
	}
	
	public void Update()
	{
		if (Time.timeScale == 0) return;
		// The first spawn waits only 1 second; each later wait is redrawn between 4 and 8 seconds.
		if (counter > spawnInterval)
		{
			spawnInterval = Random.Range(4f, 8f);
			counter = 0f;
			if (hasFreePlace())
			{
				addObject(getRandomPosition(-16));
			}
		}
		counter += Time.deltaTime;
	}
	
	public void addObject(Vector3 position)
	{
		int index = Random.Range(0, prefabList.Length);
		GameObject gameObject = ObjectPool.getInstance(prefabList[index]);
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = position;
		gameObject.transform.localRotation = Quaternion.identity;
	}

	public void removeAtLine(float y)
	{
		int line = (int)((y + 11f) / 2f);
		clouds[line] = false;
	}
	
	private bool hasFreePlace()
	{
		for (int i = 0; i < clouds.Length; ++i)
		{
			if (clouds[i] == false)
			{
				return true;
			}
		}
		return false;
	}
	
	private Vector3 getRandomPosition(float xPosition)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < clouds.Length; ++i)
		{
			if (clouds[i] == false)
			{
				list.Add(i);
			}
		}
		
		// Callers guard this: Update checks hasFreePlace first, and Start's six clouds fit within
		// the 11 lines.
		if (list.Count == 0)
		{
			throw new UnityException("Cannot add new cloud: no place.");
		}
		
		int index = Random.Range(0, list.Count);
		int line = list[index];
		clouds[line] = true;

		Vector3 position = new Vector3(xPosition, line * 2 - 11, 0);
		
		return position;
	}
}
