/*
 * Maps value linearly from inMin..inMax to outMin..outMax, unclamped; Map(0, 10, 0, 100, 5) is 50.
 */
namespace Helpers
{
	public static class Math
	{
		public static float Map(float inMin, float inMax, float outMin, float outMax, float value)
		{
			return outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
		}
	}
}
