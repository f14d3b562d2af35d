using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A closed polygon drawn from its vertices as given; position offsets all of them.
/// </summary>
public class DShape : Drawable
{
	public DShape(Vect2[] vertices, DMatrix matrix, Color fill, Color stroke, float strokeWeight, int index) : base(matrix, fill, stroke, strokeWeight, index)
	{
		SetOutline(vertices, Triangulate(vertices));
	}
	
	/// <summary>
	/// Ear clipping of a simple polygon of either winding: three vertex indices per triangle,
	/// n - 2 triangles. An outline with no ear left (crossing or flat) is clipped on regardless.
	/// </summary>
	public static int[] Triangulate(Vect2[] vertices)
	{
		int n = vertices.Length;
		
		if (n < 3)
		{
			return new int[0];
		}
		
		float area = 0f;
		
		for (int i=0, j=n-1;i<n;j=i++)
		{
			area += vertices[j].x * vertices[i].y - vertices[i].x * vertices[j].y;
		}
		
		float winding = (area < 0f) ? -1f : 1f;
		
		List<int> remaining = new List<int>(n);
		
		for (int i=0;i<n;i++)
		{
			remaining.Add(i);
		}
		
		List<int> result = new List<int>((n - 2) * 3);
		
		int start = 0;
		
		while (remaining.Count > 3)
		{
			int count = remaining.Count;
			int ear = -1;
			
			for (int t=0;t<count && ear < 0;t++)
			{
				if (IsEar(vertices, remaining, (start + t) % count, winding))
				{
					ear = (start + t) % count;
				}
			}
			
			if (ear < 0)
			{
				ear = start % count;
			}
			
			result.Add(remaining[(ear + count - 1) % count]);
			result.Add(remaining[ear]);
			result.Add(remaining[(ear + 1) % count]);
			
			remaining.RemoveAt(ear);
			
			start = ear % remaining.Count;
		}
		
		result.AddRange(remaining);
		
		return result.ToArray();
	}
	
	private static bool IsEar(Vect2[] vertices, List<int> remaining, int corner, float winding)
	{
		int count = remaining.Count;
		int before = (corner + count - 1) % count;
		int after = (corner + 1) % count;
		
		Vect2 a = vertices[remaining[before]];
		Vect2 b = vertices[remaining[corner]];
		Vect2 c = vertices[remaining[after]];
		
		// A reflex or flat corner is no ear.
		if (Cross(a, b, c) * winding <= 0f)
		{
			return false;
		}
		
		for (int i=0;i<count;i++)
		{
			if (i == before || i == corner || i == after)
			{
				continue;
			}
			
			Vect2 p = vertices[remaining[i]];
			
			if (Cross(a, b, p) * winding >= 0f && Cross(b, c, p) * winding >= 0f && Cross(c, a, p) * winding >= 0f)
			{
				return false;
			}
		}
		
		return true;
	}
	
	private static float Cross(Vect2 a, Vect2 b, Vect2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}
}
