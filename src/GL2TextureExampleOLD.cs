/*
 * Renders red lines between random endpoints into a screen-sized RenderTexture through a disabled
 * camera, then shows that texture in a 300 by 300 GUI box. Start sets up the material, the texture
 * and the camera target. OnPostRender draws the GL lines with RenderGLToTexture, and OnGUI blits
 * the result each GUI pass.
 */
using UnityEngine;

public class GL2TextureExampleOLD : MonoBehaviour {
	
	private Texture2D texture;
	private Material material;
	private RenderTexture renderTexPerma;

	void Start () {
		material = new Material(Shader.Find("GUI/Text Shader"));
	    // HideAndDontSave keeps the material and its shader out of the hierarchy and out of saved
	    // scenes.
	    material.hideFlags = HideFlags.HideAndDontSave;        
	    material.shader.hideFlags = HideFlags.HideAndDontSave;
		
	    // Matches the current screen size, so pixel coordinates from LoadPixelMatrix line up with
	    // the texture.
	    renderTexPerma = new RenderTexture(Screen.width, Screen.height, 0);
	    GetComponent<Camera>().targetTexture = renderTexPerma;
	    GetComponent<Camera>().backgroundColor = Color.clear;
	    // Once disabled, the camera no longer renders on its own; it keeps its target texture and
	    // clear background.
	    GetComponent<Camera>().enabled = false;
	}
	
	void Update () {
		
	}
	
	void RenderGLToTexture() {
		RenderGLStuff();
		
		Debug.Log(Time.time);
	}
	
	void RenderGLStuff() {
		// Apply the line material
	    material.SetPass( 0 );
 
	    GL.PushMatrix();
	    // Switches to pixel coordinates, which is why vertices are scaled by Screen.width and
	    // Screen.height.
	    GL.LoadPixelMatrix();
	 
	    GL.Begin( GL.LINES );
	    GL.Clear(true, true, Color.clear);
		
	    GL.Color( new Color(1, 0, 0,  1F) );
		// GL.LINES pairs consecutive vertices, so 3000 vertices make 1500 segments.
		for (int i = 0; i < 3000; i++) {
			GL.Vertex3(Random.value * Screen.width, Random.value * Screen.height, 0);
		}
	    
		
		GL.End();
		GL.PopMatrix();
	}
	
	void OnPostRender() {
		RenderGLToTexture();
	}
	
	void OnGUI() {
		if (renderTexPerma == null) {
	        return;
	    }
		
		// Draw the render texture to the screen
	    GUI.DrawTexture(new Rect(0, 300, 300, 300 ), renderTexPerma);
	}
}
