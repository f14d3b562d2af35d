/*
 * Builds the ground-color painting inspector. It has a left column of tool radio buttons and a
 * right panel with a brush preview, size, opacity and brightness sliders and a color wheel. Each
 * PaintTool keeps its own size, opacity and color. ActivatePaintTool copies the chosen tool's
 * settings into the sliders and the shared Painter, and the slider and wheel handlers write
 * changes back to both the active tool and the Painter. The Painter is created on the first
 * OpenActiveSoundfield, so that call has to come before any handler or Update stroke runs.
 */
using UnityEngine;

public class GroundMapInspector : MapInspector {
	/// <summary>
	/// Fixed width of the column that holds the right-aligned slider labels.
	/// </summary>
	private const int CONTROLLER_LABEL_BIN_WIDTH = 65;
	private NanoBin leftBin;
	private NanoBin rightBin;
	private NanoBin innerRightBin;
	private NanoImage rightPanel;
	private NanoImage rightPanelInnerShadow;
	private NanoSlider sizeSlider;
	private NanoSlider opacitySlider;
	private NanoSlider brightnessSlider;
	private NanoFakeImage brushDisplay;
	private NanoColorWheel colorWheel;
	private NanoLabel brightnessLabel;
	private NanoLabel colorLabel;
	private StudioStyles styles;
	private Painter painter;
	/// <summary>
	/// One PaintTool per painting mode, created in the constructor; button i activates tools[i].
	/// </summary>
	private PaintTool[] tools;
	/// <summary>
	/// The tool whose settings the sliders and Painter currently reflect; it starts as the pen
	/// tool.
	/// </summary>
	private PaintTool activatedTool;

