/*
 * Holds an integer state for pooled objects, starting at STATE_DEFAULT; BonusController ignores
 * the player while its state is STATE_CULLED.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Raw/ObjectBase")]
public class ObjectBase : MonoBehaviourProxy
{
	public const int STATE_DEFAULT = 100;
	public const int STATE_CULLED = 101;
	public const int STATE_ACTIVATED = 102;
	
	private int _state = STATE_DEFAULT;
	
	public virtual int state
	{
		get { return _state; }
		set { _state = value; }
	}
}
