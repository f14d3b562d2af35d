/*
 * Edits the active soundfield's sky colormap by painting on it. The left side holds one radio
 * button per paint tool, and the right side holds a brush preview, size, opacity and brightness
 * sliders, and a color wheel. Four PaintTool objects keep each tool's own size, opacity and color.
 * The slider and wheel handlers write into the active tool and into the Painter, and
 * ActivatePaintTool copies a tool's stored values back into the sliders and the painter. The
 * Painter is created on the first OpenActiveSoundfield. Update, while manipulating, projects the
 * mouse onto a horizontal plane at the sky object's height and paints there.
 */
using UnityEngine;
 
public class SkyMapInspector : MapInspector
{
//_________________________________________________________________constants

    private const int CONTROLLER_LABEL_BIN_WIDTH = 65;

//_________________________________________________________________NanoGUI

    NanoBin     leftBin;
    NanoBin     rightBin;
    NanoBin     innerRightBin;
    NanoImage   rightPanel;
    NanoImage   rightPanelInnerShadow;
    
    NanoSlider  sizeSlider;
    NanoSlider  opacitySlider;
    NanoSlider  brightnessSlider;
    NanoFakeImage brushDisplay;
    NanoColorWheel colorWheel;
    NanoLabel   brightnessLabel;
    NanoLabel   colorLabel;

//_________________________________________________________________presentation
    
    StudioStyles styles;
  
//_________________________________________________________________resources

    Painter painter;
    PaintTool[] tools;
    PaintTool activatedTool;

//_________________________________________________________________tmp
    UnityEngine.Plane skyPlane;
//_____________________________________________________________________INIT

