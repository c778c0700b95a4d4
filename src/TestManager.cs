/*
 * Each physics step sets body2's velocity toward body1's renderer-bounds centre, and zeroes it
 * once the centres are within 0.2 units.
 */
using UnityEngine;

public class TestManager : MonoBehaviour 
{
	public Transform body1;
	public Transform body2;
	
	// Use this for initialization
	public void Start () 
	{

	}
	
	public void FixedUpdate () 
	{
		Vector3 pos1 = body1.GetComponent<Renderer> ().bounds.center;
		Vector3 pos2 = body2.GetComponent<Renderer> ().bounds.center;
		
		Vector3 direction = pos2 - pos1;

		if (direction.magnitude < 0.2f) {
			body2.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			return;
		}

		// Strength falls with the root of distance (4 units apart gives 4/2 = 2) and is scaled by
		// step time; negating direction aims body2 at body1.
		float forceMagnitude = 4f / Mathf.Sqrt(direction.magnitude);
		Console.trace ("direction.magnitude: " + direction.magnitude);
		direction.Normalize ();
		Vector3 force = -direction * forceMagnitude * Time.deltaTime;
		Console.trace ("force: " + force.magnitude);
		Debug.DrawLine(pos2, pos2 + force);
		body2.GetComponent<Rigidbody> ().velocity = force;
	}
}
