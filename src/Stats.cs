using System.Collections.Generic;

/// <summary>
/// Debug values by name; setValue keeps the last value of each name while DEBUG is on.
/// </summary>
public class Stats
{
	public static bool DEBUG = false;
	public static readonly Dictionary<string, object> values = new Dictionary<string, object>();
	
	public static void setValue(string name, object value)
	{
		if (DEBUG)
		{
			values[name] = value;
		}
	}
}
