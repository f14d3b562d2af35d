using UnityEngine;
using System.Collections.Generic;

public class Nano
{
	public const float LINE_HEIGHT_FACTOR = 0.88f;
	public const int LAYER = 10;
	public const string UNFOCUS_CONTROL_NAME = "_";
	
	public static bool dirtyImageAtlasFlag = false;
	public static bool dirtyImagesFlag = false;
	public static bool dirtyLabelAtlasFlag = false;
	public static bool dirtyDynamicLabelsFlag = false;
	
	public static bool debug = false;
	
	private static Nano n;
	private int _defaultFontSize = 12;
	
	private bool _needsUnfocusElement = false;	
	private NanoBin _root = null;
	private NanoRenderBin _rootRenderBin = null;
	private List<NanoRenderBin> _windowRenderBins = null;
	private List<NanoStyle> _atlasStyles = null;
	private List<NanoStyle> _styles = null;
	
	private NanoMono _mono = null;
	
	private NanoImageAtlas _imageAtlas = null;
	private NanoLabelAtlas _labelAtlas = null;
	private NanoLabelPhotographer _labelPhotographer = null;
	
	private NanoMouse _mouse = null;
	
	private Font _defaultFont;
	
	private int _width;
	private int _height;
	private bool _fullscreen;
	private NanoAction OnResize;
	private NanoSwitch OnFullscreen;
	
	private Dictionary<KeyCode, NanoSwitch> KeyEvents;
	private NanoSwitch OnMouseLeft;
	
	public static bool enabled = true;
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="Nano"/> needsUnfocusElement.
	/// </summary>
	public static bool needsUnfocusElement{ get{ return n._needsUnfocusElement; } }
	
	/// <summary>
	/// Gets the width of the GUI.
	/// </summary>
	public static int width{ get{ if( !ok ) Nano.Init(); return n._width; } }
	/// <summary>
	/// Gets the height of the GUI.
	/// </summary>
	public static int height{ get{ if( !ok ) Nano.Init(); return n._height; } }
	
	/// <summary>
	/// Is Nanogui iniciated?
	/// </summary>
	public static bool ok{ get{ return (n != null); } }
	
	/// <summary>
	/// The root bin of the GUI.
	/// </summary>
	public static NanoBin root{ get{if( !ok ) Nano.Init(); return n._root;} }
	
	/// <summary>
	/// The main render bin.
	/// </summary>
	public static NanoRenderBin rootRenderBin{ get{if( !ok ) Nano.Init(); return n._rootRenderBin;} }
	
	/// <summary>
	/// Window render bins.
	/// </summary>
	public static List<NanoRenderBin> windowRenderBins{ get{if( !ok ) Nano.Init(); return n._windowRenderBins;} }
	
	/// <summary>
	/// The list of all default styles.
	/// </summary>
	public static List<NanoStyle> styles{ get{if( !ok ) Nano.Init(); return n._styles;} }
	
	/// <summary>
	/// The list of all atlas styles.
	/// </summary>
	public static List<NanoStyle> atlasStyles{ get{if( !ok ) Nano.Init(); return n._atlasStyles;} }
	
	/// <summary>
	/// Nanogui camera.
	/// </summary>
	public static Camera camera{ get{if( !ok ) Nano.Init(); return n._mono.GetComponent<Camera>();} }
	
	/// <summary>
	/// The image atlas.
	/// </summary>
	public static NanoImageAtlas imageAtlas{ get{if( !ok ) Nano.Init(); return n._imageAtlas;} }
	
	/// <summary>
	/// The label atlas.
	/// </summary>
	public static NanoLabelAtlas labelAtlas{ get{if( !ok ) Nano.Init(); return n._labelAtlas;} }
	
	/// <summary>
	/// The main mono behaviour of Nanogui. Ee careful!
	/// </summary>
	public static NanoMono mono{ get{if( !ok ) Nano.Init(); return n._mono;} }
	
	/// <summary>
	///  The Nano mouse class.
	/// </summary>
	public static NanoMouse mouse{ get{if( !ok ) Nano.Init(); return n._mouse;} }
	
	/// <summary>
	/// Nanogui Unity game object.
	/// </summary>
	public static GameObject gameObject{ get{if( !ok ) Nano.Init(); return n._mono.gameObject;} }
	
	/// <summary>
	/// The default font of Nanogui GUI.
	/// </summary>
	public static Font defaultFont{ get{if( !ok ) Nano.Init(); return n._defaultFont;} set{if( !ok ) Nano.Init(); n._defaultFont = value;} }
	/// <summary>
	/// The default font size of Nanogui GUI.
	/// </summary>
	public static int defaultFontSize{ get{if( !ok ) Nano.Init(); return n._defaultFontSize;} set{if( !ok ) Nano.Init(); n._defaultFontSize = value;} }
	
	/// <summary>
	/// Initializes Nanogui.
	/// </summary>
	public static void Init()
	{
		GameObject nanogui = new GameObject("NanoGUI");
		Nano.Init( nanogui );
	}
	
	public static void Init( GameObject nanoObject )
	{
		// Every call makes a new instance; calling Init again replaces the static instance and
		// adds another camera and NanoMono to the given object.
		n = new Nano();
		
		nanoObject.AddComponent<Camera>();
		n._mono = nanoObject.AddComponent<NanoMono>();
		n._mono.n = n;
		
		// The camera only renders the Nano layer, so GUI objects must live on LAYER for it to see
		// them.
		Nano.camera.cullingMask = 1 << Nano.LAYER;
		// Clearing only depth keeps the game image below and draws the GUI over it.
		Nano.camera.clearFlags = CameraClearFlags.Depth;
		// A depth of 99 makes this camera render after cameras with lower depth.
		Nano.camera.depth = 99f;
		Nano.camera.orthographic = true;
		
		n._width = Screen.width;
		n._height = Screen.height;
		n._fullscreen = Screen.fullScreen;
		
		Debug.Log("Nano: running at " + n._width + "x" + n._height + ", fullscreen: " + n._fullscreen );
		
		// The root bin starts at the screen size; Update resizes it when the screen changes.
		n._root = new NanoBin( null, new PixelRect( 0, 0, n._width, n._height ) );
		n._rootRenderBin = new NanoRenderBin( null );
		n._windowRenderBins = new List<NanoRenderBin>();
		
		n._atlasStyles = new List<NanoStyle>();
		n._styles = new List<NanoStyle>();
		
		n._imageAtlas = new NanoImageAtlas();
		n._labelAtlas = new NanoLabelAtlas();
		// Label textures are rendered under this object's transform.
		n._labelPhotographer = new NanoLabelPhotographer( nanoObject.transform );
		
		n._mouse = new NanoMouse();
		
		n.KeyEvents = new Dictionary<KeyCode, NanoSwitch>();
	}
	
