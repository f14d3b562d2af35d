/*
 * Builds a showcase of Nano controls once, in Start. It first sets up styles from the assigned
 * textures, then creates a box with labels, a text field and buttons of each kind in one bin.
 * Sliders and a range slider go in a second bin, a scrolling window holds a stack of images, and a
 * color wheel is driven by three vertical sliders. Most controls report through bound callbacks
 * that only log. The three wheel sliders instead write brightness, saturation and hue into
 * colorSelector, and Update paints a swatch of the resulting color each frame. OnGUI adds one
 * Unity GUI label for comparison with Nano's labels.
 */
using UnityEngine;

public class NanoGUITest : MonoBehaviour {
	/// <summary>
	/// Read at indices 0 to 5, one texture per button state, so it needs at least six entries.
	/// </summary>
	public Texture2D[] button24pxTextures;
	public Texture2D sliderBackground;
	public Texture2D sliderIndicator;
	/// <summary>
	/// This array and the next two are read only at indices 0 to 2, so each needs at least three
	/// entries.
	/// </summary>
	public Texture2D[] sliderHandleLeftTextures;
	public Texture2D[] sliderHandleRightTextures;
	public Texture2D scrollBackground;
	public Texture2D[] scrollHandleTextures;
	public Texture2D panelBackground;
	public Texture2D testImage;
	public Texture2D colorWheel;
	public Texture2D colorWheelLocator;
	public GUIStyle style;
	public GUIStyle defaultStyle;
	private NanoStyle[] styles;
	private NanoColorWheel colorSelector;
	/// <summary>
	/// Assigned twice in Start. After Start it refers to the scrolling window created later, not
	/// the first one.
	/// </summary>
	private NanoWindow window;
	
