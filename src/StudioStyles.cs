/*
 * Builds the Nano styles for the studio GUI from textures assigned in the inspector. The style
 * fields are assigned only here, so Init must run before they are read. Some styles are shared
 * instances rather than copies: buttonSmallStyle doubles as the slider handle, and one indicator
 * style serves both sliders. The scroll bar style is reachable only through windowStyle.
 * Three-texture arrays are read by index as idle, excited and active, so each needs at least three
 * entries.
 */
using UnityEngine;

public class StudioStyles : MonoBehaviour {
    
    public Texture2D[] buttonSmallTextures;
    public Texture2D[] buttonMediumTextures;
    public Texture2D[] buttonLargeTextures;
    public Texture2D mainIcon;
    public Texture2D[] mapIcons;
    public Texture2D[] cursorIcons;
    public Texture2D[] heightToolIcons;
    public Texture2D[] paintToolIcons;
    public Texture2D panelTexture;
    public Texture2D innerShadowTexture;
    public Texture2D scrollBackground;
    public Texture2D[] scrollHandleTextures;
    public Texture2D waveBackgorundTexture;
    public Texture2D seperatorTexture;
    public Texture2D playheadTexture;
    public Texture2D sliderBackgroundTexture;
    public Texture2D sliderIndicatorTexture;
    public Texture2D[] sliderHandleLeftTextures;
    public Texture2D[] sliderHandleRightTextures;
    public Texture2D whiteTexture;
    public Texture2D greyTexture;
    public Texture2D brushTexture;
    public Texture2D checkersTexture;
    public Texture2D colorWheelTexture;
    public Texture2D colorWheelLocatorTexture;
    public Texture2D dialogBackgroundTexture;

    public Font headerFont;
    public Font labelFont;
    public Font tinyFont;

    public NanoButtonStyle buttonSmallStyle;
    public NanoButtonStyle buttonMediumStyle;
    public NanoButtonStyle buttonLargeStyle;
    public NanoButtonStyle buttonSmallLongStyle;
    public NanoSliderStyle sliderStyle;
    public NanoRangeSliderStyle rangeSliderStyle;
    public NanoStyle mainIconStyle;
    public NanoStyle[] mapIconStyles;
    public NanoStyle[] heightToolIconStyles;
    public NanoStyle[] paintToolIconStyles;
    public NanoStyle[] cursorIconStyles;
    public NanoStyle innerShadowStyle;
    public NanoStyle panelStyle;
    public NanoWindowStyle windowStyle;
    public NanoStyle waveBackgroundStyle;
    public NanoStyle seperatorStyle;
    public NanoStyle playheadStyle;
    public NanoStyle blackOverlayStyle;
    public NanoStyle blueStyle;
    public NanoStyle whiteStyle;
    public NanoStyle greyOverlayStyle;
    public NanoStyle checkersStyle;
    public NanoColorWheelStyle colorWheelStyle;
    public NanoBoxStyle dialogBoxStyle;

