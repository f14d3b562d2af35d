/*
 * Grows a horizontal bar while the left mouse button is held and shrinks it on release.
 * ToggleAnimation reports each animated value through OnToggleAnimation, which turns it into a bar
 * width.
 */
using UnityEngine;

public class ToggleAnimationTest : MonoBehaviour {
	
	private ToggleAnimation toggleAnimation;
	private float rectWidth;
	
	// Use this for initialization
	void Start () {
		toggleAnimation = new ToggleAnimation(this, OnToggleAnimation);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			toggleAnimation.On();
		}
		
		if(Input.GetMouseButtonUp(0)) {
			toggleAnimation.Off();
		}
		
		// Drawn every frame at mid-screen height, 20 units tall, using the latest width from the
		// callback.
		Draw.Rect(0, Draw.height * 0.5f, rectWidth, 20);
	}
	
	void OnToggleAnimation(float value) {
		// A value of 0.5 gives a bar half the screen width.
		rectWidth = Draw.width * value;
	}
}