	/// <summary>
	/// Binds to a resize event.
	/// </summary>
	/// <param name='Method'>
	/// Method.
	/// </param>
	public static void BindResizeEvent( NanoAction Method )
	{
		// These bind methods use n without calling Init first, so Nano must already be started
		// before binding.
		n.OnResize += Method;
	}
	
	/// <summary>
	/// Binds to a fullscreen event.
	/// </summary>
	/// <param name='Method'>
	/// Method.
	/// </param>
	public static void BindFullscreenEvent( NanoSwitch Method )
	{
		n.OnFullscreen += Method;
	}
	
	/// <summary>
	/// Binds to a key event.
	/// </summary>
	/// <param name='code'>
	/// Key code.
	/// </param>
	/// <param name='Method'>
	/// Method.
	/// </param>
	public static void BindKeyEvent( KeyCode code, NanoSwitch Method )
	{
		// Several methods may share one key; they are combined into one delegate and called
		// together.
		if( !ok ) Nano.Init();
    	if( n.KeyEvents.ContainsKey( code ) )
    		n.KeyEvents[code] += Method;
    	else
    		n.KeyEvents.Add( code, Method );
	}
	
	/// <summary>
	/// Bind to a mouse left event.
	/// </summary>
	/// <param name='Method'>
	/// Method.
	/// </param>
	public static void BindMouseLeftEvent( NanoSwitch Method )
	{
		n.OnMouseLeft += Method;
	}
	
	/// <summary>
	/// Updates Nanogui. Don't call this method! Its its called by it's mono behaviour.
	/// </summary>
	public void Update()
	{
		// Width and height are compared every frame; the root is resized before resize listeners
		// run so they see the new size.
		if( Screen.width != _width || Screen.height != _height )
		{
			_width = Screen.width;
			_height = Screen.height;
			_root.SetSize( _width, _height );
			
			if( OnResize != null )
				OnResize();
		}
		
		if( _fullscreen != Screen.fullScreen )
		{
			_fullscreen = Screen.fullScreen;
			if( OnFullscreen != null )
				OnFullscreen( _fullscreen );
		}
		
		// Label shots need a font; without a default font the flag stays set and the work is
		// retried on later frames.
		if( dirtyLabelAtlasFlag && _defaultFont != null )
		{
			// Shots are updated for the root and every window render bin before the atlas rebuild,
			// so the rebuild packs up-to-date textures.
			_labelPhotographer.UpdateShots( _rootRenderBin.atlasLabels );
			
			foreach( NanoRenderBin renderBin in _windowRenderBins )
				_labelPhotographer.UpdateShots( renderBin.atlasLabels );
			
			Nano.labelAtlas.Rebuild();
			dirtyLabelAtlasFlag = false;
		}
		
		if( dirtyDynamicLabelsFlag && _defaultFont != null )
		{
			_labelPhotographer.UpdateShots( _rootRenderBin.labels );
			
			foreach( NanoRenderBin renderBin in _windowRenderBins )
				_labelPhotographer.UpdateShots( renderBin.labels );
			
			dirtyDynamicLabelsFlag = false;
		}
		
		// The image atlas is rebuilt before unbuilt styles are rebuilt below.
		if( dirtyImageAtlasFlag )
		{
			Nano.imageAtlas.Rebuild();
			dirtyImageAtlasFlag = false;
		}
		
		if( dirtyImagesFlag )
		{
			// Only styles not yet built are rebuilt, so already built styles are left alone.
			foreach( NanoStyle style in Nano.styles )
				if( !style.isBuilt )
					style.Rebuild();
			
			dirtyImagesFlag = false;
		}
		
		// Depth sorting only runs for render bins that flagged a change.
		if( _rootRenderBin.dirtySorting )
			_rootRenderBin.UpdateDepthSorting();
		
		foreach( NanoRenderBin renderBin in _windowRenderBins )
			if( renderBin.dirtySorting )
				renderBin.UpdateDepthSorting();
		
		
		
		// update mouse
		_mouse.Update();
		
		// update depth
		_root.Update();
		
		// keyboard events
		if( KeyEvents.Count > 0 )
			foreach( KeyValuePair<KeyCode, NanoSwitch> keyEvent in KeyEvents )
			{
				// Key down wins over key up when both happen in the same frame; each bound method
				// gets true on press and false on release.
				if(Input.GetKeyDown(keyEvent.Key))
					keyEvent.Value(true);
				else if(Input.GetKeyUp(keyEvent.Key))
					keyEvent.Value(false);
			}
		
		// Button 0 is the left mouse button; press and release are reported like key events.
		if( OnMouseLeft != null )
		{
			if( Input.GetMouseButtonDown(0) )
				OnMouseLeft(true);
			else if( Input.GetMouseButtonUp(0) )
				OnMouseLeft(false);
		}
	}
	