	private void Start()
	{
		// Done first, before any label or text field below is created.
		Nano.defaultFont = defaultStyle.font;
		Nano.defaultFontSize = 12;

		NanoBoxStyle boxStyle1 = Nano.AtlasBoxStyle();
		boxStyle1.idle.texture = panelBackground;
		boxStyle1.idle.tint = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		boxStyle1.borders = new int[]{10,10,10,10};
		
		NanoButtonStyle buttonStyle1 = Nano.AtlasButtonStyle();
		buttonStyle1.name = "button24pxStyle";
		buttonStyle1.idle.texture = button24pxTextures[0];
		buttonStyle1.excited.texture = button24pxTextures[1];
		buttonStyle1.pressed.texture = button24pxTextures[2];
		buttonStyle1.active.texture = button24pxTextures[3];
		buttonStyle1.activeExcited.texture = button24pxTextures[4];
		buttonStyle1.activePressed.texture = button24pxTextures[5];
		
		// customButtonStyle starts from buttonStyle1 through Copy, then overrides its name,
		// borders and two text colors. It is used for the wide labeled buttons.
		NanoButtonStyle customButtonStyle = buttonStyle1.Copy();
		customButtonStyle.name = "longButton24pxStyle";
		customButtonStyle.borders = new int[]{0, 12, 0, 13};
		customButtonStyle.textColorIdle = Color.yellow;
		customButtonStyle.textColorExcited = Color.cyan;
		
		// Horizontal pieces set nonzero borders in the second and fourth entries, while vertical
		// pieces use the first and third.
		NanoStyle horizontalSliderIndicatorStyle = Nano.AtlasStyle(sliderIndicator);
		horizontalSliderIndicatorStyle.offset = new PixelVect2(1, 1);
		horizontalSliderIndicatorStyle.borders = new int[]{0,12,0,12};
		
		NanoSliderStyle horizontalSliderStyle = Nano.AtlasSliderStyle();
		horizontalSliderStyle.idle.texture = sliderBackground;
		horizontalSliderStyle.borders = new int[]{0, 12, 0, 13};
		// buttonStyle1 serves both as the small icon buttons' style and as the handle of both
		// single-value slider styles.
		horizontalSliderStyle.handle = buttonStyle1;
		horizontalSliderStyle.indicator = horizontalSliderIndicatorStyle;
		
		NanoStyle verticalSliderIndicatorStyle = Nano.AtlasStyle(sliderIndicator);
		verticalSliderIndicatorStyle.offset = new PixelVect2(1, -2);
		verticalSliderIndicatorStyle.borders = new int[]{10,0,10,0};
		
		NanoSliderStyle verticalSliderStyle = Nano.AtlasSliderStyle();
		verticalSliderStyle.mainTexture = sliderBackground;
		verticalSliderStyle.borders = new int[]{12, 0, 12, 0};
		verticalSliderStyle.handle = buttonStyle1;
		verticalSliderStyle.indicator = verticalSliderIndicatorStyle;
		
		NanoButtonStyle sliderHandleLeftStyle = Nano.AtlasButtonStyle();
		sliderHandleLeftStyle.idle.texture = sliderHandleLeftTextures[0];
		sliderHandleLeftStyle.excited.texture = sliderHandleLeftTextures[1];
		sliderHandleLeftStyle.active.texture = sliderHandleLeftTextures[2];
		
		NanoButtonStyle sliderHandleRightStyle = Nano.AtlasButtonStyle();
		sliderHandleRightStyle.idle.texture = sliderHandleRightTextures[0];
		sliderHandleRightStyle.excited.texture = sliderHandleRightTextures[1];
		sliderHandleRightStyle.active.texture = sliderHandleRightTextures[2];
		NanoRangeSliderStyle horizontalRangeSliderStyle = Nano.AtlasRangeSliderStyle();
		horizontalRangeSliderStyle.idle.texture = sliderBackground;
		horizontalRangeSliderStyle.borders = new int[]{ 0, 12, 0, 13 };
		horizontalRangeSliderStyle.handleLeft = sliderHandleLeftStyle;
		horizontalRangeSliderStyle.handleRight = sliderHandleRightStyle;
		horizontalRangeSliderStyle.indicator = horizontalSliderIndicatorStyle;
		
		NanoStyle imageStyle = Nano.AtlasStyle(testImage);
		
		NanoButtonStyle scrollHandleStyle = Nano.AtlasButtonStyle();
		scrollHandleStyle.idle.texture = scrollHandleTextures[0];
		scrollHandleStyle.excited.texture = scrollHandleTextures[1];
		scrollHandleStyle.active.texture = scrollHandleTextures[2];
		
		NanoSliderStyle scrollStyle = Nano.AtlasSliderStyle();
		scrollStyle.idle.texture = scrollBackground;
		scrollStyle.borders = new int[]{5, 0, 5, 0};
		scrollStyle.handle = scrollHandleStyle;
		
		NanoWindowStyle windowStyle = Nano.AtlasWindowStyle();
		windowStyle.idle.texture = panelBackground;
		windowStyle.borders = new int[]{10,10,10,10};
		windowStyle.scroll = scrollStyle;
		
		NanoColorWheelStyle colorWheelStyle = Nano.AtlasColorWheelStyle();
		colorWheelStyle.mainTexture = colorWheel;
		NanoStyle colorWheelLocatorStyle = Nano.AtlasStyle(colorWheelLocator);
		colorWheelStyle.locator = colorWheelLocatorStyle;

		// This first window has zero width and height.
		window = Nano.Window(new PixelRect(20, 20, 0, 0), windowStyle);

		NanoBox box = Nano.Box(new PixelRect(40, 20, 300, 80), boxStyle1);

		Nano.AtlasLabel(box, new PixelVect2(10, 30), "this is a label rendered by Nano (static)");
		Nano.Label(box, new PixelVect2(10, 45), "this is a label rendered by Nano (dynamic)");
		
		Nano.AtlasLabel(new PixelVect2(400, 60), "Big Text", style.font);
		Nano.TextField(new PixelRect(400, 20, 100, 30), "text field!", 30);
		
		NanoBin bin1 = Nano.Bin(new PixelRect(20, 100, 180, 200));
		// Each row in bin1 pairs a 25×25 icon button, bound to logging callbacks, with a 100-wide
		// labeled button of the same kind that has no binding. Rows sit 40 px apart at y 20, 60,
		// 100 and 140, and the last ends at 165, inside the bin's height of 200.
		NanoButton nb1 = Nano.Button(bin1, new PixelRect(20, 20, 25, 25), buttonStyle1);
		nb1.BindActivationEvent(new NanoAction(ButtonActivation));
		
		Nano.Button(bin1, new PixelRect(60, 20, 100, 25), customButtonStyle, "bang button");
		
		NanoButton hold1 = Nano.HoldButton(bin1, new PixelRect(20, 60, 25, 25), buttonStyle1);
		hold1.BindActivationEvent(new NanoAction(HoldButtonActivation));
		hold1.BindDeactivationEvent(new NanoAction(HoldButtonDeactivation));
		Nano.HoldButton(bin1, new PixelRect(60, 60, 100, 25), customButtonStyle, "hold button");
		
		NanoButton toggle1 = Nano.ToggleButton(bin1, new PixelRect(20, 100, 25, 25), buttonStyle1);
		toggle1.BindActivationEvent(new NanoAction(ToggleButtonActivation));
		toggle1.BindDeactivationEvent(new NanoAction(ToggleButtonDeactivation));
		Nano.ToggleButton(bin1, new PixelRect(60, 100, 100, 25), customButtonStyle, "toggle button");
		
		NanoRadioButton radio1 = Nano.RadioButton(bin1, new PixelRect(20, 140, 25, 25), buttonStyle1);
		radio1.BindActivationEvent(new NanoAction(RadioButton1Activation));
		radio1.BindDeactivationEvent(new NanoAction(RadioButton1Deactivation));
		Nano.RadioButton(bin1, new PixelRect(60, 140, 100, 25), customButtonStyle, "radio button");
		
		NanoBin bin2 = Nano.Bin(new PixelRect(220, 100, 250, 120));
		NanoSlider slider1 = Nano.Slider(bin2, new PixelRect(20, 20, 160, 25), horizontalSliderStyle);
		slider1.BindChangeEvent(new NanoValue(SliderChange));
		// The starting value is set after the change event is bound.
		slider1.value = 0.5f;
		
		NanoRangeSlider rangeSlider1 = Nano.RangeSlider(bin2, new PixelRect(20, 60, 160, 25), horizontalRangeSliderStyle);
		rangeSlider1.BindChangeEvent(new NanoRange(RangeSliderChange));
		// The range starts at 0.3 to 0.7 and reports changes to RangeSliderChange as a min and max
		// pair.
		rangeSlider1.SetRange(0.3f, 0.7f);
		
		NanoSlider slider2 = Nano.VerticalSlider(bin2, new PixelRect(200, 20, 25, 70), verticalSliderStyle);
		slider2.value = 0.5f;
		
		window = Nano.Window(new PixelRect(550,200,200,200), windowStyle);
		// The images stack at a 50 px pitch, so the last one ends at 20 + 19×50 + 40 = 1010 px,
		// far below the window's 200 px height.
		for (int i = 0; i < 20; i++) {
			Nano.Image(window, new PixelRect(20, 20+i*50, 160, 40), imageStyle);
		}
		Nano.AtlasLabel(window, new PixelVect2(30,30), "TEST TEXT");
		// Called only after all the images and the label have been added to the window.
		window.FitScrollBar();
		
		// The three sliders to its right feed OnBrightnessChanged, OnSaturationChanged and
		// OnHueChanged, which write into this wheel.
		colorSelector = Nano.ColorWheel(new PixelRect(550, 20, 127, 127), colorWheelStyle);
		NanoSlider brightnessSlider = Nano.VerticalSlider(new PixelRect(850, 20, 25, 70), verticalSliderStyle);
		brightnessSlider.BindChangeEvent(new NanoValue(OnBrightnessChanged));
		NanoSlider saturationSlider = Nano.VerticalSlider(new PixelRect(880, 20, 25, 70), verticalSliderStyle);
		saturationSlider.BindChangeEvent(new NanoValue(OnSaturationChanged));
		NanoSlider hueSlider = Nano.VerticalSlider(new PixelRect(910, 20, 25, 70), verticalSliderStyle);
		hueSlider.BindChangeEvent(new NanoValue(OnHueChanged));
	}
	
