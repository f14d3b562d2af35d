using System;

using UnityEngine;

/// <summary>
/// An ellipse around its position, Draw's unit circle stretched to width and height.
/// </summary>
public class DEllipse : DRect
{
	public DEllipse(Vect2 position, DMatrix matrix, Color fill, Color stroke, float strokeWeight, float width, float height, int index) : base(position, matrix, fill, stroke, strokeWeight, width, height, index)
	{
	}
	
	protected override void Build()
	{
		int p = DCircle.DefaultPrecision(Math.Max(Math.Abs(_width), Math.Abs(_height)));
		
		SetOutline(Scaled(DCircle.UnitVertices(p), _width, _height), DCircle.UnitTriangles(p));
	}
}
