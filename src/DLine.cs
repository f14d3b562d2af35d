using UnityEngine;

/// <summary>
/// A stroke-only segment from p1 (its position) to p2.
/// </summary>
public class DLine : Drawable
{
	public DLine(Vect2 p1, Vect2 p2, DMatrix matrix, Color stroke, float strokeWeight, int index) : base(matrix, Color.clear, stroke, strokeWeight, index)
	{
		position = p1;
		noFill = true;
		closed = false;
		
		SetOutline(new Vect2[] { new Vect2(0f, 0f), new Vect2(p2.x - p1.x, p2.y - p1.y) }, new int[0]);
	}
}