    public void Init() {
        buttonSmallStyle = Nano.AtlasButtonStyle();
        // SetTextures fills the button's states from the whole array at once. The handle styles
        // below set each state's texture by hand instead.
        buttonSmallStyle.SetTextures(buttonSmallTextures);
        buttonMediumStyle = Nano.AtlasButtonStyle();
        buttonMediumStyle.SetTextures(buttonMediumTextures);
        buttonLargeStyle = Nano.AtlasButtonStyle();
        buttonLargeStyle.SetTextures(buttonLargeTextures);
        buttonSmallLongStyle = Nano.AtlasButtonStyle();
        buttonSmallLongStyle.SetTextures(buttonSmallTextures);
        // The long variant reuses the small button textures and differs only in these four border
        // values.
        buttonSmallLongStyle.borders = new int[] { 0, 12, 0, 13 };

        var indicatorStyle = Nano.AtlasStyle(sliderIndicatorTexture);
        indicatorStyle.offset = new PixelVect2(1, 1);
        // indicatorStyle is assigned to both sliderStyle and rangeSliderStyle below, so a change
        // to it shows in both sliders.
        indicatorStyle.borders = new int[] { 0, 12, 0, 12 };

        sliderStyle = Nano.AtlasSliderStyle();
        sliderStyle.idle.texture = sliderBackgroundTexture;
        sliderStyle.borders = new int[] { 0, 12, 0, 13 };
        // The handle is the same object as buttonSmallStyle, so changing the slider handle also
        // changes every small button.
        sliderStyle.handle = buttonSmallStyle;
        sliderStyle.indicator = indicatorStyle;

        var leftHandleStyle = Nano.AtlasButtonStyle();
        // Indices 0, 1 and 2 fill the idle, excited and active states. An array with fewer than
        // three textures throws here.
        leftHandleStyle.idle.texture = sliderHandleLeftTextures[0];
        leftHandleStyle.excited.texture = sliderHandleLeftTextures[1];
        leftHandleStyle.active.texture = sliderHandleLeftTextures[2];

        var rightHandleStyle = Nano.AtlasButtonStyle();
        rightHandleStyle.idle.texture = sliderHandleRightTextures[0];
        rightHandleStyle.excited.texture = sliderHandleRightTextures[1];
        rightHandleStyle.active.texture = sliderHandleRightTextures[2];

        rangeSliderStyle = Nano.AtlasRangeSliderStyle();
        rangeSliderStyle.idle.texture = sliderBackgroundTexture;
        rangeSliderStyle.borders = new int[] { 0, 12, 0, 13 };
        rangeSliderStyle.handleLeft = leftHandleStyle;
        rangeSliderStyle.handleRight = rightHandleStyle;
        rangeSliderStyle.indicator = indicatorStyle;

        mainIconStyle = Nano.AtlasStyle(mainIcon);

        // Each icon style array matches its texture array in length and order, so an icon's index
        // means the same in both. An empty texture array gives an empty style array.
        mapIconStyles = new NanoStyle[mapIcons.Length];
        for (int i = 0; i < mapIcons.Length; i++) {
            mapIconStyles[i] = Nano.AtlasStyle(mapIcons[i]);
        }

        heightToolIconStyles = new NanoStyle[heightToolIcons.Length];
        for (int i = 0; i < heightToolIconStyles.Length; i++) {
            heightToolIconStyles[i] = Nano.AtlasStyle(heightToolIcons[i]);
        }

        paintToolIconStyles = new NanoStyle[paintToolIcons.Length];
        for (int i = 0; i < paintToolIconStyles.Length; i++) {
            paintToolIconStyles[i] = Nano.AtlasStyle(paintToolIcons[i]);
        }

        cursorIconStyles = new NanoStyle[cursorIcons.Length];
        for (int i = 0; i < cursorIcons.Length; i++) {
            cursorIconStyles[i] = Nano.AtlasStyle(cursorIcons[i]);
        }

        panelStyle = Nano.AtlasStyle(panelTexture);
        panelStyle.borders = new int[] { 10, 10, 10, 10 };

        innerShadowStyle = Nano.AtlasStyle(innerShadowTexture);
        // The inner shadow uses 14 on every side, against 10 for the panel, window and dialog
        // styles.
        innerShadowStyle.borders = new int[] { 14, 14, 14, 14 };

        var scrollHandleStyle = Nano.AtlasButtonStyle();
        scrollHandleStyle.idle.texture = scrollHandleTextures[0];
        scrollHandleStyle.excited.texture = scrollHandleTextures[1];
        scrollHandleStyle.active.texture = scrollHandleTextures[2];
        // The scroll handle's non-zero borders sit in the first and third positions. The
        // horizontal slider styles use the second and fourth.
        scrollHandleStyle.borders = new int[] { 16, 0, 16, 0 };

        // No field keeps this style. windowStyle.scroll is its only reference.
        var scrollBarStyle = Nano.AtlasSliderStyle();
        scrollBarStyle.idle.texture = scrollBackground;
        scrollBarStyle.borders = new int[] { 5, 0, 5, 0 };
        scrollBarStyle.handle = scrollHandleStyle;

        windowStyle = Nano.AtlasWindowStyle();
        // panelTexture also backs panelStyle, with the same borders of 10.
        windowStyle.idle.texture = panelTexture;
        windowStyle.borders = new int[] { 10, 10, 10, 10 };
        windowStyle.scroll = scrollBarStyle;

        waveBackgroundStyle = Nano.AtlasStyle(waveBackgorundTexture);
        // Only the horizontal stretch flag is set here. The overlay styles below set both flags.
        waveBackgroundStyle.stretchHorizontally = true;

        seperatorStyle = Nano.AtlasStyle(seperatorTexture);
        playheadStyle = Nano.AtlasStyle(playheadTexture);
        // The black overlay, white and blue styles all start from whiteTexture and differ only in
        // tint. The black tint carries 0.4 alpha.
        blackOverlayStyle = Nano.AtlasStyle(whiteTexture);
        blackOverlayStyle.mainTextureTint = new Color(0, 0, 0, 0.4f);
        blackOverlayStyle.stretchHorizontally = true;
        blackOverlayStyle.stretchVertically = true;
        whiteStyle = Nano.AtlasStyle(whiteTexture);
        whiteStyle.stretchHorizontally = true;
        whiteStyle.stretchVertically = true;
        blueStyle = Nano.AtlasStyle(whiteTexture);
        blueStyle.mainTextureTint = new Color(0, 0, 1, 1);
        blueStyle.stretchHorizontally = true;
        blueStyle.stretchVertically = true;
        greyOverlayStyle = Nano.AtlasStyle(greyTexture);
        // The white tint leaves the colour channels at full and takes the alpha down to 0.4.
        greyOverlayStyle.mainTextureTint = new Color(1.0f, 1.0f, 1.0f, 0.4f);
        greyOverlayStyle.stretchHorizontally = true;
        greyOverlayStyle.stretchVertically = true;

        checkersStyle = Nano.AtlasStyle(checkersTexture);

        colorWheelStyle = Nano.AtlasColorWheelStyle();
        // The colour wheel and dialog box take their images through mainTexture after creation,
        // unlike the atlas styles, which get theirs from the factory argument.
        colorWheelStyle.mainTexture = colorWheelTexture;
        var colorWheelLocatorStyle = Nano.AtlasStyle(colorWheelLocatorTexture);
        colorWheelStyle.locator = colorWheelLocatorStyle;

        dialogBoxStyle = Nano.AtlasBoxStyle();
        dialogBoxStyle.mainTexture = dialogBackgroundTexture;
        dialogBoxStyle.borders = new int[] { 10, 10, 10, 10 };
    }
}
