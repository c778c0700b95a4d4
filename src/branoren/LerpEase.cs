namespace branoren
{
	public class LerpEase
	{
		/// <summary>
		/// Smoothstep on 0..1: starts and ends with zero slope, 0 gives 0, 0.5 gives 0.5 and 1 gives 1.
		/// </summary>
		public static float easeInOut(float t)
		{
			return t * t * (3f - 2f * t);
		}
	}
}
