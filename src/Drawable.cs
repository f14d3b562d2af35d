using System;

using UnityEngine;

/// <summary>
/// Base of the shapes that DrawMono renders. The outline lives in the shape's own space; Transform
/// puts it through the captured matrix, then the position and the rotation, into transformedFill
/// and transformedStroke. The stroke is a band of strokeWeight width centred on the outline.
/// </summary>
public class Drawable
{
	public Color fill;
	public Color stroke;
	
	public bool noFill;
	public bool noStroke;
	public bool hidden;
	
	/// <summary>
	/// DrawMono keeps sprites in its bins across frames and drops every other drawable after one
	/// render.
	/// </summary>
	public bool isSprite;
	
	public int index;
	
	/// <summary>
	/// Indices into transformedFill and transformedStroke, three per triangle.
	/// </summary>
	public int[] triangles;
	public int[] strokeTriangles;
	
	public Vect2[] transformedFill;
	public Vect2[] transformedStroke;
	
	public bool dirtyTransform = true;
	public bool dirtyStroke = true;
	
	protected Vect2[] vertices;
	
	/// <summary>
	/// False for an open outline (a line): the stroke does not join the last vertex to the first.
	/// </summary>
	protected bool closed = true;
	
	private Vect2[] strokeVertices;
	
	private DMatrix matrix;
	private float rotation;
	
	private Vect2 _position;
	private float _strokeWeight;
	
	protected Drawable(DMatrix matrix, Color fill, Color stroke, float strokeWeight, int index)
	{
		this.matrix = matrix;
		this.fill = fill;
		this.stroke = stroke;
		this.index = index;
		
		_strokeWeight = strokeWeight;
		
		triangles = new int[0];
		strokeTriangles = new int[0];
	}
	
	public Vect2 position
	{
		get
		{
			return _position;
		}
		set
		{
			_position = value;
			
			dirtyTransform = true;
		}
	}
	
	public float strokeWeight
	{
		get
		{
			return _strokeWeight;
		}
		set
		{
			_strokeWeight = value;
			
			dirtyStroke = true;
		}
	}
	
	public void Fill(Color color)
	{
		fill = color;
		noFill = false;
	}
	
	public void NoFill()
	{
		noFill = true;
	}
	
	public void Stroke(Color color)
	{
		stroke = color;
		noStroke = false;
	}
	
	public void NoStroke()
	{
		noStroke = true;
	}
	
	public void Hide()
	{
		hidden = true;
	}
	
	public void Show()
	{
		hidden = false;
	}
	
	/// <summary>
	/// Adds to the rotation (radians) around the shape's position.
	/// </summary>
	public void Rotate(float angle)
	{
		rotation += angle;
		
		dirtyTransform = true;
	}
	
	public void MakeSprite()
	{
		isSprite = true;
	}
	
	/// <summary>
	/// Hidden and no longer a sprite, the drawable is dropped from its bin at the next render.
	/// </summary>
	public void Destroy()
	{
		isSprite = false;
		hidden = true;
	}
	
	public void Transform()
	{
		DMatrix m = matrix;
		
		m.Translate(_position);
		m.Rotate(rotation);
		
		m.MultiplyPoints(vertices, ref transformedFill);
		m.MultiplyPoints(strokeVertices, ref transformedStroke);
		
		dirtyTransform = false;
	}
	
	/// <summary>
	/// Two stroke vertices per outline vertex, offset by half the weight along the mitred normal,
	/// and a quad of two triangles per edge.
	/// </summary>
	public void UpdateStroke()
	{
		int n = vertices.Length;
		int edges = (n < 2) ? 0 : (closed ? n : n - 1);
		float half = _strokeWeight * 0.5f;
		
		strokeVertices = new Vect2[n * 2];
		strokeTriangles = new int[edges * 6];
		
		for (int i=0;i<n;i++)
		{
			Vect2 p = vertices[i];
			
			float n0x = 0f, n0y = 0f, n1x = 0f, n1y = 0f;
			
			if (closed || i > 0)
			{
				EdgeNormal(vertices[(i + n - 1) % n], p, out n0x, out n0y);
			}
			
			if (closed || i < n - 1)
			{
				EdgeNormal(p, vertices[(i + 1) % n], out n1x, out n1y);
			}
			
			// An end of an open outline, or a zero-length edge, takes the other edge's normal.
			if (n0x == 0f && n0y == 0f)
			{
				n0x = n1x;
				n0y = n1y;
			}
			else if (n1x == 0f && n1y == 0f)
			{
				n1x = n0x;
				n1y = n0y;
			}
			
			float mx = n0x + n1x;
			float my = n0y + n1y;
			float length = MathF.Sqrt(mx * mx + my * my);
			
			float ox = n1x * half;
			float oy = n1y * half;
			
			if (length > 1e-6f)
			{
				mx /= length;
				my /= length;
				
				// The miter is limited to four times the half weight at sharp corners.
				float scale = half / Math.Max(mx * n1x + my * n1y, 0.25f);
				
				ox = mx * scale;
				oy = my * scale;
			}
			
			strokeVertices[i * 2] = new Vect2(p.x + ox, p.y + oy);
			strokeVertices[i * 2 + 1] = new Vect2(p.x - ox, p.y - oy);
		}
		
		for (int e=0;e<edges;e++)
		{
			int a = e * 2;
			int b = ((e + 1) % n) * 2;
			
			strokeTriangles[e * 6] = a;
			strokeTriangles[e * 6 + 1] = b;
			strokeTriangles[e * 6 + 2] = b + 1;
			strokeTriangles[e * 6 + 3] = a;
			strokeTriangles[e * 6 + 4] = b + 1;
			strokeTriangles[e * 6 + 5] = a + 1;
		}
		
		dirtyStroke = false;
		dirtyTransform = true;
	}
	
	/// <summary>
	/// Replaces the outline and its fill triangles; the stroke and the transform follow at the next
	/// render.
	/// </summary>
	protected void SetOutline(Vect2[] outline, int[] fillTriangles)
	{
		vertices = outline;
		triangles = fillTriangles;
		
		dirtyStroke = true;
		dirtyTransform = true;
	}
	
	/// <summary>
	/// A scaled copy, so Draw's shared unit shapes stay untouched.
	/// </summary>
	protected static Vect2[] Scaled(Vect2[] unit, float width, float height)
	{
		Vect2[] scaled = new Vect2[unit.Length];
		
		for (int i=0;i<unit.Length;i++)
		{
			scaled[i] = new Vect2(unit[i].x * width, unit[i].y * height);
		}
		
		return scaled;
	}
	
	private static void EdgeNormal(Vect2 from, Vect2 to, out float nx, out float ny)
	{
		float dx = to.x - from.x;
		float dy = to.y - from.y;
		float length = MathF.Sqrt(dx * dx + dy * dy);
		
		if (length <= 1e-6f)
		{
			nx = 0f;
			ny = 0f;
			
			return;
		}
		
		nx = -dy / length;
		ny = dx / length;
	}
}
