/*
 * Measures different ways of drawing 100 button-sized items, switching the technique with the
 * space bar. Start builds every form up front: a grid of rectangles, a Draw sprite, a Nano hold
 * button and a TextMesh object for each cell. SwitchMode turns off text renderers, Draw and Nano,
 * then turns on only what the new mode needs. Update redraws the DRAW rectangles each frame, while
 * OnGUI handles the three Unity GUI modes. Modes not named in a switch draw nothing there.
 */
using UnityEngine;
using System;

public class GUIPerformanceTest : MonoBehaviour
{	
	/// <summary>
	/// Space steps through these in declared order and wraps from DRAW_SPRITES back to GUI.
	/// </summary>
	public enum RenderMode { GUI, NANOUI, GUILAYOUT, GUITEXT, TEXT3D, DRAW, DRAW_SPRITES }
	const int COUNT = 100;
	const int BUTTON_HEIGHT = 30;
	const int BUTTON_WIDTH = 100;
	public Texture2D[] nanoButtonTextures;
	public Font font;
	private RenderMode mode;
	/// <summary>
	/// Also used to lay out the grid: items fill a column top to bottom before starting the next
	/// column.
	/// </summary>
	private int buttonsPerColumn;
	private Rect[] rects;
	private Drawable[] sprites;
	private NanoButton[] nanoButtons;
	private MeshRenderer[] textRenderers;
	
	private void Start()
	{		
		// Example: at a screen height of 600 there are 20 buttons per column.
		buttonsPerColumn = Screen.height/BUTTON_HEIGHT;
		
		// The four arrays are indexed in parallel, so item i has the same rectangle in every mode.
		rects = new Rect[COUNT];
		sprites = new Drawable[COUNT];
		textRenderers = new MeshRenderer[COUNT];
		nanoButtons = new NanoButton[COUNT];
		
		// nanoButtonTextures needs at least six entries, indices 0 to 5, one per button state.
		NanoButtonStyle buttonStyle = Nano.AtlasButtonStyle();
		buttonStyle.idle.texture = nanoButtonTextures[0];
		buttonStyle.excited.texture = nanoButtonTextures[1];
		buttonStyle.pressed.texture = nanoButtonTextures[2];
		buttonStyle.active.texture = nanoButtonTextures[3];
		buttonStyle.activeExcited.texture = nanoButtonTextures[4];
		buttonStyle.activePressed.texture = nanoButtonTextures[5];
		buttonStyle.borders = new int[]{ 12, 13, 13, 12 };
		for (int i = 0; i < COUNT; i++) {
			// Example with 20 per column: i = 45 gives row 5 and column 2, so y = 150 and x = 200.
			float y = (i % buttonsPerColumn) * BUTTON_HEIGHT;
			float x = (i / buttonsPerColumn) * BUTTON_WIDTH;
			rects[i] = new Rect(x, y, BUTTON_WIDTH, BUTTON_HEIGHT);
			
			sprites[i] = Draw.Rect(rects[i].x, rects[i].y, rects[i].width, rects[i].height);
			sprites[i].MakeSprite();
			
			nanoButtons[i] = Nano.HoldButton(new PixelRect(rects[i].x, rects[i].y, rects[i].width, rects[i].height), buttonStyle, "button"+i);
			
			GameObject go = new GameObject("text"+i);
			go.transform.parent = transform;
			// The scale is tied to screen height, so text keeps roughly the same on-screen size at
			// different resolutions.
			go.transform.localScale = Vector3.one*(2000.0f/Screen.height);
			// GUI rectangles measure y from the top and screen points measure it from the bottom,
			// so y is flipped. A depth of 1 puts the text one unit in front of the camera.
			go.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(rects[i].x, Screen.height-rects[i].y, 1));
			TextMesh tm = go.AddComponent(typeof(TextMesh)) as TextMesh;
			textRenderers[i] = go.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			textRenderers[i].material = font.material;
			textRenderers[i].materials[0] = font.material;
			tm.font = font;
			tm.text = "text"+i;
		}
		
		// Starting through SwitchMode turns off the text renderers, Draw and Nano, which were just
		// created.
		SwitchMode(RenderMode.GUI);
	}
	
	private void Update()
	{
		if (Input.GetKeyDown("space")) {
			// Example: from DRAW_SPRITES, the last of 7 values, the next mode is GUI. From any
			// other mode it is the next value.
			RenderMode newMode = (mode == (RenderMode)Enum.GetValues(typeof(RenderMode)).Length - 1) ? (RenderMode)0 : mode + 1;
			SwitchMode(newMode);
		}
		switch (mode) {
		case RenderMode.DRAW:
			for (int i = 0; i < COUNT; i++) {
				// Only DRAW issues its rectangles again every frame. DRAW_SPRITES relies on the
				// sprites made once in Start.
				Draw.Rect(rects[i].x, rects[i].y, rects[i].width, rects[i].height);
			}
			break;
		}
	}
	
	private void SwitchMode(RenderMode newMode)
	{
		mode = newMode;
		Debug.Log(mode);
		// Everything is switched off first, so only the new mode's renderers stay active.
		for (int i = 0; i < COUNT; i++) {
			textRenderers[i].enabled = false;
		}
		Draw.enabled = false;
		Nano.enabled = false;
		switch (mode) {
		case RenderMode.DRAW:
			Draw.enabled = true;
			break;
		case RenderMode.DRAW_SPRITES:
			Draw.enabled = true;
			break;
		case RenderMode.NANOUI:
			Nano.enabled = true;
			break;
		case RenderMode.TEXT3D:
			for (int i = 0; i < COUNT; i++) {
				textRenderers[i].enabled = true;
			}
			break;
		}
	}
	
	private void OnGUI()
	{
		switch (mode) {
		case RenderMode.GUILAYOUT:
			GUILayout.BeginHorizontal();
			for (int i = 0; i < COUNT; i++) {
				// Opens a new column at the first button of each column and closes it at its last
				// button, or at the very last button when the last column is only part full.
				if (i % buttonsPerColumn == 0) {
					GUILayout.BeginVertical();	
				}
				GUILayout.Button("soft_"+i, GUILayout.Width(BUTTON_WIDTH), GUILayout.Height(BUTTON_HEIGHT));
				// Example with 20 per column: columns close after i = 19, 39, 59, 79, and after i
				// = 99 by either test.
				if (i % buttonsPerColumn == buttonsPerColumn - 1 || i == COUNT - 1) {
					GUILayout.EndVertical();	
				}
			}
			GUILayout.EndHorizontal();
			break;
		case RenderMode.GUI:
			for (int i = 0; i < COUNT; i++) {
				GUI.Button(rects[i], "hard_"+i);
			}
			break;
		case RenderMode.GUITEXT:
			for (int i = 0; i < COUNT; i++) {
				GUI.Label(rects[i],  "text_"+i);
			}
			break;
		}
	}
}