	private void Update()
	{
		// Runs every frame, so the 127×127 swatch at x = 700, just right of the wheel, follows
		// colorSelector.color as it changes.
		Draw.NoStroke();
		Draw.Fill(colorSelector.color);
		Draw.Rect(700, 20, 127, 127);
	}
	
	private void OnGUI()
	{
		// Uses defaultStyle, whose font also became Nano.defaultFont in Start.
		GUI.Label(new Rect(50, 33, 400, 60), "this is a label rendered by GUI.Label()", defaultStyle);
	}
	
	private void ButtonActivation()
	{
		Debug.Log("button activation: " + Time.time);
	}
	
	private void HoldButtonActivation()
	{
		Debug.Log("hold button activation: " + Time.time);
	}
	
	private void HoldButtonDeactivation()
	{
		Debug.Log("hold button deactivation: " + Time.time);
	}
	
	private void ToggleButtonActivation()
	{
		Debug.Log("toggle button activation: " + Time.time);
	}
	
	private void ToggleButtonDeactivation()
	{
		Debug.Log("toggle button deactivation: " + Time.time);
	}
	
	private void RadioButton1Activation()
	{
		Debug.Log("radio button 1 activation: " + Time.time);
	}
	
	private void RadioButton1Deactivation()
	{
		Debug.Log("radio button 1 deactivation: " + Time.time);
	}
	
	private void RadioButton2Activation()
	{
		Debug.Log("radio button 2 activation: " + Time.time);
	}
	
	private void RadioButton2Deactivation()
	{
		Debug.Log("radio button 2 deactivation: " + Time.time);
	}
	
	/// <summary>
	/// Bound only to slider1. The vertical slider in bin2 has no change binding.
	/// </summary>
	private void SliderChange(float value)
	{
		Debug.Log("slider: " + value);
	}
	
	private void RangeSliderChange(float min, float max)
	{
		Debug.Log("range slider: " + min + ", " + max);
	}
	
	private void OnBrightnessChanged(float value)
	{
		colorSelector.brightness = value;
	}
	
	private void OnSaturationChanged(float value)
	{
		colorSelector.saturation = value;
	}
	
	/// <summary>
	/// Slider values are scaled to degrees, so 0.25 becomes 90 and 1 becomes 360.
	/// </summary>
	private void OnHueChanged(float value)
	{
		colorSelector.hue = value*360.0f;
	}
}
