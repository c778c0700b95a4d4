using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component adds no behaviour.
/// </summary>
public class UseBody : MonoBehaviour 
{
	// Use this for initialization
	public void Start () 
	{
	
	}
	
	public void FixedUpdate () 
	{
	
	}
}
