/// <summary>
/// Finds the point of segment a..b nearest to a given point by projecting it onto the line.
/// </summary>
public static class Space2
{
	public static Vect2 ClosestPointOnLineSegment(Vect2 point, Vect2 a, Vect2 b)
	{
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		float lengthSquared = dx * dx + dy * dy;
		// A zero-length segment would divide by zero, and its only point is a.
		if(lengthSquared == 0f) return new Vect2(a.x, a.y);
		float t = ((point.x - a.x) * dx + (point.y - a.y) * dy) / lengthSquared;
		// Clamping t keeps the result on the segment: with a (0,0), b (2,0) and point (3,1), t is
		// 1.5 and becomes b.
		if(t < 0f) t = 0f;
		else if(t > 1f) t = 1f;
		return new Vect2(a.x + dx * t, a.y + dy * t);
	}
}
