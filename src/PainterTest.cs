/*
 * Runs a painting screen around a Painter. A canvas is centered at the top, a color palette is
 * centered at the bottom with a brightness slider beside it, and a brush preview sits below and
 * right of the canvas. Update turns mouse presses into either painting strokes or a color pick.
 * OnGUI draws the canvas and palette and a tool panel that writes tool, factor, brush size and
 * spray particle size straight into the painter.
 */
using UnityEngine;

public class PainterTest : MonoBehaviour {
	public GUISkin skin;
	public Texture2D outputTexture;
	public Texture2D brushTexture;
	public Texture2D colorPaletteTexture;
	private Painter painter;
	private bool isWorking;
	private Rect canvasRect;
	private Rect colorPaletteRect;
	private Rect brushPreviewRect;
	private Color pickedColor;
	private float brightness;
	private GUIStyle brushPreviewLabelStyle;
	
	void Start () {
		painter = new Painter(outputTexture, brushTexture);
		// The canvas is centered horizontally and shown at its texture's pixel size, with its
		// position cast to whole pixels.
		canvasRect = new Rect((int)(Draw.width*0.5f - outputTexture.width*0.5f), 0, outputTexture.width, outputTexture.height);
		colorPaletteRect = new Rect((int)(Draw.width*0.5f - colorPaletteTexture.width*0.5f), Screen.height-colorPaletteTexture.height, colorPaletteTexture.width, colorPaletteTexture.height);
		brushPreviewRect = new Rect(canvasRect.xMax + 20, canvasRect.yMax + 20, painter.brushPreview.width-60, painter.brushPreview.height-60);
		brushPreviewLabelStyle = skin.FindStyle("Brush Preview");
	}
	
	void Update () {
		// A stroke runs from a left-button press inside the canvas until the button is released,
		// even if the pointer leaves the canvas.
		if (isWorking == true && Input.GetMouseButtonUp(0)) {
			isWorking = false;
		} else if (Input.GetMouseButtonDown(0)) {
			Vect2 mouse = Draw.mouse;
			if (canvasRect.Contains(mouse.vector2)) {
				isWorking = true;
			} else if (colorPaletteRect.Contains(mouse.vector2)) {
				mouse.Subtract(colorPaletteRect.x, colorPaletteRect.y);
				// Texture rows count up from the bottom, so the pointer's offset from the palette
				// top is flipped. Example: on a 256-high palette, a click 56 px below its top
				// reads row 200.
				pickedColor = colorPaletteTexture.GetPixel((int)mouse.x, (int)(colorPaletteRect.height - mouse.y));
				// brightness starts at 0 until the slider is moved, so colors picked before that
				// come out black.
				pickedColor.r *= brightness;
				pickedColor.g *= brightness;
				pickedColor.b *= brightness;
				painter.color = pickedColor;
			}
		}
		if (isWorking == true) {
			Vect2 v = Draw.mouse;
			v.Subtract(canvasRect.x, canvasRect.y);
			// x and y are both divided by the canvas height. Example: on a 512-high canvas, a
			// point 256 px down gives y = 0.5, and x runs up to width/height.
			v.Divide(canvasRect.height);
			painter.Stroke(v);
		}
	}
	
	void OnGUI () {
		GUI.DrawTexture(canvasRect, painter.canvas, ScaleMode.StretchToFill);
		// The top of the slider is 1 and the bottom is 0.
		brightness = GUI.VerticalSlider(new Rect(colorPaletteRect.x - 20, colorPaletteRect.y, 10, colorPaletteRect.height), brightness, 1, 0);
		// The palette is tinted by the same brightness applied to picked colors, then GUI.color is
		// reset so later controls are not tinted.
		GUI.color = new Color(brightness, brightness, brightness, 1);
		GUI.DrawTexture(colorPaletteRect, colorPaletteTexture, ScaleMode.StretchToFill);
		GUI.color = Color.white;
		GUI.Label(brushPreviewRect, painter.brushPreview, brushPreviewLabelStyle);
		
		GUILayout.BeginArea(new Rect(20, 20, 100, Draw.height));
		GUILayout.BeginVertical();
		GUILayout.Label("TOOLS");
		ToolToggle(Painter.Tool.PAINT);
		ToolToggle(Painter.Tool.ERASE);
		ToolToggle(Painter.Tool.SPRAY);
		ToolToggle(Painter.Tool.BLUR);
		ToolToggle(Painter.Tool.SHARPEN);
		GUILayout.Space(20);
		
		GUILayout.Label("factor");
		float newFactor = GUILayout.HorizontalSlider(painter.factor, 0, 1);
		// The painter is written only when the slider actually moved.
		if (newFactor != painter.factor) {
			painter.factor = newFactor;
		}
		GUILayout.Space(20);
		
		GUILayout.Label("brush size");
		float newBrushSize = GUILayout.HorizontalSlider(painter.brushSize, 0, 1);
		if (newBrushSize != painter.brushSize) {
			painter.brushSize = newBrushSize;
		}
		GUILayout.Space(20);
		
		GUILayout.Label("spray particle size");
		newBrushSize = GUILayout.HorizontalSlider(painter.sprayParticleSize, Painter.SPRAY_PARTICLE_SIZE_MIN, Painter.SPRAY_PARTICLE_SIZE_MAX);
		if (newBrushSize != painter.sprayParticleSize) {
			painter.sprayParticleSize = newBrushSize;
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Writes the tool whenever its toggle flips. Turning the active tool off sets that same tool
	/// again, so one tool always stays selected.
	/// </summary>
	private void ToolToggle(Painter.Tool tool)
	{
		bool old = (painter.tool==tool);
		bool isOn = GUILayout.Toggle(old, tool.ToString());
		if (old != isOn) {
			painter.tool = tool;
		}
	}
}
