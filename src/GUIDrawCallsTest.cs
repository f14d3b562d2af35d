using UnityEngine;

public class GUIDrawCallsTest : MonoBehaviour 
{
	// Update is called once per frame
	void Update ()
	{
		// Two overlapping circles 40 pixels apart, drawn every frame.
		Draw.Circle (Draw.width * 0.5f - 20, Draw.height * 0.5f, 100);
		Draw.Circle (Draw.width * 0.5f + 20, Draw.height * 0.5f, 100);
	}
}
