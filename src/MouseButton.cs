/// <summary>
/// Mouse button indices: left is 0, right is 1 and middle is 2.
/// </summary>
public class MouseButton
{
	
	public const int LEFT_BUTTON = 0;
	public const int MIDDLE_BUTTON = 2;
	public const int RIGHT_BUTTON = 1;
}