	/// <summary>
	/// This method is called by it's mono behaviour.
	/// </summary>
	public void OnGUI()
	{
		// update mouse
		_mouse.OnGUI();
	}
	
	
	//
	// Labels
	//
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, PixelVect2.zero, string.Empty, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( string text )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( Nano.n._root, PixelVect2.zero, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( PixelVect2 position, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( Nano.n._root, position, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, PixelVect2.zero, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent, PixelVect2 position, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, position, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, PixelVect2.zero, text, false, 0,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( PixelVect2 position, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( Nano.n._root, position, text, false, 0,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( PixelVect2 position, string text, bool wrap, int width, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( Nano.n._root, position, text, wrap, width,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( PixelVect2 position, string text, bool wrap, int width )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( Nano.n._root, position, text, wrap, width,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent, PixelVect2 position, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, position, text, false, 0,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent, PixelVect2 position, string text, bool wrap, int width, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, position, text, wrap, width,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label
	/// </summary>
	public static NanoDynamicLabel Label( NanoBin parent, PixelVect2 position, string text, bool wrap, int width )
	{
		if( !ok ) Nano.Init();
		return Nano.Label( parent, position, text, wrap, width,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new dynamic label.
	/// </summary>
	/// <param name='text'>Text.</param>
	public static NanoDynamicLabel Label( NanoBin parent, PixelVect2 position, string text, bool wrap, int width, Font font, int fontSize )
	{
		if( !ok ) Nano.Init();
		NanoDynamicLabel nlabel = new NanoDynamicLabel( parent, position, text, wrap, width, font, fontSize );
		return nlabel;
	}
	
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( PixelVect2 position, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( Nano.n._root, position, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( NanoBin parent, PixelVect2 position, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( parent, position, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( NanoBin parent, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( parent, PixelVect2.zero, text, false, 0,
			Nano.n._defaultFont, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel ( PixelVect2 position, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( Nano.n._root, position, text, false, 0,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( PixelVect2 position, string text, Font font, bool wrap, int width )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( Nano.n._root, position, text, wrap, width,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( NanoBin parent, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( parent, PixelVect2.zero, text, false, 0,
			font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( NanoBin parent, PixelVect2 position, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.AtlasLabel( parent, position, text, false, 0, font, Nano.n._defaultFontSize);
	}
	
	/// <summary>
	/// Add a new label thats content is add to the label atlas, more efficient with GUI controls that don't often change their content
	/// </summary>
	public static NanoAtlasLabel AtlasLabel( NanoBin parent, PixelVect2 position, string text, bool wrap, int width, Font font, int fontSize )
	{
		if( !ok ) Nano.Init();
		NanoAtlasLabel nlabel = new NanoAtlasLabel( parent, position, text, wrap, width, font, fontSize );
		return nlabel;
	}
	
	
	/// <summary>
	/// Add a new fake label, for GUI elements that need them but their content will NEVER change
	/// </summary>
	public static NanoFakeLabel FakeLabel( NanoBin parent, PixelRect relativeRect, string text )
	{
		// This overload uses n directly, so Nano must already be started, or a
		// NullReferenceException is thrown.
		return Nano.FakeLabel( parent, relativeRect, text, Nano.n._defaultFont, false );
	}
	
	/// <summary>
	/// Add a new fake label, for GUI elements that need them but their content will NEVER change
	/// </summary>
	public static NanoFakeLabel FakeLabel( NanoBin parent, PixelRect relativeRect, string text, Font font )
	{
		return Nano.FakeLabel( parent, relativeRect, text, font, false );
	}
	
	/// <summary>
	/// Add a new fake label, for GUI elements that need them but their content will NEVER change
	/// </summary>
	///
	/// The font has to fit in the defined relative rect, if it doesn't it won't display. Use a font with a size lower or equal than it's Unity size.
	/// Fake labels are placed in the parent render bin.
	public static NanoFakeLabel FakeLabel( NanoBin parent, PixelRect relativeRect, string text, Font font, bool wordWrap )
	{
		if( !ok ) Nano.Init();
		NanoFakeLabel fakeLabel = new NanoFakeLabel(parent, relativeRect, text, font, wordWrap);
		return fakeLabel;
	}
	
	
	//
	// BINS
	//
	
	/// <summary>
	/// Creates a new NanoBin
	/// </summary>
	///
	/// An invisible node in the GUI used to group objects. The GUI root bin is the parent of top level GUI elements.
	public static NanoBin Bin()
	{
		if( !ok ) Nano.Init();
		return Nano.Bin( Nano.n._root, PixelRect.zero );
	}
	
	/// <summary>
	/// Creates a new NanoBin
	/// </summary>
	///
	/// The relative rect is relative to the parent, when the parent position changes this bin will move aswell.
	public static NanoBin Bin( PixelRect relativeRect )
	{
		if( !ok ) Nano.Init();
		return Nano.Bin( Nano.n._root, relativeRect );
	}
	
	/// <summary>
	/// Creates a new NanoBin
	/// </summary>
	///
	/// It's not 'really' in the GUI hierarchy, but all objects are ordered by their parent bin, when it's destroyed all children will be destroyed aswell. If not given a bin will be the parent of top level GUI elements.
	public static NanoBin Bin( NanoBin parent )
	{
		if( !ok ) Nano.Init();
		return Nano.Bin( parent, PixelRect.zero );
	}
	
	/// <summary>
	/// Creates a new NanoBin
	/// </summary>
	///
	/// All GUI elements in this bin are moved by the defined relative rect.
	public static NanoBin Bin( NanoBin parent, PixelRect relativeRect )
	{
		if( !ok ) Nano.Init();
		NanoBin nbin = new NanoBin( parent, relativeRect );
		return nbin;
	}
	
	
	//
	// IMAGES
	//
	
	/// <summary>
	/// Creates a new NanoImage
	/// </summary>
	public static NanoImage Image( NanoStyle style )
	{
		if( !ok ) Nano.Init();
		// The image takes the style's own width and height at the origin of the root bin.
		return Nano.Image( Nano.n._root, new PixelRect( 0, 0, style.width, style.height ), style );
	}
	
	/// <summary>
	/// Create a new NanoImage.
	/// </summary>
	///
	/// The image position is relative to the parent, if it changes the image will move aswell. If the parent is deactivated or destroyed the image will be deactivated or destroyed aswell.
	public static NanoImage Image( NanoBin parent, NanoStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Image( parent, new PixelRect( 0, 0, style.width, style.height ), style );
	}
	
	/// <summary>
	/// Create a new NanoImage.
	/// </summary>
	///
	/// The image position is relative to the parent, if it changes the image will move aswell. If the parent is deactivated or destroyed the image will be deactivated or destroyed aswell.
	public static NanoImage Image( PixelRect relativeRect, NanoStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Image( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Create a new NanoImage.
	/// </summary>
	///
	/// The image position is relative to the parent, if it changes the image will move aswell. If the parent is deactivated or destroyed the image will be deactivated or destroyed aswell.
	/// If the parent bin is == null the image will be in the top level of the hierarchy.
	/// If the image style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the image style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the image the image is strecthed.
	public static NanoImage Image( NanoBin parent, PixelRect relativeRect, NanoStyle style )
	{
		if( !ok ) Nano.Init();
		
		// A null style only logs a warning; creation still goes on with null.
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
			
		NanoImage nimg = new NanoImage( parent, relativeRect, style );
		return nimg;
	}
	
	/// <summary>
	/// Creates a new NanoFakeImage.
	/// </summary>
	public static NanoFakeImage FakeImage( NanoBin parent, PixelRect relativeRect, Texture2D texture )
	{
		if( !ok ) Nano.Init();
		NanoFakeImage fake = new NanoFakeImage( parent, relativeRect, texture );
		return fake;
	}
	
	//
	// BOXES
	//
	
	/// <summary>
	/// Creates a new NanoBox.
	/// </summary>
	public static NanoBox Box( PixelRect relativeRect, NanoBoxStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Box( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Create a new NanoBox.
	/// </summary>
	///
	/// The boxs position is relative to the parent, if it changes the box will move aswell. If the parent is deactivated or destroyed the box will be deactivated or destroyed aswell.
	/// If the parent bin is == null the box will be in the top level of the hierarchy.
	/// If the box style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the box was created from.
	/// If the box style is not from the atlas the relative rect size determines the size of the box, when it's different to from the texture used to create the box the box is strecthed.
	public static NanoBox Box( NanoBin parent, PixelRect relativeRect, NanoBoxStyle style )
	{
		if( !ok ) Nano.Init();
		
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
			
		NanoBox nbox = new NanoBox( parent, relativeRect, style );
		return nbox;
	}
	
	
	//
	// BUTTONS
	//
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	public static NanoButton Button( PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Button( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
			
		NanoButton nbutton = new NanoButton( parent, relativeRect, style );
		return nbutton;
	}
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.Button( Nano.n._root, relativeRect, style, text, Nano.n._defaultFont, true );
	}
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.Button( parent, relativeRect, style, text, Nano.n._defaultFont, true );
	}
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Button( parent, relativeRect, style, text, font, true );
	}
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( PixelRect relativeRect, NanoButtonStyle style, string text, Font font )
	{
		if( !ok ) Nano.Init();
		return Nano.Button( Nano.n._root, relativeRect, style, text, font, true );
	}
	
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text, bool staticLabel )
	{
		if( !ok ) Nano.Init();
		return Nano.Button( parent, relativeRect, style, text, Nano.n._defaultFont, staticLabel );
	}
		
	/// <summary>
	/// Creates a new button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoButton Button( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text, Font font, bool staticLabel )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		NanoButton nbutton = new NanoButton( parent, relativeRect, style, text, staticLabel, font );
		return nbutton;
	}
	
	
	/// <summary>
	/// Creates a new hold button.
	/// </summary>
	public static NanoHoldButton HoldButton( PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.HoldButton( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Creates a new hold button.
	/// </summary>
	public static NanoHoldButton HoldButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
			
		NanoHoldButton nbutton = new NanoHoldButton( parent, relativeRect, style );
		return nbutton;
	}
	
	/// <summary>
	/// Creates a new hold button.
	/// </summary>
	public static NanoHoldButton HoldButton( PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.HoldButton( Nano.n._root, relativeRect, style, text );
	}
	
	/// <summary>
	/// Creates a new hold button.
	/// </summary>
	public static NanoHoldButton HoldButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.HoldButton( parent, relativeRect, style, text, true );
	}
		
	/// <summary>
	/// Creates a new hold button.
	/// </summary>
	public static NanoHoldButton HoldButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text, bool staticLabel )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		NanoHoldButton nbutton = new NanoHoldButton( parent, relativeRect, style, text, staticLabel, Nano.n._defaultFont );
		return nbutton;
	}
	
	
	//
	// TOGGLE
	//
	
	
	/// <summary>
	/// Creates a new toggle button.
	/// </summary>
	public static NanoToggleButton ToggleButton( PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.ToggleButton( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Creates a new toggle button.
	/// </summary>
	///
	/// The button position is relative to the parent, if it changes the button will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the button will be in the top level of the hierarchy.
	/// If the button style is from the atlas, the relative rect is ignored and the size of the relative rect is determined by the texture the image was created from.
	/// If the button style is not from the atlas the relative rect size determines the size of the image, when it's different to from the texture used to create the button the button is strecthed.
	public static NanoToggleButton ToggleButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		NanoToggleButton nbutton = new NanoToggleButton( parent, relativeRect, style );
		return nbutton;
	}
	
	/// <summary>
	/// Creates a new toggle button.
	/// </summary>
	public static NanoToggleButton ToggleButton( PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.ToggleButton( Nano.n._root, relativeRect, style, text );
	}
	
	/// <summary>
	/// Creates a new toggle button.
	/// </summary>
	public static NanoToggleButton ToggleButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.ToggleButton( parent, relativeRect, style, text, true );
	}
	
	/// <summary>
	/// Creates a new toggle button.
	/// </summary>
	public static NanoToggleButton ToggleButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text, bool staticLabel )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		NanoToggleButton nbutton = new NanoToggleButton( parent, relativeRect, style, text, staticLabel, Nano.n._defaultFont );
		return nbutton;
	}
	
	/// <summary>
	/// Creates a new Radio Button.
	/// </summary>
	public static NanoRadioButton RadioButton( NanoBin parent, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.RadioButton( parent, PixelRect.zero, style );
	}
	
	/// <summary>
	/// Creates a new Radio Button.
	/// </summary>
	public static NanoRadioButton RadioButton( PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.RadioButton( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Creates a new Radio Button.
	/// </summary>
	public static NanoRadioButton RadioButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		NanoRadioButton nbutton = new NanoRadioButton( parent, relativeRect, style );
		return nbutton;
	}
	
	/// <summary>
	/// Creates a new Radio Button.
	/// </summary>
	public static NanoRadioButton RadioButton( PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.RadioButton( Nano.n._root, relativeRect, style, text );
	}
	
	/// <summary>
	/// Creates a new Radio Button.
	/// </summary>
	public static NanoRadioButton RadioButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.RadioButton( parent, relativeRect, style, text, true );
	}
	
	/// <summary>
	/// Creates a new Radio Button.
	/// </summary>
	public static NanoRadioButton RadioButton( NanoBin parent, PixelRect relativeRect, NanoButtonStyle style, string text, bool staticLabel )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		NanoRadioButton nbutton = new NanoRadioButton( parent, relativeRect, style, text, staticLabel, Nano.n._defaultFont );
		return nbutton;
	}
	
	/// <summary>
	/// Creates a new fake button.
	/// </summary>
	public static NanoFakeButton FakeButton( NanoBin parent, PixelRect relativeRect, Texture2D idleTexture, Texture2D excitedTexture, Texture2D activeTexture )
	{
		if( !ok ) Nano.Init();	
		NanoFakeButton fake = new NanoFakeButton( parent, relativeRect, idleTexture, excitedTexture, activeTexture );
		return fake;
	}
	
	
	//
	// SLIDERS
	//
	
	/// <summary>
	/// Creates a new NanoSlider
	/// </summary>
	public static NanoSlider Slider( PixelRect relativeRect, NanoSliderStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Slider( Nano.n._root, relativeRect, style, 0f );
	}
	
	/// <summary>
	/// Creates a new NanoSlider
	/// </summary>
	public static NanoSlider Slider( PixelRect relativeRect, NanoSliderStyle style, float value )
	{
		if( !ok ) Nano.Init();
		return Nano.Slider( Nano.n._root, relativeRect, style, value );
	}
	
	/// <summary>
	/// Creates a new NanoSlider
	/// </summary>
	///
	///The position is relative to the parent, if it changes the slider will move aswell. If the parent is deactivated or destroyed the slider will be deactivated or destroyed aswell.
	/// If the parent bin is == null the bin will be in the top level of the hierarchy.
	public static NanoSlider Slider( NanoBin parent, PixelRect relativeRect, NanoSliderStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Slider( parent, relativeRect, style, 0f );
	}
	
	/// <summary>
	/// Creates a new NanoSlider
	/// </summary>
	///
	///The position is relative to the parent, if it changes the slider will move aswell. If the parent is deactivated or destroyed the slider will be deactivated or destroyed aswell.
	/// If the parent bin is == null the slider will be in the top level of the hierarchy.
	public static NanoSlider Slider( NanoBin parent, PixelRect relativeRect, NanoSliderStyle style, float value )
	{
		if( !ok ) Nano.Init();
		// Without a style, or a handle whose idle state has a texture, the slider is not made and
		// null is returned, so callers must check the result.
		if( style == null )
		{
			Debug.LogWarning("Nano: all nano images needs a style");
			return null;
		}
		if( style.handle == null )
		{
			Debug.LogWarning("Nano: slider needs a handle texture");
			return null;
		}
		if( !style.handle.idle.hasTexture )
		{
			Debug.LogWarning("Nano: slider needs a handle texture");
			return null;
		}
		NanoSlider nslider = new NanoSlider( parent, relativeRect, style, value );
		return nslider;
	}
	
	
	//
	// VERTICAL SLIDERS
	//
	
	/// <summary>
	/// Creates a new NanoVerticalSlider
	/// </summary>
	public static NanoVerticalSlider VerticalSlider( PixelRect relativeRect, NanoSliderStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.VerticalSlider( Nano.n._root, relativeRect, style, 0f );
	}
	
	/// <summary>
	/// Creates a new NanoVerticalSlider
	/// </summary>
	///
	///The position is relative to the parent, if it changes the slider will move aswell. If the parent is deactivated or destroyed the slider will be deactivated or destroyed aswell.
	/// If the parent bin is == null the bin will be in the top level of the hierarchy.
	public static NanoVerticalSlider VerticalSlider( NanoBin parent, PixelRect relativeRect, NanoSliderStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.VerticalSlider( parent, relativeRect, style, 0f );
	}
	
	/// <summary>
	/// Creates a new NanoVerticalSlider
	/// </summary>
	///
	///The position is relative to the parent, if it changes the slider will move aswell. If the parent is deactivated or destroyed the slider will be deactivated or destroyed aswell.
	/// If the parent bin is == null the slider will be in the top level of the hierarchy.
	public static NanoVerticalSlider VerticalSlider( NanoBin parent, PixelRect relativeRect, NanoSliderStyle style, float value )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		if( style.handle == null )
		{
			Debug.LogWarning("Nano: slider needs a handle texture");
			return null;
		}
		if( !style.handle.idle.hasTexture )
		{
			Debug.LogWarning("Nano: slider needs a handle texture");
			return null;
		}
		NanoVerticalSlider nslider = new NanoVerticalSlider( parent, relativeRect, style, value );
		return nslider;
	}
	
	/// <summary>
	/// Creates a new NanoRangeSlider
	/// </summary>
	public static NanoRangeSlider RangeSlider( PixelRect relativeRect, NanoRangeSliderStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.RangeSlider( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Creates a new NanoRangeSlider.
	/// </summary>
	///
	///The position is relative to the parent, if it changes the slider will move aswell. If the parent is deactivated or destroyed the slider will be deactivated or destroyed aswell.
	/// If the parent bin is == null the bin will be in the top level of the hierarchy.
	public static NanoRangeSlider RangeSlider( NanoBin parent, PixelRect relativeRect, NanoRangeSliderStyle style )
	{
		if( !ok ) Nano.Init();
		if( style == null )
			Debug.LogWarning("Nano: all nano images needs a style");
		// Both handles need an idle texture; if either is missing null is returned.
		if( style.handleLeft == null || style.handleRight == null )
		{
			Debug.LogWarning("Nano: range slider needs two handle textures");
			return null;
		}
		if( !style.handleLeft.idle.hasTexture || !style.handleRight.idle.hasTexture )
		{
			Debug.LogWarning("Nano: range slider needs two handle textures");
			return null;
		}
		NanoRangeSlider nRangeSlider = new NanoRangeSlider( parent, relativeRect, style );
		return nRangeSlider;
	}
	
	
	//
	// WINDOWS
	//
	
	/// <summary>
	/// Create a new NanoWindow.
	/// </summary>
	///
	/// The window position is relative to the parent, if it changes the window will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	public static NanoWindow Window( NanoBin parent, NanoWindowStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Window( parent, PixelRect.zero, style );
	}
	
	/// <summary>
	/// Create a new NanoWindow.
	/// </summary>
	///
	/// The window position is relative to the parent, if it changes the window will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the hierarchy.
	public static NanoWindow Window( PixelRect relativeRect, NanoWindowStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.Window( Nano.n._root, relativeRect, style );
	}
	
	/// <summary>
	/// Create a new NanoWindow.
	/// </summary>
	///
	/// The window position is relative to the parent, if it changes the window will move aswell. If the parent is deactivated or destroyed the button will be deactivated or destroyed aswell.
	/// If the parent bin is == null the hierarchy.
	public static NanoWindow Window( NanoBin parent, PixelRect relativeRect, NanoWindowStyle style )
	{
		if( !ok ) Nano.Init();
		NanoWindow nwindow = new NanoWindow( parent, relativeRect, style );
		return nwindow;
	}
	
	
	
	//
	// COLOR WHEEL
	//
	
	
	/// <summary>
	/// Create a new NanoColorWheel.
	/// </summary>
	///
	/// Use this GUI control to select and manipulate a color using a 'Color Wheel'.
	public static NanoColorWheel ColorWheel( PixelRect relativeRect, NanoColorWheelStyle style )
	{
		if( !ok ) Nano.Init();
		return Nano.ColorWheel( Nano.n._root, relativeRect, style );
	}
	
	
	/// <summary>
	/// Create a new NanoColorWheel.
	/// </summary>
	///
	/// Use this GUI control to select and manipulate a color using a 'Color Wheel'.
	///
	/// The Color Wheel position is relative to the parent, if it changes the Wheel will move aswell. If the parent is deactivated or destroyed the Wheel will be deactivated or destroyed aswell.
	/// If the parent bin is == null the hierarchy.
	public static NanoColorWheel ColorWheel( NanoBin parent, PixelRect relativeRect, NanoColorWheelStyle style )
	{
		if( !ok ) Nano.Init();
		NanoColorWheel nwheel = new NanoColorWheel( parent, relativeRect, style );
		return nwheel;
	}
	
	
	//
	// TEXT FIELDS
	//
	
	/// <summary>
	/// Create a new NanoTextField.
	/// </summary>
	public static NanoTextField TextField( PixelRect relativeRect )
	{
		if( !ok ) Nano.Init();
		// 999999 stands for the limit used when no maximum character count is given.
		return Nano.TextField( Nano.n._root, relativeRect, string.Empty, 999999 );
	}
	
	/// <summary>
	/// Create a new NanoTextField.
	/// </summary>
	public static NanoTextField TextField( PixelRect relativeRect, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.TextField( Nano.n._root, relativeRect, text, 999999 );
	}
	
	/// <summary>
	/// Create a new NanoTextField.
	/// </summary>
	public static NanoTextField TextField( PixelRect relativeRect, string text, int maxCharCount )
	{
		if( !ok ) Nano.Init();
		return Nano.TextField( Nano.n._root, relativeRect, text, maxCharCount );
	}
	
	/// <summary>
	/// Create a new NanoTextField.
	/// </summary>
	///
	/// The NanoTextField position is relative to the parent, if it changes the NanoTextField will move aswell. If the parent is deactivated or destroyed the NanoTextField will be deactivated or destroyed aswell.
	/// If the parent bin is == null parent is set to Nano's root bin (top level of GUI).
	public static NanoTextField TextField( NanoBin parent, PixelRect relativeRect, string text, int maxCharCount )
	{
		if( !ok ) Nano.Init();
		// Once any text field or area exists, needsUnfocusElement stays true for the rest of the
		// run.
		n._needsUnfocusElement = true;
		NanoTextField ntf = new NanoTextField( parent, relativeRect, text, maxCharCount );
		return ntf;
	}
	
	
	/// <summary>
	/// Create a new NanoTextArea.
	/// </summary>
	public static NanoTextArea TextArea( PixelRect relativeRect )
	{
		if( !ok ) Nano.Init();
		return Nano.TextArea( Nano.n._root, relativeRect, string.Empty, 999999 );
	}
	
	/// <summary>
	/// Create a new NanoTextArea.
	/// </summary>
	public static NanoTextArea TextArea( PixelRect relativeRect, string text )
	{
		if( !ok ) Nano.Init();
		return Nano.TextArea( Nano.n._root, relativeRect, text, 999999 );
	}
	
	/// <summary>
	/// Create a new NanoTextArea.
	/// </summary>
	public static NanoTextArea TextArea( PixelRect relativeRect, string text, int maxCharCount )
	{
		if( !ok ) Nano.Init();
		return Nano.TextArea( Nano.n._root, relativeRect, text, maxCharCount );
	}
	
	/// <summary>
	/// Create a new NanoTextArea.
	/// </summary>
	///
	/// The NanoTextArea position is relative to the parent, if it changes the NanoTextArea will move aswell. If the parent is deactivated or destroyed the NanoTextArea will be deactivated or destroyed aswell.
	/// If the parent bin is == null parent is set to Nano's root bin (top level of GUI).
	public static NanoTextArea TextArea( NanoBin parent, PixelRect relativeRect, string text, int maxCharCount )
	{
		if( !ok ) Nano.Init();
		n._needsUnfocusElement = true;
		NanoTextArea ntf = new NanoTextArea( parent, relativeRect, text, maxCharCount );
		return ntf;
	}
	
	
	//
	// STYLES
	//
	
	/// <summary>
	/// Creates a new NanoStyle
	/// </summary>
	public static NanoStyle Style()
	{
		return GetNewStyle( null, false );
	}
	
	/// <summary>
	/// Creates a new NanoStyle
	/// </summary>
	public static NanoStyle Style( Texture2D texture )
	{
		return GetNewStyle( texture, false );
	}
	
	/// <summary>
	/// Creates a new atlas NanoStyle
	/// </summary>
	public static NanoStyle AtlasStyle()
	{
		return GetNewStyle( null, true );
	}
	
	/// <summary>
	/// Creates a new atlas NanoStyle
	/// </summary>
	public static NanoStyle AtlasStyle( Texture2D texture )
	{
		return GetNewStyle( texture, true );
	}
	
	/// <summary>
	/// An atlas style goes into the image atlas; a null texture leaves the style's main texture
	/// unset.
	/// </summary>
	private static NanoStyle GetNewStyle( Texture2D texture, bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		NanoStyle nstyle = new NanoStyle( includeInAtlas );
		if( texture != null ) nstyle.mainTexture = texture;
		return nstyle;
	}
	
	
	//
	// BOX STYLES
	//
	
	/// <summary>
	/// Creates a new NanoBoxStyle
	/// </summary>
	public static NanoBoxStyle BoxStyle()
	{
		return GetNewBoxStyle( false );
	}
	
	/// <summary>
	/// Creates a new atlas NanoBoxStyle
	/// </summary>
	public static NanoBoxStyle AtlasBoxStyle()
	{
		return GetNewBoxStyle( true );
	}
	
	private static NanoBoxStyle GetNewBoxStyle( bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		return new NanoBoxStyle( includeInAtlas );
	}
	
	
	//
	// BUTTON STYLES
	//
	
	/// <summary>
	/// Creates a new NanoButtonStyle
	/// </summary>
	public static NanoButtonStyle ButtonStyle()
	{
		return GetNewButtonStyle( false );
	}
	
	/// <summary>
	/// Creates a new atlas NanoButtonStyle
	/// </summary>
	public static NanoButtonStyle AtlasButtonStyle()
	{
		return GetNewButtonStyle( true );
	}
	
	private static NanoButtonStyle GetNewButtonStyle( bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		return new NanoButtonStyle( includeInAtlas );
	}
	
	
	//
	// SLIDER STYLES
	//
	
	/// <summary>
	/// Creates a new NanoSliderStyle
	/// </summary>
	public static NanoSliderStyle SliderStyle()
	{
		return GetNewSliderStyle( false );
	}
	
	/// <summary>
	/// Creates a new atlas NanoSliderStyle
	/// </summary>
	public static NanoSliderStyle AtlasSliderStyle()
	{
		return GetNewSliderStyle( true );
	}
	
	private static NanoSliderStyle GetNewSliderStyle( bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		return new NanoSliderStyle( includeInAtlas );
	}
	
	
	//
	// RANGE SLIDER STYLES
	//
	
	/// <summary>
	/// Creates a new NanoSliderStyle
	/// </summary>
	public static NanoRangeSliderStyle RangeSliderStyle()
	{
		return GetNewRangeSliderStyle( false );
	}
	
	/// <summary>
	/// Creates a new atlas NanoSliderStyle
	/// </summary>
	public static NanoRangeSliderStyle AtlasRangeSliderStyle()
	{
		return GetNewRangeSliderStyle( true );
	}
	
	private static NanoRangeSliderStyle GetNewRangeSliderStyle( bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		return new NanoRangeSliderStyle( includeInAtlas );
	}
	
	
	//
	// WINDOW STYLES
	//
	
	/// <summary>
	/// Creates a new NanoWindowStyle
	/// </summary>
	public static NanoWindowStyle WindowStyle()
	{
		return GetNewWindowStyle( false );
	}
	
	/// <summary>
	/// Creates a new atlas NanoWindowStyle
	/// </summary>
	public static NanoWindowStyle AtlasWindowStyle()
	{
		return GetNewWindowStyle( true );
	}
	
	private static NanoWindowStyle GetNewWindowStyle( bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		return new NanoWindowStyle( includeInAtlas );
	}
	
	
	//
	// COLOR WHEEL STYLES
	//
	
	
	public static NanoColorWheelStyle ColorWheelStyle()
	{
		return GetNewColorWheelStyle( false );
	}
	
	public static NanoColorWheelStyle AtlasColorWheelStyle()
	{
		return GetNewColorWheelStyle( true );
	}
	
	private static NanoColorWheelStyle GetNewColorWheelStyle( bool includeInAtlas )
	{
		if( !ok ) Nano.Init();
		return new NanoColorWheelStyle( includeInAtlas );
	}
	
	
	//
	// GLOBAL METHODS
	//
	
	/// <summary>
	/// Hides everything from Nanogui (root bin and fake objects)
	/// </summary>
	public static void HideAll()
	{
		// Fake objects are not children of the root bin, so they are hidden one by one in every
		// render bin.
		n._root.Hide();
		foreach( NanoFakeObject fake in n._rootRenderBin.fakeObjects )
			fake.Hide();
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
			foreach( NanoFakeObject fake in rbin.fakeObjects )
				fake.Hide();
	}
	
	/// <summary>
	/// Shows everything from Nanogui (root bin and fake objects)
	/// </summary>
	public static void ShowAll()
	{
		// The mirror of HideAll: the root bin and every fake object in the root and window render
		// bins are shown again.
		n._root.Show();
		foreach( NanoFakeObject fake in n._rootRenderBin.fakeObjects )
			fake.Show();
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
			foreach( NanoFakeObject fake in rbin.fakeObjects )
				fake.Show();
	}
	
	/// <summary>
	/// Do not call this method! Used internally to remove images from render bins.
	/// </summary>
	public static void RemoveFromRenderBins( NanoImage image )
	{
		// Images are searched in the root render bin first, then in each window render bin; the
		// first list that holds the image loses it and the search stops, so an image listed twice
		// is only removed once.
		if( n._rootRenderBin.images.Exists( i => i == image )  )
		{
			n._rootRenderBin.images.Remove( image );
			return;
		}
		if( n._rootRenderBin.atlasImages.Exists( i => i == image ) )
		{
			n._rootRenderBin.atlasImages.Remove( image );
			return;
		}
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
		{
			if( rbin.images.Exists( i => i == image ) )
			{
				rbin.images.Remove( image );
				return;
			}
			if( rbin.atlasImages.Exists( i => i == image ) )
			{
				rbin.atlasImages.Remove( image );
				return;
			}
		}
	}
	
	/// <summary>
	/// Do not call this method! Used internally to remove fake objects from render bins.
	/// </summary>
	public static void RemoveFromRenderBins( NanoFakeObject fake )
	{
		// The first render bin holding the object loses it; later duplicates stay listed.
		if( n._rootRenderBin.fakeObjects.Exists( f => f == fake ) )
		{
			n._rootRenderBin.fakeObjects.Remove( fake );
			return;
		}
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
		{
			if( rbin.fakeObjects.Exists( f => f == fake ) )
			{
				rbin.fakeObjects.Remove( fake );
				break;
			}
		}
	}
	
	/// <summary>
	/// Do not call this method! Used internally to remove bins from render bins.
	/// </summary>
	public static void RemoveFromRenderBins( NanoBin bin )
	{
		if( n._rootRenderBin.bins.Exists( b => b == bin ) )
		{
			n._rootRenderBin.bins.Remove( bin );
			return;
		}
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
		{
			if( rbin.bins.Exists( b => b == bin ) )
			{
				rbin.bins.Remove( bin );
				break;
			}
		}
	}
	
	/// <summary>
	/// Do not call this method! Used internally to remove labels from render bins.
	/// </summary>
	public static void RemoveFromRenderBins( NanoDynamicLabel label )
	{
		if( n._rootRenderBin.labels.Exists( l => l == label ) )
		{
			n._rootRenderBin.labels.Remove( label );
			return;
		}
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
		{
			if( rbin.labels.Exists( l => l == label ) )
			{
				rbin.labels.Remove( label );
				break;
			}
		}
	}
	
	/// <summary>
	/// Do not call this method! Used internally to remove labels from render bins.
	/// </summary>
	public static void RemoveFromRenderBins( NanoAtlasLabel label )
	{
		if( n._rootRenderBin.atlasLabels.Exists( l => l == label ) )
		{
			n._rootRenderBin.atlasLabels.Remove( label );
			return;
		}
		
		foreach( NanoRenderBin rbin in n._windowRenderBins )
		{
			if( rbin.atlasLabels.Exists( l => l == label ) )
			{
				rbin.atlasLabels.Remove( label );
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Do not call this method! Used internally to remove disposed objects from render bins and parents.
	/// </summary>
	public static void Forget( NanoObject no )
	{
		// Type checks run from most general to most specific: a bin may be an image, and an image
		// may be a button, so the bin branch does the shared child and label cleanup first, then
		// only one RemoveFromRenderBins overload runs, chosen by the most specific type.
		if( no.GetType().IsSubclassOf( typeof(NanoBin) ) || no.GetType() == typeof(NanoBin) )
		{
			NanoBin nbin = no as NanoBin;
			if( nbin.parent != null )
				nbin.parent.children.Remove( nbin );
			// This loop recurses into each child of a copy of the list, since the child's own Forget
			// removes itself from this same children list.
			foreach( NanoBin child in nbin.children.ToArray() )
				Forget( child );
			
			// Walking backwards keeps the indices valid while each Forget call removes the child
			// from nbin.children.
			for( int i = nbin.children.Count-1; i >= 0; i-- )
				Forget( nbin.children[i] );
			
			// Same backwards walk for labels, since each label's Forget removes it from
			// nbin.labels.
			for( int i = nbin.labels.Count-1; i >= 0; i-- )
				Forget( nbin.labels[i] );
			
			// An image is forgotten from the image lists of the render bins, not the bin lists, so
			// it must not fall through to RemoveFromRenderBins(NanoBin).
			if( no.GetType().IsSubclassOf( typeof(NanoImage) ) || no.GetType() == typeof(NanoImage) )
			{			
				NanoImage nimg = nbin as NanoImage;
				// A button owns its default label; it is forgotten here so its texture is
				// destroyed along with the button.
				if( no.GetType().IsSubclassOf( typeof(NanoButton) ) || no.GetType() == typeof(NanoButton) )
				{
					NanoButton nbtn = nimg as NanoButton;
					if( nbtn.defaultLabel != null )
						Forget( nbtn.defaultLabel );
				}
				RemoveFromRenderBins( nimg );
			}
			else
				RemoveFromRenderBins( nbin );
			
			// Returning here keeps a bin from also being tested against the label branch below.
			return;
		}
		
		// Only subclasses of NanoLabel match; an object whose type is exactly NanoLabel is left
		// untouched.
		if( no.GetType().IsSubclassOf( typeof(NanoLabel) ) )
		{
			NanoLabel nlabel = no as NanoLabel;
			if( nlabel.parent != null )
				nlabel.parent.labels.Remove( nlabel );
			// Every label's texture is destroyed before it leaves the render bins, so a forgotten
			// label must not be drawn again.
			Object.Destroy( nlabel.nanoTexture.texture );
			// Exact type checks: a subclass of NanoDynamicLabel or NanoAtlasLabel keeps its
			// texture destroyed but stays in the render bins.
			if( no.GetType() == typeof(NanoDynamicLabel) )
			{
				NanoDynamicLabel dLabel = nlabel as NanoDynamicLabel;
				RemoveFromRenderBins( dLabel );
			}
			else if( no.GetType() == typeof(NanoAtlasLabel) )
			{
				NanoAtlasLabel atlLabel = nlabel as NanoAtlasLabel;
				RemoveFromRenderBins( atlLabel );
				// Removing an atlas label changes the atlas contents, so the label atlas is
				// rebuilt on the next Update.
				dirtyLabelAtlasFlag = true;
			}
		}
	}
	
	/// <summary>
	/// Removes the style from the atlas list and deletes the textures of every state it has, then
	/// flags the image atlas for a rebuild.
	/// </summary>
	public static void Forget( NanoStyle style )
	{
		Nano.atlasStyles.Remove( style );
		
		// Each state may be null or have no texture; both cases are skipped so DeleteTexture only
		// runs on a real texture.
		if( style.excited != null && style.excited.hasTexture )
			style.excited.DeleteTexture();
		
		if( style.pressed != null && style.pressed.hasTexture )
			style.pressed.DeleteTexture();
		
		if( style.active != null && style.active.hasTexture )
			style.active.DeleteTexture();
		
		if( style.activeExcited != null && style.activeExcited.hasTexture )
			style.activeExcited.DeleteTexture();
		
		if( style.activePressed != null && style.activePressed.hasTexture )
			style.activePressed.DeleteTexture();
		
		if( style.disabled != null && style.disabled.hasTexture )
			style.disabled.DeleteTexture();
		
		// The atlas is rebuilt in the next Update, not here, so several styles can be forgotten
		// for the cost of one rebuild.
		dirtyImageAtlasFlag = true;
	}
	
	/// <summary>
	/// Converts a Nano rect, whose origin is the bottom left, into a Unity GUI rect with a top-left
	/// origin. Example on a 600 pixel tall screen: y 100, height 50 gives 600 - 100 - 50 = 450.
	/// </summary>
	public static Rect Nano2Screen( PixelRect rect )
	{
		return new Rect( rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height );
	}
	
	/// <summary>
	/// Measures the line height of one character with the given font and scales it by
	/// LINE_HEIGHT_FACTOR. Example: a measured height of 20 gives ceil(20 * 0.88) = 18.
	/// </summary>
	public static int GetFontSize( Font font )
	{
		GUIContent content = new GUIContent( "A" );
		// The shared style tool's font is put back afterwards so later label shots keep their
		// font.
		Font oldFont = n._labelPhotographer.styleTool.font;
		n._labelPhotographer.styleTool.font = font;
		// Rounding up keeps the result at least 1 for any positive measured height.
		int newFontSize = Mathf.CeilToInt( n._labelPhotographer.styleTool.CalcSize( content ).y * LINE_HEIGHT_FACTOR );
		n._labelPhotographer.styleTool.font = oldFont;
		return newFontSize;
	}
}