    public SkyMapInspector(Studio studio, NanoBin parent, PixelRect relativeRect, StudioStyles styles) : base(parent, relativeRect)
    {
        // Builds every widget, then the four tools, then the event bindings, and ends with
        // Disable(), so the inspector stays non-interactive until OnActivation calls Enable.
        this.studio = studio;
        this.styles = styles;
//______________________________2DGUI

        PixelRect iconRect = new PixelRect(
            0, 
            0, 
            styles.heightToolIconStyles[0].width,
            styles.heightToolIconStyles[0].height);
        // leftBin starts 240 wide but is fitted to its content below, so its final width, which
        // UpdateRect subtracts, comes from the tool buttons.
        leftBin      = new NanoBin(this, new PixelRect(0, 0, 240, height));
        
        
        Nano.AtlasLabel(leftBin, Translator.Get("Sky color tools"), styles.labelFont);
        
        NanoBin toolIconBin = Nano.Bin(leftBin, new PixelRect(0, 23, 24, 40));
        
        // There is one radio button per icon style. The binding loop further down indexes this
        // array up to tools.Length, so there must be at least as many icon styles as tools, and
        // button i drives tools[i].
        NanoRadioButton[] toolButtons = new NanoRadioButton[styles.paintToolIconStyles.Length];
        for (int i = 0; i < toolButtons.Length; i++)
        {
            toolButtons[i] = Nano.RadioButton(
                toolIconBin, 
                new PixelRect(0, 0, 40, 40), 
                styles.buttonMediumStyle);
            
            NanoImage icon = Nano.Image(toolButtons[i], iconRect, styles.paintToolIconStyles[i]);
            icon.AlignCenterMiddle();
        }
        
        toolIconBin.LayoutHorizontally(4);
        toolIconBin.FitToContent();
        // Both bins are fitted before the dimmer is made, because the dimmer copies leftBin's
        // width and height when it is created.
        leftBin.FitToContent();

        leftDimmer = Nano.Image(
            leftBin, 
            new PixelRect(0, 0, leftBin.width, leftBin.height),
            styles.greyOverlayStyle);

        leftDimmer.depth += 5;

        // rightBin, rightPanel and the inner shadow start with zero width and only get a real one
        // in UpdateRect.
        rightBin      = Nano.Bin(
            this, 
            new PixelRect(leftBin.xMax + UI_PANEL_SEPARATION, 0, 0, height));


        
        rightPanel  = Nano.Image(
            rightBin, 
            new PixelRect(0, labelHeight, 0, 180),
            styles.panelStyle);
        
        // Copies rightPanel's size, which is still zero wide here; UpdateRect widens it along with
        // the panel.
        rightDimmer = Nano.Image(
            rightPanel, 
            new PixelRect(0, 0, rightPanel.width, rightPanel.height),
            styles.greyOverlayStyle);

        rightDimmer.depth += 8;
        
        rightPanelInnerShadow = Nano.Image(
            rightPanel, 
            new PixelRect(0, 0, 0, 180),
            styles.innerShadowStyle);

        // At +10 the shadow is at a higher depth than the dimmer's +8.
        rightPanelInnerShadow.depth += 10;
        
        NanoImage checkersBackground = Nano.Image(
            rightPanel, 
            new PixelRect(0, 0, 180, 180), 
            styles.checkersStyle);

        // The brush preview shares the checkers' 180 by 180 square and has no texture until
        // OpenActiveSoundfield hands it painter.brushPreview.
        brushDisplay = Nano.FakeImage(
            rightPanel, 
            new PixelRect(0, 0, 180, 180), 
            null);

        Nano.Image(
            rightPanel, 
            new PixelRect(checkersBackground.xMax, 0, 4, 180), 
            styles.seperatorStyle);

        innerRightBin = Nano.Bin(
            rightPanel, 
            new PixelRect(checkersBackground.xMax + UI_PANEL_SEPARATION, 0, 295, 180));

        NanoBin layoutController = Nano.Bin(
            innerRightBin, 
            new PixelRect(0, 0, CONTROLLER_LABEL_BIN_WIDTH, 180));
        
        NanoLabel sizeLabel       = Nano.AtlasLabel(layoutController, Translator.Get("Size"));
        NanoLabel opacityLabel    = Nano.AtlasLabel(layoutController, Translator.Get("Opacity"));
        this.brightnessLabel = Nano.AtlasLabel(layoutController, Translator.Get("Brightness"));

        sizeLabel.AlignRight();
        opacityLabel.AlignRight();
        brightnessLabel.AlignRight();

        // Labels and sliders are both laid out with the value 29, so label row n pairs with slider
        // n: Size, Opacity, Brightness.
        layoutController.LayoutVertically(29, ignoreHeight: true);

        NanoBin layoutSlider = Nano.Bin(
            innerRightBin, 
            new PixelRect(layoutController.xMax + UI_PANEL_SEPARATION, 0, 220, 180));

        sizeSlider       = Nano.Slider(
            layoutSlider, 
            new PixelRect(0, 0, 220, 25), 
            styles.sliderStyle, 
            DEFAULT_BRUSH_SIZE);

        // The slider holds a 0..1 position; InverseLerp turns the default opacity into that
        // position, the reverse of the Lerp in OnOpacitySliderChanged.
        opacitySlider    = Nano.Slider(
            layoutSlider, 
            new PixelRect(0, 0, 220, 25), 
            styles.sliderStyle, 
            Mathf.InverseLerp(BRUSH_OPACITY_MIN, 1f, DEFAULT_BRUSH_OPACITY));

        brightnessSlider = Nano.Slider(
            layoutSlider, 
            new PixelRect(0, 0, 220, 25), 
            styles.sliderStyle, 
            DEFAULT_BRUSH_BRIGHTNESS);

        layoutSlider.LayoutVertically(29, ignoreHeight: true);
        layoutSlider.FitToContent();
        
        colorLabel = Nano.AtlasLabel(innerRightBin, 
            new PixelVect2(layoutSlider.xMax + 30, 0), 
            Translator.Get("Color"));

        

        colorWheel = Nano.ColorWheel(
            innerRightBin, 
            new PixelRect(
                layoutSlider.xMax + 50, 
                0, 
                styles.colorWheelStyle.width, 
                styles.colorWheelStyle.height),
            styles.colorWheelStyle);

        // The label column takes the slider column's fitted height before innerRightBin is fitted
        // and vertically centred, and then the labels get their (0, 6) layout offset.
        layoutController.height = layoutSlider.height;

        innerRightBin.FitToContent();
        innerRightBin.AlignMiddle();

        layoutController.LayoutOffset(new PixelVect2(0, 6));
//_________________________________________________________________model init
        
        tools = new PaintTool[4];
        // Tool order matches icon order, since the loop below binds button i to tools[i].
        tools[0] = new PaintTool(this, Painter.Tool.PAINT,   rightBin, Translator.Get("Pen tool"),  styles.labelFont);
        tools[1] = new PaintTool(this, Painter.Tool.SPRAY,   rightBin, Translator.Get("Spray tool"), styles.labelFont);
        tools[2] = new PaintTool(this, Painter.Tool.BLUR,    rightBin, Translator.Get("Smudge tool"), styles.labelFont);
        tools[3] = new PaintTool(this, Painter.Tool.SHARPEN, rightBin, Translator.Get("Contrast tool"), styles.labelFont);

        for (int i = 0; i < tools.Length; i++)
        {
            // Only size and opacity get defaults; a tool's color stays as PaintTool sets it until
            // the wheel or the brightness slider writes one.
            tools[i].size    = DEFAULT_BRUSH_SIZE;
            tools[i].opacity = DEFAULT_BRUSH_OPACITY;
        }

        activatedTool = tools[0];

        // These handlers write to painter, which exists only after OpenActiveSoundfield has run.
        sizeSlider.BindChangeEvent(new NanoValue(OnSizeSliderChanged));
        opacitySlider.BindChangeEvent(new NanoValue(OnOpacitySliderChanged));
        brightnessSlider.BindChangeEvent(new NanoValue(OnBrightnessSliderChanged));
        
        for (int i = 0; i < tools.Length; i++)
        {
            toolButtons[i].BindActivationEvent(new NanoAction(tools[i].OnActivation));
        }

        colorWheel.BindChangeEvent(new NanoColorDelegate(OnColorChange));

        // Builds a horizontal plane, with its normal pointing up, through the sky object's
        // position. It is taken once here, and Update intersects the mouse rays with it.
        skyPlane = new UnityEngine.Plane(Vector3.up, studio.map.skyObject.transform.position);

        Disable();
    }

//____________________________________________________________________UPDATE
    
