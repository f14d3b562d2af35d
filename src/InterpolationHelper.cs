/*
 * Unclamped linear remapping of floats between ranges, and the midpoint of two points.
 */
using UnityEngine;

public static class InterpolationHelper
{
	public static float Map(float inMin, float inMax, float outMin, float outMax, float value)
	{
		return outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
	}

	/// <summary>
	/// Gives 0 at min and 1 at max, so 15 in 10..20 gives 0.5; values outside the range give
	/// results outside 0..1.
	/// </summary>
	public static float Normalize(float min, float max, float value)
	{
		return (value - min) / (max - min);
	}

	public static Vector3 Midpoint(Vector3 a, Vector3 b)
	{
		return new Vector3((a.x + b.x) * 0.5f, (a.y + b.y) * 0.5f, (a.z + b.z) * 0.5f);
	}
}
