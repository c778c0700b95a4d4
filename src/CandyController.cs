/*
 * Falling object that, after the base sideways impulse, also gets a random spin impulse about z of
 * up to 1600 either way.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Objects/CandyController")]
public class CandyController : FallingController
{
	public override void OnEnable()
	{
		base.OnEnable();
		
		Vector3 torque = new Vector3(0f, 0f, Random.Range(-1600f, 1600f));
		_rigidbody.AddTorque(torque, ForceMode.Impulse);
	}
}
