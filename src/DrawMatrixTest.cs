/*
 * Each frame draws a rectangle, an ellipse and a line, each wrapped in Draw.Push and Draw.Pop so
 * its translate, rotate and scale apply only to that shape.
 */
using UnityEngine;

public class DrawMatrixTest : MonoBehaviour
{
	private float rotation1;
	private float rotation2;
	private float rotation3;

	void Start () 
	{
		// Start angles are random in radians, 0 to 2π, so the three shapes start out of step.
		rotation1 = Random.value * Mathf.PI * 2;
		rotation2 = Random.value * Mathf.PI * 2;
		rotation3 = Random.value * Mathf.PI * 2;
	}
	
	// Update is called once per frame
	void Update ()
	{
		rotation1 += Time.deltaTime;
		rotation2 += Time.deltaTime;
		rotation3 += Time.deltaTime;

		Draw.Push ();
		Draw.Translate (100, Draw.height * 0.5f);
		Draw.Rotate (rotation1);
		// Sin plus 1 keeps the scale between 0 and 2, so the shape shrinks to nothing once per
		// cycle; the added phases below offset the other two shapes.
		Draw.Scale (Mathf.Sin (Time.time) + 1);
		Draw.Rect (0, 0, 30, 50);
		Draw.Pop ();
		
		Draw.Push ();
		Draw.Translate (Draw.width - 100, Draw.height * 0.5f);
		Draw.Rotate (rotation2);
		Draw.Scale (Mathf.Sin (Time.time + 13.2f) + 1);
		Draw.Ellipse (0, 0, 30, 50);
		Draw.Pop ();
		
		Draw.Push ();
		Draw.Translate (Draw.width * 0.5f, Draw.height * 0.5f);
		Draw.Rotate (rotation3);
		Draw.Scale (Mathf.Sin (Time.time + 27.34f) + 1);
		Draw.Line (-50, 0, 50, 0);
		Draw.Pop ();
	}
}
