namespace branoren
{
	/// <summary>
	/// Receives the tweened value, boxed as the type the tween started from.
	/// </summary>
	public delegate void TweenCallback(object value);
}
