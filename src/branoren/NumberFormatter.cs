/*
 * Formats floats with two decimals, and longs or floats as whole numbers with the current
 * culture's group separator. For example, 1234.4f becomes "1,234".
 */
namespace branoren
{
	public class NumberFormatter
	{
		public NumberFormatter ()
		{
		}
		
		public static string format(float value)
		{
			return value.ToString("0.00");
		}
		
		public static string format(long value)
		{
			return value.ToString("##,0");
		}
		
		public static string formatToInt(float value)
		{
			return value.ToString("##,0");
		}
	}
}
