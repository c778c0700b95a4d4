/// <summary>
/// Frame rate display switch.
/// </summary>
public class FPSDisplay
{
	public static bool DEBUG = false;
}