	/// <summary>
	/// Lays out both panels, creates the tools with default size and opacity, binds the handlers
	/// and ends disabled; the Painter does not exist yet, so nothing here touches it.
	/// </summary>
	public GroundMapInspector(Studio studio, NanoBin parent, PixelRect relativeRect, StudioStyles styles) : base(parent, relativeRect) {
		this.studio = studio;
		this.styles = styles;
		
		PixelRect toolIconDimensions = new PixelRect(
			0,
			0,
			styles.heightToolIconStyles[0].width,
			styles.heightToolIconStyles[0].height
			);
		
		// Left panel
		leftBin = new NanoBin(this, new PixelRect(0, 0, 240, this.height));
		
		// Label
		Nano.AtlasLabel(leftBin, Translator.Get("Ground color tools"), styles.labelFont);
		
		// Tools
		NanoBin toolButtonsBin = Nano.Bin(leftBin, new PixelRect(0, 23, 24, 40));

		// One radio button per paint icon style, each with its icon centered; the row is laid out
		// and fitted below.
		NanoRadioButton[] toolButtons = new NanoRadioButton[styles.paintToolIconStyles.Length];
		for (int i = 0; i < toolButtons.Length; i++) {
			toolButtons[i] = Nano.RadioButton(toolButtonsBin, new PixelRect(0, 0, 40, 40), styles.buttonMediumStyle);
			NanoImage icon = Nano.Image(toolButtons[i], toolIconDimensions, styles.paintToolIconStyles[i]);
			icon.AlignCenterMiddle();
		}

		toolButtonsBin.LayoutHorizontally(4);
		toolButtonsBin.FitToContent();

		leftBin.FitToContent();
		
		// Shared left panel objects
		leftDimmer = Nano.Image(leftBin, new PixelRect(0, 0, leftBin.width, leftBin.height), styles.greyOverlayStyle);
		// The dimmer is created after leftBin.FitToContent, so its rectangle matches the fitted
		// column; its depth is then offset by 5.
		leftDimmer.depth += 5;
		
		// Right panel
		rightBin = Nano.Bin(this, new PixelRect(leftBin.xMax + UI_PANEL_SEPARATION, 0, 0, this.height));
		
		// Starts with zero width; UpdateRect stretches it, the dimmer and the inner shadow across
		// the space right of the left column.
		rightPanel = Nano.Image(rightBin, new PixelRect(0, labelHeight, 0, 180), styles.panelStyle);

		// Shared right panel objects
		rightDimmer = Nano.Image(rightPanel, new PixelRect(0, 0, rightPanel.width, rightPanel.height), styles.greyOverlayStyle);
		rightDimmer.depth += 8;

		rightPanelInnerShadow = Nano.Image(rightPanel, new PixelRect(0, 0, 0, 180), styles.innerShadowStyle);
		// An offset of 10 keeps the shadow's depth above the dimmer's offset of 8.
		rightPanelInnerShadow.depth += 10;
		
		NanoImage checkersBg = Nano.Image(rightPanel, new PixelRect(0, 0, 180, 180), styles.checkersStyle);
		// Starts without a texture; OpenActiveSoundfield assigns the Painter's brush preview once
		// the Painter exists.
		brushDisplay = Nano.FakeImage(rightPanel, new PixelRect(0, 0, 180, 180), null);
		
		Nano.Image(rightPanel, new PixelRect(checkersBg.xMax, 0, 4, 180), styles.seperatorStyle);

		// Holds the labels, sliders and color wheel, placed to the right of the 180-pixel preview
		// and its separator.
		innerRightBin = Nano.Bin(rightPanel, new PixelRect(checkersBg.xMax + UI_PANEL_SEPARATION, 0, 295, 180));
		
		NanoBin controlLabelBin = Nano.Bin(innerRightBin, new PixelRect(0, 0, CONTROLLER_LABEL_BIN_WIDTH, 180));
		
		NanoLabel sizeLabel = Nano.AtlasLabel(controlLabelBin, Translator.Get("Size"));
		NanoLabel opacityLabel = Nano.AtlasLabel(controlLabelBin, Translator.Get("Opacity"));
		brightnessLabel = Nano.AtlasLabel(controlLabelBin, Translator.Get("Brightness"));

		sizeLabel.AlignRight();
		opacityLabel.AlignRight();
		brightnessLabel.AlignRight();

		bool legibleWordSpacing = true;
		controlLabelBin.LayoutVertically(29, legibleWordSpacing);
		
		NanoBin controlBin = Nano.Bin(innerRightBin, new PixelRect(controlLabelBin.xMax + UI_PANEL_SEPARATION, 0, 220, 180));
		
		sizeSlider = Nano.Slider(controlBin, new PixelRect(0, 0, 220, 25), styles.sliderStyle, DEFAULT_BRUSH_SIZE);
		// The slider works in 0..1 while opacity ranges from BRUSH_OPACITY_MIN to 1, so the
		// default opacity is mapped into slider space with InverseLerp.
		opacitySlider = Nano.Slider(controlBin, new PixelRect(0, 0, 220, 25), styles.sliderStyle, Mathf.InverseLerp(BRUSH_OPACITY_MIN, 1.0f, DEFAULT_BRUSH_OPACITY));
		brightnessSlider = Nano.Slider(controlBin, new PixelRect(0, 0, 220, 25), styles.sliderStyle, DEFAULT_BRUSH_BRIGHTNESS);
		controlBin.LayoutVertically(29, legibleWordSpacing);
		controlBin.FitToContent();
		
		colorLabel = Nano.AtlasLabel(innerRightBin, new PixelVect2(controlBin.xMax + 30, 0), Translator.Get("Color"));
		colorWheel = Nano.ColorWheel(innerRightBin, new PixelRect(controlBin.xMax + 50, 0, styles.colorWheelStyle.width, styles.colorWheelStyle.height), styles.colorWheelStyle);
		
		// Giving the label column the slider column's height before fitting and centering keeps
		// the two aligned; LayoutOffset then moves the labels 6 px down.
		controlLabelBin.height = controlBin.height;

		innerRightBin.FitToContent();
		innerRightBin.AlignMiddle();
		
		controlLabelBin.LayoutOffset(new PixelVect2(0, 6));

		// The binding loop below pairs toolButtons[i] with tools[i], so this order has to follow
		// the icon order.
		tools = new PaintTool[4];
		tools[0] = new PaintTool(this, Painter.Tool.PAINT, rightBin, Translator.Get("Pen tool"), styles.labelFont);
		tools[1] = new PaintTool(this, Painter.Tool.SPRAY, rightBin, Translator.Get("Spray tool"), styles.labelFont);
		tools[2] = new PaintTool(this, Painter.Tool.BLUR, rightBin, Translator.Get("Smudge tool"), styles.labelFont);
		tools[3] = new PaintTool(this, Painter.Tool.SHARPEN, rightBin, Translator.Get("Contrast tool"), styles.labelFont);
		
		for (int i = 0; i < tools.Length; i++) {
			tools[i].size = DEFAULT_BRUSH_SIZE;
			tools[i].opacity = DEFAULT_BRUSH_OPACITY;
		}
		
		activatedTool = tools[0];
		
		sizeSlider.BindChangeEvent(OnSizeSliderChanged);
		opacitySlider.BindChangeEvent(OnOpacitySliderChanged);
		brightnessSlider.BindChangeEvent(OnBrightnessSliderChanged);
		
		for (int i = 0; i < tools.Length; i++) {
			toolButtons[i].BindActivationEvent(tools[i].OnActivation);
		}
		
		colorWheel.BindChangeEvent(OnColorChange);
		
		// The inspector starts disabled; OnActivation enables it.
		Disable();
	}
	
	/// <summary>
	/// Ending a ground stroke needs no follow-up, so the setter only stores the flag.
	/// </summary>
	public override bool isManipulating {
		get { return _isManipulating; }
		set { _isManipulating = value; }
	}
	
	/// <summary>
	/// The first call creates the Painter on the active ground colormap and pushes the default
	/// size, opacity and brightness into it and into the active tool. Later calls only retarget the
	/// canvas, which keeps the current brush settings.
	/// </summary>
	public override void OpenActiveSoundfield() {
		if (painter == null) {
			painter = new Painter(
				Global.activeSoundfield.groundColormap,
				styles.brushTexture
				);
			brushDisplay.texture = painter.brushPreview;
			OnSizeSliderChanged(DEFAULT_BRUSH_SIZE);
			OnOpacitySliderChanged(Mathf.InverseLerp(BRUSH_OPACITY_MIN, 1.0f, DEFAULT_BRUSH_OPACITY));
			OnBrightnessSliderChanged(DEFAULT_BRUSH_BRIGHTNESS);
		} else {
			painter.canvas = Global.activeSoundfield.groundColormap;
		}
	}
	
