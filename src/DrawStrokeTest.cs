/*
 * Draws against two cameras. Update runs TestTwo, which sets Draw.camera before each group of
 * calls so that the fills, strokes and layers after it go to that camera. Each group draws on the
 * clean layer first, then on the effect layer. Fill and stroke weight are set before the shapes
 * that should use them.
 */
using UnityEngine;

public class DrawStrokeTest : MonoBehaviour 
{
	public Camera mainCamera;
	public Camera camera2;
	
	// Update is called once per frame
	void Update ()
	{
		TestTwo ();
	}

	// Test various draw calls with strokes and multiple cameras
	void TestTwo () {
		Draw.camera = mainCamera;
		Draw.Layer (DrawLayer.CLEAN);
		Draw.fill = new Color (1, 0, 0, 0.5f);
		Draw.Circle (Draw.width * 0.5f, Draw.height * 0.1f, 300);
		Draw.StrokeWeight (5);
		Draw.Line (0, Draw.height * 0.5f, Draw.width, Draw.height * 0.5f);
		Draw.Rect (20, Draw.height * 0.5f - 25, 50, 50);
		
		Draw.Layer (DrawLayer.EFFECT);
		Draw.Circle (Draw.width * 0.5f, Draw.height * 0.7f, 100);
		
		Draw.camera = camera2;
		Draw.Layer (DrawLayer.CLEAN);
		Draw.fill = new Color (0, 1, 0, 0.5f);
		Draw.Circle (Draw.width * 0.5f, Draw.height * 0.1f, 300);
		Draw.StrokeWeight (10);
		Draw.Line (0, Draw.height * 0.5f, Draw.width, Draw.height * 0.5f);
		Draw.Rect (Draw.width - 70, Draw.height * 0.5f - 25, 50, 50);
		
		Draw.Layer (DrawLayer.EFFECT);
		Draw.Circle (Draw.width * 0.5f, Draw.height * 0.7f, 100);
	}
	
	// Test various draw calls with strokes on two cameras
	void TestOne () {
		Draw.camera = mainCamera;
		Draw.fill = new Color (1, 1, 1, 0.8f);
		Draw.stroke = new Color (0, 1, 0, 0.5f);
		Draw.strokeWeight = 20;
		Draw.Circle (Draw.width * 
			0.5f, Draw.height * 0.5f, 
			Mathf.Sin (Time.time) * 40 + 100);
		Draw.Ellipse (Draw.width * 
			0.5f, Draw.height * 0.75f, 
			Mathf.Sin (Time.time) * 100 + 200, 100);
		
		Draw.camera = camera2;
		Draw.stroke = new Color (1, 0, 0, 0.5f);
		Draw.strokeWeight = 10;
		Draw.Rect (50, 50, 90, 200);
		Draw.NoFill ();
		Draw.Ellipse (Draw.width * 0.8f, Draw.height * 0.8f, 400, 400);
	}
}
