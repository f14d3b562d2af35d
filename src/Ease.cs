/// <summary>
/// Quadratic ease-out: at t 0.5 it covers three quarters of from-to.
/// </summary>
public static class Ease
{
	public static float OutQuad(float from, float to, float t)
	{
		return from + (to - from) * t * (2f - t);
	}
}
