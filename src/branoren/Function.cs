namespace branoren
{
	/// <summary>
	/// Event listener: receives the dispatched event.
	/// </summary>
	public delegate void Function(CustomEvent customEvent);
}
