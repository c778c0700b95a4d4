/*
 * Falling object that keeps swimming: every second it picks a new upward direction and pushes
 * itself that way each physics step. Its angular velocity is steered back toward its first
 * rotation with a small z wobble. Colliding with the player or an obstacle knocks that body away
 * from the mermaid and shows one collision particle.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Objects/MermaidController")]
public class MermaidController : FallingController 
{
	private float deltaTime;
	private Quaternion defaultRotation;

	private float radius = 2f;
	private float pushPower = 720f;
	private Vector3 _velocity = new Vector3();
	
	private float delayTime = 1f;
	
	public override void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.CompareTag("Player") || collision.collider.CompareTag("Obstacle"))
		{
			Collider otherCollider = collision.collider;
			Vector3 pos = GetComponent<Rigidbody>().worldCenterOfMass;
			Vector3 otherPos = otherCollider.GetComponent<Rigidbody>().worldCenterOfMass;
			Vector3 direction = otherPos - pos;
			direction.z = 0f;
			direction.Normalize();
			
			// Resetting _counter here keeps the base OnCollisionEnter below from playing a second
			// hit sound for the same collision.
			_counter = 0f;
			int index = (int)(Random.value * 3) + 1;
			SoundPlayer.instance.play("fallingObjectHit_0" + index);

		    foreach (ContactPoint point in collision.contacts) {
		    	Vector3 collisionPosition = point.point;
		    	collisionPosition.z = 1f;
				ParticleManager.instance.play("CollisionParticle", collisionPosition, Quaternion.identity);
				// Only the first contact point gets a particle.
				break;
		    }
			
			if (collision.collider.CompareTag("Player"))
			{
				PlayerController playerController = otherCollider.GetComponent<PlayerController>();
				playerController.push(direction * pushPower, ForceMode.Acceleration, 0.25f);
			}
			else
			{
				otherCollider.GetComponent<Rigidbody>().AddForce(direction * pushPower * 0.5f, ForceMode.Acceleration);
			}
		}
		base.OnCollisionEnter(collision);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		
		// Pool reuse calls OnEnable again; this check keeps defaultRotation from the first enable
		// only.
		if (child == null)
		{
			child = transform.Find("child");
			defaultRotation = transform.rotation;
		}
		calculateForces();
	}
	
	private void calculateForces()
	{
		// The angle lies between 30 and 150 degrees, so y is always positive: 4·sin gives 2 to 4,
		// while x ranges about ±3.46.
		float angle = Random.Range(Mathf.PI / 6f, Mathf.PI / 6f * 5f);
		_velocity.x = radius * Mathf.Cos(angle) * 2f;
		_velocity.y = radius * Mathf.Sin(angle) * 2f;
	}

	public override void Update()
	{
		base.Update();
		
		deltaTime += Time.deltaTime;
		if (deltaTime >= delayTime)
		{
			calculateForces();
			deltaTime = 0f;
		}
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// The force is scaled by mass, so the resulting acceleration equals _velocity whatever the
		// mass.
		_rigidbody.AddForce(_velocity * _rigidbody.mass);
	
		rotationStabilize(0f);
	}

	private void rotationStabilize(float torqueAngle)
	{
		Quaternion from = transform.rotation;
		Quaternion to = from * Quaternion.Inverse(defaultRotation);
		float angle = 0f;
		Vector3 axis = Vector3.zero;
		to.ToAngleAxis(out angle, out axis);
		float zStabilize = Mathf.Sin(Time.timeSinceLevelLoad * 4f) * 2f;
		axis *= -(angle * 4f * Time.deltaTime);
		axis.z += zStabilize + torqueAngle;
		_rigidbody.angularVelocity = Vector3.Lerp(_rigidbody.angularVelocity, axis, 0.05f);
	}
}