    public override bool isManipulating
    {
        get
        {
            // Plain wrapper over _isManipulating; Update reads the field directly to decide
            // whether to paint.
            return _isManipulating;
        }
        set
        {
            _isManipulating = value;
        }
    }

//___________________________________________________________INTERACTION
    
    public override void OpenActiveSoundfield()
    {
        if (painter == null)
        {
            // The first open creates the painter on the active colormap and gives the preview its
            // texture. The three calls after it push the default size, the slider's current
            // opacity and the default brightness into both the active tool and the painter.
            painter = new Painter(Global.activeSoundfield.skyColormap, styles.brushTexture);
            brushDisplay.texture = painter.brushPreview;

            OnSizeSliderChanged(DEFAULT_BRUSH_SIZE);
            OnOpacitySliderChanged(opacitySlider.value);
            OnBrightnessSliderChanged(DEFAULT_BRUSH_BRIGHTNESS);
        }
        else
        {
            // Later opens keep the brush settings and only retarget the painter at the new
            // soundfield's colormap.
            painter.canvas = Global.activeSoundfield.skyColormap;
        }
    }

    public override void CloseActiveSoundfield()
    {
    }

    public override void OnActivation()
    {
        // Shows the panel and the active tool's label and restores the default map texture. It
        // then turns the sky object's renderer on with the active colormap as its texture and
        // raises the orbiter offset to the sky object's height.
        Show();
        brushDisplay.Show();
        ShowAppropriateToolLabel();
        studio.map.guiTerrain.texture = studio.map.defaultMapTexture;

        //HACK
        studio.map.skyObject.GetComponent<Renderer>().enabled = true;
        studio.map.skyObject.GetComponent<Renderer>().material.mainTexture = Global.activeSoundfield.skyColormap;
        studio.map.orbiter.offset = Vector3.up * studio.map.skyObject.transform.position.y;

        // The wheel is reloaded from the active tool, so the color chosen before the last
        // deactivation comes back.
        colorWheel.color = activatedTool.color;

        Enable();

        studio.OnInspectorActivated(this);
    }

    public override void OnDeactivation()
    {
        Hide();
        brushDisplay.Hide();

        //HACK
        studio.map.skyObject.GetComponent<Renderer>().enabled = false;
        // Reverses OnActivation's sky changes: the renderer goes off and the orbiter returns to
        // its default offset.
        studio.map.orbiter.offset = studio.map.orbiter.defaultOffset; 
    }

    //if another tool has acted in the meantime, refocus this one.
    public override void RefocusStudio()
    {
        // Re-shows only the active tool's label and hides the others.
        ShowAppropriateToolLabel();
    }

//____________________________________________________________________DISPLAY
    
