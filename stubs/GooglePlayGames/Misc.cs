// Stand-in for the Google Play Games plugin's utilities (GooglePlayGames.OurUtils), which this repo does not hold.
using System;

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}
			return value;
		}
	}
}
