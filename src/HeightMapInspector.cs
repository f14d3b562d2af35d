/*
 * Builds the sculpting inspector that edits the active soundfield's heightmap. It shows a row of
 * tool buttons, a brush preview, and size and force sliders. Each PaintTool stores a size and an
 * opacity. ActivatePaintTool loads these into the sliders and the shared Painter, and the slider
 * handlers write changes back to both. The first OpenActiveSoundfield creates the Painter and
 * hands the heightmap to the map's terrain. Strokes run in Update while isManipulating is set, and
 * clearing the flag asks the studio to update heights.
 */
using UnityEngine;

public class HeightMapInspector : MapInspector {
	/// <summary>
	/// Width of the column that holds the right-aligned Size and Force labels.
	/// </summary>
	private const int CONTROLLER_LABEL_BIN_WIDTH = 80;
	private NanoBin leftBin;
	private NanoBin rightBin;
	private NanoBin innerRightBin;
	private NanoImage rightPanel;
	private NanoImage rightPanelInnerShadow;
	private NanoSlider sizeSlider;
	private NanoSlider opacitySlider;
	private NanoFakeImage brushDisplay;
	private StudioStyles styles;
	private Painter painter;
	
	private PaintTool[] tools;
	private PaintTool activatedTool;

	public HeightMapInspector(Studio studio, NanoBin parent, PixelRect relativeRect, StudioStyles styles) : base(parent, relativeRect) {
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
		Nano.AtlasLabel(leftBin, Translator.Get("Sculpt tools"), styles.labelFont);
		
		// Tools
		NanoBin toolButtonsBin = Nano.Bin(leftBin, new PixelRect(0, 23, 24, 40));

		// One radio button per height tool icon; button i is later bound to tools[i].
		NanoRadioButton[] toolButtons = new NanoRadioButton[styles.heightToolIcons.Length];
		for (int i = 0; i < styles.heightToolIcons.Length; i++) {
			toolButtons[i] = Nano.RadioButton(toolButtonsBin, new PixelRect(0, 0, 40, 40), styles.buttonMediumStyle);
			NanoImage icon = Nano.Image(toolButtons[i], toolIconDimensions, styles.heightToolIconStyles[i]);
			icon.AlignCenterMiddle();
		}

		toolButtonsBin.LayoutHorizontally(4);
		toolButtonsBin.FitToContent();

		leftBin.FitToContent();
		
		// Shared left panel objects
		leftDimmer = Nano.Image(leftBin, new PixelRect(0, 0, leftBin.width, leftBin.height), styles.greyOverlayStyle);
		leftDimmer.depth += 5;
		
		// Right panel
		rightBin = Nano.Bin(this, new PixelRect(leftBin.xMax + UI_PANEL_SEPARATION, 0, 0, this.height));
		
		// Zero width until UpdateRect stretches the panel, dimmer and shadow to the available
		// space.
		rightPanel = Nano.Image(rightBin, new PixelRect(0, labelHeight, 0, 180), styles.panelStyle);

		// Shared right panel objects
		rightDimmer = Nano.Image(rightPanel, new PixelRect(0, 0, rightPanel.width, rightPanel.height), styles.greyOverlayStyle);
		rightDimmer.depth += 8;

		rightPanelInnerShadow = Nano.Image(rightPanel, new PixelRect(0, 0, 0, 180), styles.innerShadowStyle);
		rightPanelInnerShadow.depth += 10;
		
		NanoImage checkersBg = Nano.Image(rightPanel, new PixelRect(0, 0, 180, 180), styles.checkersStyle);
		brushDisplay = Nano.FakeImage(rightPanel, new PixelRect(0, 0, 180, 180), null);
		
		Nano.Image(rightPanel, new PixelRect(checkersBg.xMax, 0, 4, 180), styles.seperatorStyle);
		
		innerRightBin = Nano.Bin(rightPanel, new PixelRect(checkersBg.xMax + UI_PANEL_SEPARATION, 0, 310, 180));
		
		NanoBin controlLabelBin = Nano.Bin(innerRightBin, new PixelRect(0, 0, CONTROLLER_LABEL_BIN_WIDTH, 180));
		
		NanoLabel sizeLabel = Nano.AtlasLabel(controlLabelBin, Translator.Get("Size"));
		NanoLabel forceLabel = Nano.AtlasLabel(controlLabelBin, Translator.Get("Force"));

		sizeLabel.AlignRight();
		forceLabel.AlignRight();

		bool legibleWordSpacing = true;
		controlLabelBin.LayoutVertically(29, legibleWordSpacing);
		
		NanoBin controlBin = Nano.Bin(innerRightBin, new PixelRect(controlLabelBin.xMax + UI_PANEL_SEPARATION, 0, 220, 180));
		
		sizeSlider = Nano.Slider(controlBin, new PixelRect(0, 0, 220, 25), styles.sliderStyle, DEFAULT_BRUSH_SIZE);
		// The Force slider drives tool opacity, which is mapped from BRUSH_OPACITY_MIN..1 into the
		// slider's 0..1 with InverseLerp.
		opacitySlider = Nano.Slider(controlBin, new PixelRect(0, 0, 220, 25), styles.sliderStyle, Mathf.InverseLerp(BRUSH_OPACITY_MIN, 1.0f, DEFAULT_BRUSH_OPACITY));
		controlBin.LayoutVertically(29, legibleWordSpacing);
		controlBin.FitToContent();
		
		// Gives the label column the sliders' height before fitting and centering; the labels are
		// then shifted 6 px down.
		controlLabelBin.height = controlBin.height;

		innerRightBin.FitToContent();
		innerRightBin.AlignMiddle();
		
		controlLabelBin.LayoutOffset(new PixelVect2(0, 6));

		// Tool modes map to Painter modes: pull to PAINT, push to ERASE, hill to SPRAY, flattening
		// to BLUR and sharpness to SHARPEN.
		tools = new PaintTool[5];
		tools[0] = new PaintTool(this, Painter.Tool.PAINT, rightBin, Translator.Get("Pull tool"), styles.labelFont);
		tools[1] = new PaintTool(this, Painter.Tool.ERASE, rightBin, Translator.Get("Push tool"), styles.labelFont);
		tools[2] = new PaintTool(this, Painter.Tool.SPRAY, rightBin, Translator.Get("Hill tool"), styles.labelFont);
		tools[3] = new PaintTool(this, Painter.Tool.BLUR, rightBin, Translator.Get("Flattening tool"), styles.labelFont);
		tools[4] = new PaintTool(this, Painter.Tool.SHARPEN, rightBin, Translator.Get("Sharpness tool"), styles.labelFont);

		for (int i = 0; i < tools.Length; i++) {
			tools[i].size = DEFAULT_BRUSH_SIZE;
			tools[i].opacity = DEFAULT_BRUSH_OPACITY;
		}
		
		activatedTool = tools[0];
		
		sizeSlider.BindChangeEvent(OnSizeSliderChanged);
		opacitySlider.BindChangeEvent(OnOpacitySliderChanged);

		for (int i = 0; i < tools.Length; i++) {
			toolButtons[i].BindActivationEvent(tools[i].OnActivation);
		}
		
		// Starts disabled until OnActivation.
		Disable();
	}
	
