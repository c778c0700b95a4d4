using UnityEngine;
using branoren;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour
{
	/// <summary>
	/// Not read by any code in this class.
	/// </summary>
	public const int PARTICLE_COUNT = 8;
	
	private List<ParticleSystem> particleList = new List<ParticleSystem>();
	
	private static ParticleManager _instance = null;
	public static ParticleManager instance
	{
		get
		{
			if (_instance != null) return _instance;
			throw new UnityException("ParticleManager instance is not initialized.");
		}
	}
	
	public void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Takes the named instance from ObjectPool, puts it at the position and rotation and plays its
	/// ParticleSystem; ParticleSystemAutoDestroy returns it to the pool.
	/// </summary>
	public void play(string name, Vector3 position, Quaternion rotation)
	{
		GameObject particle = ObjectPool.getInstance(name);
		particle.transform.position = position;
		particle.transform.rotation = rotation;
		particle.GetComponent<ParticleSystem>().Play();
	}
}
