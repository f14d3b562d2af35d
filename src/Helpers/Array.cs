/*
 * Returns the largest of the values, or float.MinValue when the array is empty.
 */
namespace Helpers
{
	public static class Array
	{
		public static float FindMax(float[] values)
		{
			float max = float.MinValue;
			for(int i = 0; i < values.Length; i++) {
				if(values[i] > max) max = values[i];
			}
			return max;
		}
	}
}
