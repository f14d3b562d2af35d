/*
 * Builds a filled circle for the drawing classes: each time diameter is set, it picks a vertex
 * count, scales the matching unit circle from Draw.d by the diameter on both axes and passes
 * vertices and triangles to SetOutline.
 */
using System;

using UnityEngine;

/// <summary>
/// A circle around its position, made from Draw's precomputed unit circles. Precision 0 to 3
/// picks 16, 32, 64 or 128 vertices; -1 picks them by diameter.
/// </summary>
public class DCircle : Drawable
{
	private int precision;
	
	private float _diameter;
	
	public DCircle(Vect2 position, DMatrix matrix, Color fill, Color stroke, float strokeWeight, float diameter, int index, int precision) : base(matrix, fill, stroke, strokeWeight, index)
	{
		this.position = position;
		this.precision = precision;
		// Assigned after precision, since its setter reads precision to build the outline.
		this.diameter = diameter;
	}
	
	public float diameter
	{
		get
		{
			return _diameter;
		}
		set
		{
			_diameter = value;
			
			// Any negative precision sizes by diameter, so 40 gives 1, 32 vertices; values above 3
			// are capped at 3.
			int p = (precision < 0) ? DefaultPrecision(value) : Math.Min(precision, 3);
			
			SetOutline(Scaled(UnitVertices(p), value, value), UnitTriangles(p));
		}
	}
	
	internal static int DefaultPrecision(float diameter)
	{
		diameter = Math.Abs(diameter);
		
		if (diameter <= 16f)
		{
			return 0;
		}
		
		if (diameter <= 48f)
		{
			return 1;
		}
		
		return (diameter <= 128f) ? 2 : 3;
	}
	
	internal static Vect2[] UnitVertices(int precision)
	{
		switch (precision)
		{
			case 0: return Draw.d.circle16Vert;
			case 1: return Draw.d.circle32Vert;
			case 2: return Draw.d.circle64Vert;
			default: return Draw.d.circle128Vert;
		}
	}
	
	internal static int[] UnitTriangles(int precision)
	{
		switch (precision)
		{
			case 0: return Draw.d.circle16Tri;
			case 1: return Draw.d.circle32Tri;
			case 2: return Draw.d.circle64Tri;
			default: return Draw.d.circle128Tri;
		}
	}
}