	/// <summary>
	/// Setting the flag to false calls StudioManager.studio.UpdateHeights once; setting it to true
	/// only stores the flag.
	/// </summary>
	public override bool isManipulating {
		get { return _isManipulating; }
		set {
			_isManipulating = value;
			if (!_isManipulating) {
				StudioManager.studio.UpdateHeights();
			}
		}
	}
	
	/// <summary>
	/// The first call builds the Painter on the heightmap and seeds the size and force into it and
	/// the active tool, and later calls retarget the canvas. In both cases the map's terrain
	/// receives the heightmap and rebuilds its mesh.
	/// </summary>
	public override void OpenActiveSoundfield() {
		if (painter == null) {
			painter = new Painter(
				Global.activeSoundfield.heightmap,
				styles.brushTexture
				);
			brushDisplay.texture = painter.brushPreview;
			OnSizeSliderChanged(DEFAULT_BRUSH_SIZE);
			// The slider starts at InverseLerp of 0.5, which maps back to the tools' opacity 0.5.
			OnOpacitySliderChanged(opacitySlider.value);
		} else {
			painter.canvas = Global.activeSoundfield.heightmap;
		}
		
		studio.map.guiTerrain.heightmap = Global.activeSoundfield.heightmap;
		studio.map.guiTerrain.UpdateMesh();
	}
	
	/// <summary>
	/// Resets the map's terrain when the soundfield closes.
	/// </summary>
	public override void CloseActiveSoundfield() {
		studio.map.guiTerrain.Reset();
	}
	
	public override void OnActivation() {
		this.Show();
		brushDisplay.Show();
		
		ShowAppropriateToolLabel();
		
		// The heightmap itself is shown as the terrain texture while sculpting.
		studio.map.guiTerrain.texture = Global.activeSoundfield.heightmap;
		
		this.Enable();
		
		studio.OnInspectorActivated(this);
	}
	
	/// <summary>
	/// Activation shows only the active tool's label, while deactivation hides every tool label.
	/// </summary>
	public override void OnDeactivation() {
		this.Hide();
		brushDisplay.Hide();
		
		for (int i = 0; i < tools.Length; i++) {
			tools[i].label.Hide();
		}
	}
	
	public override void RefocusStudio() {
		ShowAppropriateToolLabel();
	}
	
	/// <summary>
	/// Strokes at the mouse's terrain UV each frame while manipulating, which needs the Painter
	/// that OpenActiveSoundfield creates.
	/// </summary>
	public override void Update() {
		if (_isManipulating) {
			Vector3 worldPosition = StudioManager.studio.map.Screen2TerrainPosition(new Vect2(Input.mousePosition));
			Vect2 uvPosition = StudioMap.World2TerrainUV(worldPosition);

			painter.Stroke(uvPosition);
		}
	}
	
	/// <summary>
	/// The right side takes whatever width remains after the left column and the separator.
	/// </summary>
	public override void UpdateRect(PixelRect newRect) {
		this.width = newRect.width;
		
		rightBin.width = width - leftBin.width - UI_PANEL_SEPARATION;
		rightPanel.width = rightBin.width;
		rightPanelInnerShadow.width = rightBin.width;
		rightDimmer.width = rightPanel.width;
		
		brushDisplay.UpdatePosition();
	}
	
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
	/// Loads the tool's size and opacity into the sliders and the Painter and sets the brush mode;
	/// height tools involve no color.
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
		
		// Updated last, so the previous tool stays current until this line.
		activatedTool = tool;
	}
	
	/// <summary>
	/// Keeps the tool's size and the Painter's brush size equal.
	/// </summary>
	private void OnSizeSliderChanged(float value) {
		activatedTool.size = value;
		painter.brushSize = value;
	}
	
	private void OnOpacitySliderChanged(float value) {
		// Inverse of the InverseLerp used when a tool is loaded: slider 0 gives BRUSH_OPACITY_MIN
		// and slider 1 gives full force.
		value = Mathf.Lerp(BRUSH_OPACITY_MIN, 1.0f, value);
		activatedTool.opacity = value;
		painter.factor = value;
	}
}
