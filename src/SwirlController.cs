/*
 * A falling object pushed sideways and spun by constant forces chosen at each enable, which
 * briefly throws an unshielded player into its compact animation on contact. Fast hits play a
 * random hit sound and one particle, gated by the inherited _counter passing 0.75 and then
 * resetting it.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Objects/SwirlController")]

public class SwirlController : FallingController
{
    private Vector3 _lineralForce;
    private Vector3 _torqueForce;

	public override void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.CompareTag("Player"))
		{
			Collider collider = collision.collider;
			PlayerController player = collider.GetComponent<PlayerController>();
			// A zero force only triggers the compact animation for 0.15 s; a shielded player is
			// unaffected.
			player.push(Vector3.zero, ForceMode.Acceleration, 0.15F);
		}

		if (collision.relativeVelocity.magnitude > 3.8F)
		{
			if (_counter > 0.75F)
			{
				_counter = 0.0F;

				int value = (int)(Random.value * 3.0F) + 1;
				SoundPlayer.instance.play("fallingObjectHit_0" + value, false, "sound");
				
				foreach (ContactPoint contactPoint in collision.contacts)
				{
					Vector3 contactPointPosition = contactPoint.point;
					// z is fixed at 1.0 for the particle, and the break below limits it to the
					// first contact.
					contactPointPosition.z = 1.0F;
					
					ParticleManager.instance.play("CollisionParticle", contactPointPosition, Quaternion.identity);
					break;				}
			}
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();

		float force = -Random.Range(2.0F, 5.0F);

		if (Random.value < 0.5F) force = -force;

        // The linear force has the opposite sign to the torque: a magnitude of -3 gives (450, 0,
        // 0) and torque (0, 0, -1350).
        _lineralForce = new Vector3(-force, 0, 0) * 150.0F;
		_torqueForce = new Vector3(0, 0, force) * 450.0F;
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();

		_rigidbody.AddForce(_lineralForce, ForceMode.Force);
		_rigidbody.AddTorque(_torqueForce, ForceMode.Force);
	}
}
