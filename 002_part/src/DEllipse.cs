using System;

using UnityEngine;

/// <summary>
/// An ellipse around its position, Draw's unit circle stretched to width and height.
/// </summary>
public class DEllipse : Drawable
{
	private float _width;
	private float _height;
	
	public DEllipse(Vect2 position, DMatrix matrix, Color fill, Color stroke, float strokeWeight, float width, float height, int index) : base(matrix, fill, stroke, strokeWeight, index)
	{
		this.position = position;
		
		_width = width;
		_height = height;
		
		Build();
	}
	
	public float height
	{
		get
		{
			return _height;
		}
		set
		{
			_height = value;
			
			Build();
		}
	}
	
	private void Build()
	{
		int p = DCircle.DefaultPrecision(Math.Max(Math.Abs(_width), Math.Abs(_height)));
		
		SetOutline(Scaled(DCircle.UnitVertices(p), _width, _height), DCircle.UnitTriangles(p));
	}
}
