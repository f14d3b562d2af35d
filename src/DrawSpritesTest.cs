/*
 * Compares stored shapes with shapes redrawn every frame. Start creates a circle, rect, ellipse,
 * line and closed shape on the effect layer and calls MakeSprite on each. Update then rotates and
 * resizes those stored objects while issuing matching Draw calls next to them.
 */
using UnityEngine;

public class DrawSpritesTest : MonoBehaviour
{
	private DCircle circle;
	private DRect rect;
	private DLine line;
	private DEllipse ellipse;
	private DShape shape;

	// Use this for initialization
	void Start () 
	{
		Draw.layer = DrawLayer.EFFECT;
		Draw.strokeWeight = 8;
		Draw.Stroke (0, 0.7f);
		circle = Draw.Circle (50, 50, 50);
		circle.MakeSprite ();
		
		rect = Draw.Rect (50, 100, 50, 80);
		rect.MakeSprite ();
		
		ellipse = Draw.Ellipse (50, 250, 50, 60);
		ellipse.MakeSprite ();
		
		line = Draw.Line (0, 0, Draw.width, Draw.height);
		line.MakeSprite ();
		
		// Thirty points on an ellipse with radii 50 and 60; i % 5 * 3 adds an offset of 0 to 12
		// that repeats every five points, giving a jagged outline.
		Vect2[] points = new Vect2[30];
		for (int i = 0; i < points.Length; i++) {
			float t = (float)i / points.Length;
			float x = Mathf.Cos (t * Mathf.PI * 2) * 50 + i % 5 * 3;
			float y = Mathf.Sin (t * Mathf.PI * 2) * 60 + i % 5 * 3;
			points [i] = new Vect2 (x, y);
		}
		shape = Draw.Shape (points);
		shape.MakeSprite ();
		shape.position = new Vect2 (300, 150);
	}
	
	// Update is called once per frame
	void Update ()
	{
		circle.Rotate (Time.deltaTime * 3);
		rect.Rotate (Time.deltaTime * 0.5f);
		ellipse.Rotate (Time.deltaTime * 2);
		line.Rotate (Time.deltaTime * 0.3f);
		shape.Rotate (Time.deltaTime * 1);
		
		// Stroke width swings between 0 and 20, one full cycle every π seconds.
		float width = (Mathf.Sin (Time.time * 2) + 1) * 10;
		circle.strokeWeight = width;
		rect.strokeWeight = width;
		ellipse.strokeWeight = width;
		line.strokeWeight = width;
		shape.strokeWeight = width;
		
		float size = (Mathf.Sin (Time.time * 1) + 1) * 40;
		circle.diameter = size;
		rect.height = size;
		ellipse.height = size;
		line.strokeWeight = size;
		
		Draw.Circle (150, 50, 50);
		Draw.Rect (150, 100, 50, 80);
		Draw.Ellipse (150, 250, 50, 60);
		Draw.Line (Draw.width, 0, 0, Draw.height);
		// No Push or Pop surrounds this Translate, and the shape drawn next is placed at (430,
		// 150).
		Draw.Translate (430, 150);
		Vect2[] points = new Vect2[30];
		for (int i = 0; i < points.Length; i++) {
			float t = (float)i / points.Length;
			float x = Mathf.Cos (t * Mathf.PI * 2) * 50 + i % 5 * 3;
			float y = Mathf.Sin (t * Mathf.PI * 2) * 60 + i % 5 * 3;
			points [i] = new Vect2 (x, y);
		}
		Draw.Shape (points);
	}
}
