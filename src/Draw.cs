/*
 * Provides a static, immediate-mode drawing front end: one lazily created instance holds the
 * current fill, stroke, stroke weight, draw index, layer choice and a stack of DMatrix transforms.
 * Most entry points call Init first when there is no instance or no target DrawMono, which
 * attaches a DrawMono to Camera.main. Each shape call copies the current state into a new Drawable
 * and adds it to the clean or effect bin of the target DrawMono, which renders it later. Matrix
 * calls edit the top of the stack, so later shapes pick up the transform while shapes already made
 * keep the copy they took.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class Draw
{
	public const float PI = 3.1415926535897932384626433832795f;
    public const float TWO_PI = 6.283185307179586476925286766559f;
    public const float HALF_PI = 1.5707963267948966192313216916398f;
	
	public static bool debug = false;
	
	/// <summary>
	/// Shared instance created by Init; the static members read and write its fields.
	/// </summary>
	public static Draw d;
	
	/// <summary>
	/// Every DrawMono created through Init or the camera setter; destroyed entries are pruned only
	/// by the camera setter.
	/// </summary>
	private List<DrawMono> monos;
	
	/// <summary>
	/// Draw order copied into each new drawable; DrawMono sorts ascending by it, so higher values
	/// render later.
	/// </summary>
	private int indexMemo = 0;
	
	private Color fillMemo = Color.white;
	private Color strokeMemo = Color.black;
	private float strokeWeightMemo = 1f;
	
	#region memo
	
	private List<Vect2> vertexMemo;
	/// <summary>
	/// Transform stack whose bottom entry starts as identity; PopMatrix never removes the last
	/// entry.
	/// </summary>
	private Stack<DMatrix> matrixMemo;
	
	/// <summary>
	/// Target that receives new drawables and whose camera supplies the sizes and the mouse
	/// mapping.
	/// </summary>
	private DrawMono monoMemo;
	
	/// <summary>
	/// True selects the clean bin, false the effect bin.
	/// </summary>
	private bool postEffectMemo = true;
	
	#endregion	
	
	// pre computed circles and triangles
	
	public Vect2[] circle16Vert;
	public Vect2[] circle32Vert;
	public Vect2[] circle64Vert;
	public Vect2[] circle128Vert;
	
	public Vect2[] rectVert;
	
	public int[] circle16Tri;
	public int[] circle32Tri;
	public int[] circle64Tri;
	public int[] circle128Tri;
	
	public int[] rectTri;
	
	/// <summary>
	/// Private so that only Init creates the shared instance; it builds circle outlines at four
	/// resolutions and a unit square, each triangulated once so shapes can reuse the results.
	/// </summary>
	private Draw()
	{
		matrixMemo = new Stack<DMatrix>();
		matrixMemo.Push(DMatrix.identity);
		
		circle16Vert = new Vect2[16];
		circle32Vert = new Vect2[32];
		circle64Vert = new Vect2[64];
		circle128Vert = new Vect2[128];
		
		for (int i=0;i<circle16Vert.Length;i++)
	  	{
	    	// Step i gets angle i/16 * TWO_PI, so i = 4 gives HALF_PI; the vector built from that
	    	// angle is then halved.
	    	circle16Vert[i] = new Vect2( i/(float)(circle16Vert.Length) * TWO_PI ) * 0.5f;
	  	}

	  	for (int i=0;i<circle32Vert.Length;i++)
	  	{
	    	circle32Vert[i] = new Vect2( i/(float)(circle32Vert.Length) * TWO_PI ) * 0.5f;
	  	}
	
	  	for (int i=0;i<circle64Vert.Length;i++)
	  	{
	    	circle64Vert[i] = new Vect2( i/(float)(circle64Vert.Length) * TWO_PI ) * 0.5f;
	  	}
	
	  	for (int i=0;i<circle128Vert.Length;i++)
	  	{
	    	circle128Vert[i] = new Vect2( i/(float)(circle128Vert.Length) * TWO_PI ) * 0.5f;
	  	}

		circle16Tri = DShape.Triangulate(circle16Vert);
		circle32Tri = DShape.Triangulate(circle32Vert);
		circle64Tri = DShape.Triangulate(circle64Vert);
		circle128Tri = DShape.Triangulate(circle128Vert);
		
		// Unit square from (0,0) to (1,1), listed in order around its outline.
		rectVert = new Vect2[]
		{
			new Vect2(0,0),
			new Vect2(1,0),
			new Vect2(1,1),
			new Vect2(0,1)
		};
		
		rectTri = DShape.Triangulate(rectVert);
	}

	#region static getters and setters

	/// <summary>
	/// Allows for true/false renders. If false, no Drawable
	/// object will be rendered, but can be visible if forced to render.
	/// </summary>
	/// <remarks>
	/// Default is enabled.
	/// </remarks>
	public static bool enabled = true;
	
	/// <summary>
	/// A destroyed DrawMono compares equal to null under Unity's equality, so this also sends
	/// callers back through Init after the target is destroyed.
	/// </summary>
	private static bool ok
	{
		get
		{
			return (d != null && d.monoMemo != null);
		}
	}
	
	/// <summary>
	/// Gets the width of Camera.pixelRect.
	/// </summary>
	/// <remarks>
	/// This value is floored.
	/// </remarks>
	public static float width
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			// pixelWidth is an int, so the result is always a whole number.
			return d.monoMemo.GetComponent<Camera>().pixelWidth;
		}
	}
	
	/// <summary>
	/// Gets the height of Camera.pixelRect.
	/// </summary>
	/// <remarks>
	/// This value is floored.
	/// </remarks>
	public static float height
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			return d.monoMemo.GetComponent<Camera>().pixelHeight;
		}
	}
	
	/// <summary>
	/// Commands Draw to use a desired fill parameters.
	/// </summary>
	public static Color fill
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			return d.fillMemo;
		}
		set
		{
			if (!ok)
			{
				Init();
			}
			
			d.fillMemo = value;
		}
	}
	
	/// <summary>
	/// Commands Draw to use a desired stroke parameters.
	/// </summary>
	public static Color stroke
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			return d.strokeMemo;
		}
		set
		{
			if (!ok)
			{
				Init();
			}
			
			d.strokeMemo = value;
		}
	}
	
	/// <summary>
	/// Commands Draw to use a desired stroke weight.
	/// </summary>
	/// <value>
	/// The stroke weight.
	/// </value>
	public static float strokeWeight
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			return d.strokeWeightMemo;
		}
		set
		{
			if (!ok)
			{
				Init();
			}
			
			d.strokeWeightMemo = value;
		}
	}
	
	/// <summary>
	/// Commands Draw to draw on desired layer.
	/// </summary>
	/// <value>
	/// The drawing layer.
	/// </value>
	public static DrawLayer layer
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			// Maps the flag back to the enum: true reads as CLEAN, false as EFFECT; on write, any
			// value other than CLEAN selects the effect bin.
			return (d.postEffectMemo) ? DrawLayer.CLEAN : DrawLayer.EFFECT;
		}
		set
		{
			if (!ok)
			{
				Init();
			}
			
			d.postEffectMemo = (value == DrawLayer.CLEAN) ? true : false;
		}
	}
	
	/// <summary>
	/// Commands Draw to use a desired index (drawing order).
	/// </summary>
	/// <remarks>
	/// Higher index means drawing on top of others.
	/// </remarks>
	public static int index
	{
		set
		{
			if (!ok)
			{
				Init();
			}
			
			d.indexMemo = value;
		}
	}
	
	public static Camera camera
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			return d.monoMemo.GetComponent<Camera>();
		}
		
		set
		{
			if (!ok)
			{
				Init();
			}
			
			// Walks backward so removing destroyed entries skips none; a DrawMono already on
			// value's camera becomes the target, otherwise a new one is added to value's object
			// and recorded.
			for (int i=d.monos.Count-1;i>=0;i--)
			{
				if (d.monos[i] == null)
				{
					d.monos.Remove(d.monos[i]);
				}
				else if (value == d.monos[i].GetComponent<Camera>())
				{
					d.monoMemo = d.monos[i];
					
					return;
				}
			}
			
			d.monoMemo = value.gameObject.AddComponent(typeof(DrawMono)) as DrawMono;
			
			d.monos.Add(d.monoMemo);
		}
	}
	
	/// <summary>
	/// Gets the X, Y position of the mouse on the screen.
	/// </summary>
	/// <remarks>
	/// Values are a normalized float.
	/// </remarks>
	public static Vect2 normalizedMouse
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			// Viewport coordinates run 0 to 1 with y up from the bottom; flipping y puts the
			// origin at the top left, matching the pixel matrix DrawMono loads, so viewport (0.25,
			// 0.75) becomes (0.25, 0.25).
			Vect2 vector = new Vect2(d.monoMemo.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition));
			vector.y = 1 - vector.y;
			
			return vector;
		}
	}
	
	/// <summary>
	/// Gets the X, Y position of the mouse on the screen.
	/// </summary>
	public static Vect2 mouse
	{
		get
		{
			if (!ok)
			{
				Init();
			}
			
			Vect2 vector = normalizedMouse;
			
			// Scales to pixels: (0.25, 0.25) on an 800 by 600 camera gives (200, 150) before
			// rounding.
			vector.Scale(width,height);
			vector.Round();
			
			return vector;
		}
	}
	
	public static int drawableCount
	{
		get
		{
			// Does not call Init, so Init must already have run.
			return d.monoMemo.drawableCount;
		}
	}
	
	#endregion
	
	#region static methods
	
	public static void Init()
	{
		Init(Camera.main);
	}
	
	/// <summary>
	/// Creates the instance once; a DrawMono is attached to initCamera only when there is no
	/// current target, so a later call with another camera leaves the target unchanged.
	/// </summary>
	public static void Init(Camera initCamera)
	{
		if (d == null)
		{
			d = new Draw();
		}
		
		if (d.monoMemo == null)
		{
			if (d.monos == null)
			{
				d.monos = new List<DrawMono>();
			}
			
			d.monoMemo = initCamera.gameObject.AddComponent(typeof(DrawMono)) as DrawMono;
			
			d.monos.Add(d.monoMemo);
		}
	}
		
	public static void Fill(Color color)
	{
		if (!ok)
		{
			Init();
		}
		
		d.fillMemo = color;
	}
	
	public static void Fill(float b)
	{
		if (!ok)
		{
			Init();
		}
		
		// Grey level b at full opacity, so 0.5 gives mid grey.
		d.fillMemo = new Color(b,b,b,1f);
	}
	
	public static void Fill(float b, float a)
	{
		if (!ok)
		{
			Init();
		}
		
		d.fillMemo = new Color(b,b,b,a);
	}
	
	public static void Fill(float r, float g, float b)
	{
		if (!ok)
		{
			Init();
		}
		
		d.fillMemo = new Color(r,g,b,1f);
	}
	
	public static void Fill(float r, float g, float b, float a)
	{
		if (!ok)
		{
			Init();
		}
		
		d.fillMemo = new Color(r,g,b,a);
	}
	
	public static void Stroke(Color color)
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeMemo = color;
	}
	
	public static void Stroke(float b)
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeMemo = new Color(b,b,b,1f);
	}
	
	public static void Stroke(float b, float a)
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeMemo = new Color(b,b,b,a);
	}
	
	public static void Stroke(float r, float g, float b)
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeMemo = new Color(r,g,b,1f);
	}
	
	public static void Stroke(float r, float g, float b, float a)
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeMemo = new Color(r,g,b,a);
	}
	
	public static void NoFill()
	{
		if (!ok)
		{
			Init();
		}
		
		d.fillMemo = Color.clear;
	}
	
	public static void NoStroke()
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeMemo = Color.clear;
	}
	
	public static void StrokeWeight(float value)
	{
		if (!ok)
		{
			Init();
		}
		
		d.strokeWeightMemo = value;
	}
	
	public static void Layer(DrawLayer value)
	{
		if (!ok)
		{
			Init();
		}
		
		layer = value;
	}
		
	#endregion
	
	public static Vect2 World2Pixel(Vector3 position)
	{
		if (!ok)
		{
			Init();
		}
		
		Vector3 viewportPoint = d.monoMemo.GetComponent<Camera>().WorldToViewportPoint(position);
		
		// Flips y like mouse: a point at viewport (0.5, 0.1) on an 800 by 600 camera gives (400,
		// 540).
		return new Vect2(viewportPoint.x * width, (1 - viewportPoint.y) * height);
	}
	
	#region drawing methods
	
	public static DLine Line(Vect2 p1, Vect2 p2)
	{
		if (!ok)
		{
			Init();
		}
		
		// Peek returns a copy of the top struct, which the drawable keeps, so later matrix calls
		// do not move this line.
		DMatrix matrix = d.matrixMemo.Peek();
		
		DLine drawable = new DLine(p1,p2,matrix,d.strokeMemo,d.strokeWeightMemo,d.indexMemo);
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(drawable);		
		}
		else
		{
			d.monoMemo.AddToEffectLayer(drawable);		
		}
		
		return drawable;
	}
	
	public static DLine Line(Vector2 p1, Vector2 p2)
	{
		return Line(new Vect2(p1.x,p1.y),new Vect2(p2.x,p2.y));
	}
	
	public static DLine Line(float x1, float y1, float x2, float y2)
	{
		return Line(new Vect2(x1,y1),new Vect2(x2,y2));
	}

	public static DCircle Circle(Vect2 v, float di, int precision)
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		DCircle drawable = new DCircle(v, matrix, d.fillMemo, d.strokeMemo,d.strokeWeightMemo, di, d.indexMemo, precision);
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(drawable);		
		}
		else
		{
			d.monoMemo.AddToEffectLayer(drawable);		
		}
		
		return drawable;
	}
	
	public static DCircle Circle(Vect2 v, float di)
	{
		return Circle(v,di,-1);
	}
	
	public static DCircle Circle(float x, float y, float di)
	{
		return Circle(new Vect2(x,y), di,-1);
	}
	
	public static DCircle Circle(Vector2 p, float di)
	{
		return Circle(new Vect2(p.x,p.y),di,-1);
	}
	
	public static DEllipse Ellipse(Vect2 v, float w, float h)
	{
		if (!ok)
		{
			Init();
		}
			
		DMatrix matrix = d.matrixMemo.Peek();
		
		DEllipse drawable = new DEllipse(v, matrix, d.fillMemo, d.strokeMemo, d.strokeWeightMemo, w, h, d.indexMemo);
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(drawable);		
		}
		else
		{
			d.monoMemo.AddToEffectLayer(drawable);		
		}
		
		return drawable;
	}
	
	public static DEllipse Ellipse(float x, float y, float w, float h)
	{
		return Ellipse(new Vect2(x,y), w, h);
	}
	
	public static DEllipse Ellipse(Vector2 p, float w, float h)
	{
		return Ellipse(new Vect2(p.x,p.y), w, h);
	}
	
	public static DRect Rect(Vect2 v, float w, float h)
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		DRect drawable = new DRect(v, matrix, d.fillMemo, d.strokeMemo, d.strokeWeightMemo, w, h, d.indexMemo);
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(drawable);		
		}
		else
		{
			d.monoMemo.AddToEffectLayer(drawable);		
		}
		
		return drawable;
	}
	
	public static DRect Rect(float x, float y, float w, float h)
	{
		return Rect(new Vect2(x,y), w,h);
	}
	
	public static DRect Rect(Rect rect)
	{
		return Rect(new Vect2(rect.x,rect.y), rect.width, rect.height);
	}
	
	public static DShape Shape(Vect2[] vertices)
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		DShape drawable = new DShape(vertices, matrix, d.fillMemo, d.strokeMemo, d.strokeWeightMemo, d.indexMemo);
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(drawable);		
		}
		else
		{
			d.monoMemo.AddToEffectLayer(drawable);		
		}
		
		return drawable;
	}
	
	public static DShape Shape(Vect2[] vertices, int[] triangles)
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		DShape drawable = new DShape(vertices, matrix, d.fillMemo, d.strokeMemo, d.strokeWeightMemo, d.indexMemo);

		// Overrides the triangles DShape produced; the indices must point into vertices and come
		// in triples, since DrawMono sends them as GL triangles.
		drawable.triangles = triangles;
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(drawable);		
		}
		else
		{
			d.monoMemo.AddToEffectLayer(drawable);		
		}
		
		return drawable;
	}
	
	/// <summary>
	/// Creates the vertex list only the first time and never clears it, so Vertex needs BeginShape
	/// to have run at least once; EndShape empties the list.
	/// </summary>
	public static void BeginShape()
	{
		if (!ok)
		{
			Init();
		}
		
		if (d.vertexMemo == null)
		{
			d.vertexMemo = new List<Vect2>();
		}
	}
	
	public static void EndShape()
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		// ToArray copies, so clearing the list afterwards does not affect the shape.
		Vect2[] vertices = d.vertexMemo.ToArray();
		
		Drawable shape = new DShape(vertices, matrix, d.fillMemo, d.strokeMemo, d.strokeWeightMemo, d.indexMemo);
		
		if (d.postEffectMemo)
		{
			d.monoMemo.AddToCleanLayer(shape);
		}
		else
		{
			d.monoMemo.AddToEffectLayer(shape);
		}

		d.vertexMemo.Clear();
	}
	
	public static void Vertex(Vect2 v)
	{
		if (!ok)
		{
			Init();
		}
		
		d.vertexMemo.Add(v);
	}
	
	public static void Vertex(float x, float y)
	{
		Vertex(new Vect2(x,y));
	}
	
	#endregion
	
	#region matrix methods
	
	public static void PushMatrix()
	{
		if (!ok)
		{
			Init();
		}
		
		// Duplicates the top so later transforms change the copy and PopMatrix returns to the
		// earlier state.
		d.matrixMemo.Push(d.matrixMemo.Peek());
	}
	
	public static void Push()
	{
		PushMatrix();
	}
	
	public static void PopMatrix()
	{
		if (!ok)
		{
			Init();
		}
		
		// Keeps at least one entry; popping the last one resets it to identity instead.
		if (d.matrixMemo.Count > 1)
		{
			d.matrixMemo.Pop();
		}
		else
		{
			ResetMatrix();
		}
	}
	
	public static void Pop()
	{
		PopMatrix();
	}
	
	public static void Translate(Vect2 translation)
	{
		if (!ok)
		{
			Init();
		}
		
		// The changed copy must replace the top by Pop then Push; changing it alone would leave
		// the stack as it was.
		DMatrix matrix = d.matrixMemo.Peek();
		
		matrix.Translate(translation);
		
		d.matrixMemo.Pop();
		
		d.matrixMemo.Push(matrix);
	}
	
	public static void Translate(float x, float y)
	{
		Translate(new Vect2(x,y));
	}
	
	public static void Rotate(float angle)
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		matrix.Rotate(angle);
		
		d.matrixMemo.Pop();
		
		d.matrixMemo.Push(matrix);
	}
	
	public static void Scale(float scale)
	{
		if (!ok)
		{
			Init();
		}
		
		DMatrix matrix = d.matrixMemo.Peek();
		
		matrix.Scale(scale);
		
		d.matrixMemo.Pop();
		
		d.matrixMemo.Push(matrix);
	}
	
	/// <summary>
	/// Acts only when no pushes are outstanding, so with pushed entries the stack stays as it is;
	/// DrawMono calls this after rendering.
	/// </summary>
	public static void ResetMatrix()
	{
		if (d.matrixMemo.Count <= 1)
		{
			d.matrixMemo.Clear();
			d.matrixMemo.Push(DMatrix.identity);
		}
	}
	
	#endregion
	
	public static void ForceRender()
	{
		// Draws the target's bins at once; needs Init to have run.
		d.monoMemo.ForceRender();
	}
	
	public static void ForceClear()
	{
		d.monoMemo.ForceClear();
	}
	
	public static void DestroySprites()
	{
		foreach (DrawMono mono in d.monos)
		{
			mono.DestroySprites();
		}
	}
	
	/// <summary>
	/// Calls Destroy on each given drawable without removing it from any bin.
	/// </summary>
	public static void DestroySprites(Drawable[] drawables)
	{
		foreach (Drawable drawable in drawables)
		{
			drawable.Destroy();
		}
	}
}
