/*
 * Keeps the rectangle's size and rebuilds its outline through the virtual Build, which subclasses
 * such as DEllipse replace with their own shape.
 */
using UnityEngine;

/// <summary>
/// A rectangle whose top-left corner is its position.
/// </summary>
public class DRect : Drawable
{
	protected float _width;
	protected float _height;
	
	public DRect(Vect2 position, DMatrix matrix, Color fill, Color stroke, float strokeWeight, float width, float height, int index) : base(matrix, fill, stroke, strokeWeight, index)
	{
		this.position = position;
		
		_width = width;
		_height = height;
		
		// Build runs last because every override reads _width and _height.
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
	
	protected virtual void Build()
	{
		SetOutline(Scaled(Draw.d.rectVert, _width, _height), Draw.d.rectTri);
	}
}