	public override void CloseActiveSoundfield() {}
	
	/// <summary>
	/// Points the map's terrain texture at the ground colormap and syncs the wheel to the active
	/// tool's color before enabling and notifying the studio.
	/// </summary>
	public override void OnActivation() {
		this.Show();
		brushDisplay.Show();
		
		this.ShowAppropriateToolLabel();
		
		studio.map.guiTerrain.texture = Global.activeSoundfield.groundColormap;
		colorWheel.color = activatedTool.color;
		
		this.Enable();
		
		studio.OnInspectorActivated(this);
	}
	
	public override void OnDeactivation() {
		this.Hide();
		brushDisplay.Hide();
	}
	
	public override void RefocusStudio() {
		ShowAppropriateToolLabel();
	}
	
	/// <summary>
	/// Each frame during manipulation, the mouse position is projected onto the terrain, turned
	/// into terrain UV and stroked.
	/// </summary>
	public override void Update() {
		if (_isManipulating) {
			Vector3 worldPosition = StudioManager.studio.map.Screen2TerrainPosition(new Vect2(Input.mousePosition));
			Vect2 uvPosition = StudioMap.World2TerrainUV(worldPosition);

			painter.Stroke(uvPosition);
		}
	}
	
	/// <summary>
	/// Only the width is taken from newRect, and the right side fills the rest: for a width of 1000
	/// and a 240-px left column, rightBin gets 760 minus UI_PANEL_SEPARATION.
	/// </summary>
	public override void UpdateRect(PixelRect newRect) {
		this.width = newRect.width;
		
		rightBin.width = width - leftBin.width - UI_PANEL_SEPARATION;
		rightPanel.width = rightBin.width;
		rightPanelInnerShadow.width = rightBin.width;
		rightDimmer.width = rightPanel.width;
		
		brushDisplay.UpdatePosition();
	}
	
	/// <summary>
	/// Leaves exactly one tool label visible, the active tool's.
	/// </summary>
	private void ShowAppropriateToolLabel() {
		for (int i = 0; i < tools.Length; i++) {
			if (tools[i] != activatedTool) {
				tools[i].label.Hide();
			} else {
				tools[i].label.Show();
			}
		}
	}
	
	/// <summary>
	/// Copies the tool's stored settings into the sliders and the Painter; opacity goes through
	/// InverseLerp so the slider stays in 0..1.
	/// </summary>
	public override void ActivatePaintTool(PaintTool tool) {
		if (activatedTool != null) {
			activatedTool.label.Hide();
		}

		sizeSlider.value = tool.size;
		opacitySlider.value = Mathf.InverseLerp(BRUSH_OPACITY_MIN, 1.0f, tool.opacity);
		painter.brushSize = tool.size;
		painter.factor = tool.opacity;
		painter.tool = tool.type;
			
		// The smudge and contrast tools use no color, so the brightness and color controls are
		// hidden for them; the tool's stored color is left as it is.
		if (tool.type == Painter.Tool.BLUR || tool.type == Painter.Tool.SHARPEN) {
			brightnessSlider.Hide();
			brightnessLabel.Hide();
			colorWheel.Hide();
			colorLabel.Hide();
		} else {
			// The wheel takes the tool's color first so the brightness slider can read that
			// color's brightness from it.
			colorWheel.color = tool.color;
			
			brightnessSlider.value = colorWheel.brightness;
			painter.color = tool.color;
			
			brightnessSlider.Show();
			brightnessLabel.Show();
			colorWheel.Show();
			colorLabel.Show();
		}
		
		// Assigned last, so until here activatedTool still names the previous tool.
		activatedTool = tool;
	}
	
	private void OnSizeSliderChanged(float value) {
		activatedTool.size = value;
		painter.brushSize = value;
	}
	
	private void OnOpacitySliderChanged(float value) {
		// Maps the 0..1 slider back to BRUSH_OPACITY_MIN..1: with a minimum of 0.2, slider 0.5
		// gives opacity 0.6, the inverse of the mapping in ActivatePaintTool.
		value = Mathf.Lerp(BRUSH_OPACITY_MIN, 1.0f, value);
		activatedTool.opacity = value;
		painter.factor = value;
	}
	
	/// <summary>
	/// Brightness is applied on the wheel, and the wheel's resulting color becomes both the tool's
	/// color and the brush color.
	/// </summary>
	private void OnBrightnessSliderChanged(float value) {
		colorWheel.brightness = value;
		activatedTool.color = colorWheel.color;
		painter.color = activatedTool.color;
	}
	
	/// <summary>
	/// A pick on the wheel replaces the active tool's color and the brush color directly.
	/// </summary>
	private void OnColorChange(Color color) {
		activatedTool.color = color;
		painter.color = color;
	}
}