    public override void Update()
    {
        if (_isManipulating)
        {
            // While manipulating, each Update casts a ray from the map camera through the mouse
            // position.
            Ray targetRay = StudioManager.mapCamera.ScreenPointToRay(Input.mousePosition);
            
            float delta;
            
            // Raycast returns false when the ray is parallel to the plane or meets it behind the
            // camera, and then nothing is painted. Otherwise delta is the distance along the ray,
            // so origin plus direction times delta is the hit point.
            if (skyPlane.Raycast(targetRay, out delta))
            {
                Vector3 target = targetRay.origin + targetRay.direction * delta;
                Vect2 uv = StudioMap.World2TerrainUV(target);
                // The hit point is turned into a terrain UV and painted there, one stroke per
                // frame.
                painter.Stroke(uv);
            }
        }
    }

    public override void UpdateRect(PixelRect newRect)
    {
        this.width = newRect.width;
        // For example, a new width of 1000 makes rightBin 1000 minus leftBin's fitted width minus
        // UI_PANEL_SEPARATION. The panel, shadow and dimmer copy that width, and the brush preview
        // is repositioned.
        rightBin.width = width - leftBin.width - UI_PANEL_SEPARATION;
        rightPanel.width = rightBin.width;
        rightPanelInnerShadow.width = rightBin.width;
        rightDimmer.width = rightPanel.width;
        brushDisplay.UpdatePosition();
    }

//_________________________________________________________________________GUI

    void ShowAppropriateToolLabel()
    {
        // Afterwards exactly one label is visible, the one belonging to activatedTool.
        for (int i = 0; i < tools.Length; i++)
        {
            if (tools[i] != activatedTool)
            {
                tools[i].label.Hide();
            }
            else
            {
                tools[i].label.Show();
            }
        }
    }

    public override void ActivatePaintTool(PaintTool tool)
    {
        // Hides the previous tool's label; this method does not show the new one.
        if (activatedTool != null)
        {
            activatedTool.label.Hide();
        }

        // Sliders are reloaded from the tool's stored values, with opacity turned back into a 0..1
        // position.
        sizeSlider.value = tool.size;
        opacitySlider.value = Mathf.InverseLerp(BRUSH_OPACITY_MIN, 1f, tool.opacity);

        this.painter.brushSize = tool.size;
        // Unlike the sliders, which hold 0..1, tool.opacity is already in the BRUSH_OPACITY_MIN..1
        // range, so it is turned back into a slider position above and reaches the painter as it is.
        painter.factor = tool.opacity;
        painter.tool = tool.type;
        
        // For BLUR and SHARPEN the brightness and color controls are hidden and painter.color
        // keeps its last value.
        if (tool.type == Painter.Tool.BLUR || tool.type == Painter.Tool.SHARPEN)
        {
            brightnessSlider.Hide();
            brightnessLabel.Hide();
            colorWheel.Hide();
            colorLabel.Hide();
        }
        else
        {
            painter.color = tool.color;

            // The wheel is set first and the brightness slider is then read from it, so the slider
            // shows the brightness held in the tool's color.
            colorWheel.color = tool.color;
            brightnessSlider.value = colorWheel.brightness;
            
            painter.color = tool.color;

            brightnessSlider.Show();
            brightnessLabel.Show();
            colorWheel.Show();
            colorLabel.Show();
        }

        // activatedTool changes only at the end; everything above reads from the tool argument.
        activatedTool = tool;
    }

//_________________________________________________________________INTERACTION

    private void OnSizeSliderChanged(float value)
    {
        activatedTool.size = value;
        painter.brushSize = value;
    }

    private void OnOpacitySliderChanged(float value)
    {
        // Maps the 0..1 slider position onto BRUSH_OPACITY_MIN..1: position 0 gives
        // BRUSH_OPACITY_MIN, 1 gives full opacity, and 0.5 gives the midpoint.
        value = Mathf.Lerp(BRUSH_OPACITY_MIN, 1f, value);

        activatedTool.opacity = value;
        painter.factor = value;
    }

    private void OnBrightnessSliderChanged(float value)
    {
        // Order matters here: the brightness is set on the wheel first, and the wheel's color,
        // which now carries that brightness, is then copied to the tool and the painter.
        this.colorWheel.brightness = value;
        this.activatedTool.color = this.colorWheel.color;
        this.painter.color = this.activatedTool.color;
    }

    private void OnColorChange(Color color)
    {
        // Wheel picks go straight to the painter and the active tool; brightness changes reach
        // them through OnBrightnessSliderChanged.
        painter.color = color;
        activatedTool.color = color;
    }

}
