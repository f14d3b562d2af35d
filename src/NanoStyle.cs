/*
 * Base style describing how one texture, optionally sliced by borders, is laid onto UI images. In
 * play mode the constructor adds the style to Nano.atlasStyles or Nano.styles, and a non-atlas
 * style gets full-texture UV rects at once. Rebuild gets frame geometry from the main texture,
 * derives UVs for each state, then rebuilds every image added through AddElement. Subclasses add
 * states by overriding the virtual state properties; a state that is null or has no texture is
 * skipped.
 */
using UnityEngine;

using System.Collections.Generic;

public class NanoStyle 
{	
	// public properties

	public string name = string.Empty;

	// private fields
	private bool _includedInAtlas;
	/// <summary>
	/// Also serves as the idle state; with no atlas, its texture setter calls MarkAsUnbuilt on this
	/// style.
	/// </summary>
	protected NanoTexture _mainNanoTexture;
	/// <summary>
	/// Images using this style: Rebuild rebuilds them on success and removes them from the render
	/// bins when there is no idle texture.
	/// </summary>
	private List<NanoImage> images;
	public PixelVect2 offset;
	private NanoFrame _frame;
	public Vector2[] _normalizedUVs;
	private bool _isBuilt;

	private static readonly Rect defaultUVRect = new Rect (0, 0, 1, 1);

	public NanoStyle (bool includeInAtlas) {
		_includedInAtlas = includeInAtlas;

		if (includeInAtlas) {
			// in this case we assume that the Nano.imageAtlas exists
			_mainNanoTexture = new NanoTexture (this, Nano.imageAtlas);
		}
		else {
			_mainNanoTexture = new NanoTexture (this, null);
		}

		images = new List<NanoImage> ();
		offset = new PixelVect2 ();
		_frame = new NanoFrame ();
		_frame.borders = new int[4];

		if (includeInAtlas) {
			// Registration happens only in play mode, so styles built in the editor stay out of
			// Nano's lists.
			if (Application.isPlaying) {
				Nano.atlasStyles.Add (this);
			}
		} else {
			if (Application.isPlaying) {
				Nano.styles.Add (this);
			}
			// Only non-atlas styles get the full 0..1 UV rect here.
			SetDefaultUVRect ();
		}
	}

	public bool includedInAtlas {
		get { return  _includedInAtlas; }
	}

	public Texture2D mainTexture {
		get { return _mainNanoTexture.texture; }
		set { _mainNanoTexture.texture = value; }
	}

	public Color mainTextureTint {
		get { return _mainNanoTexture.tint; }
		set { _mainNanoTexture.tint = value; }
	}

	public bool hasTexture {
		get {
			return mainTexture != null;
		}
	}

	// supposed to be the widht of the first (= main) texture
	public int width {
		get {
			// Returns 0 when no main texture is set, so an empty style still reports a size.
			if (!_mainNanoTexture.hasTexture) return 0;
			return _mainNanoTexture.texture.width;
		}
	}

	// supposed to be the width of the first (= main) texture
	public int height {
		get {
			if (!_mainNanoTexture.hasTexture) return 0;
			return _mainNanoTexture.texture.height;
		}
	}

	public NanoTexture idle {
		get { return _mainNanoTexture; }
	}

	public virtual NanoTexture excited {
		get { return null; }
		set {}
	}

	public virtual NanoTexture pressed {
		get { return null; }
		set {}
	}

	public virtual NanoTexture active {
		get { return null;}
		set {}
	}

	public virtual NanoTexture activeExcited {
		get { return null; }
		set {}
	}

	public virtual NanoTexture activePressed {
		get { return null; }
		set {}
	}

	public virtual NanoTexture disabled {
		get { return null;}
		set {}
	}

	public int[] borders {
		// Order is top, right, bottom, left; a wrong length only logs a warning, and the array is
		// still stored.
		set { 
			if (value.Length != 4) {
				Debug.LogWarning ("a box has 4 borders: top, right, bottom and left, not " + value.Length);
			}
			_frame.borders = value;
		}
	}

	public bool hasBorders {
		get {
			return _frame.hasBorders;
		}
	}

	// just to avoid creating piles and piles of getters and setters in NanoBin.CreateBackground ();
	public int[] quads {
		get { return _frame.quads; }
	}

	public Vector2[] normalizedUVs {
		get { return _normalizedUVs; }
		set { _normalizedUVs = value; }
	}

	public bool isBuilt {
		get { return _isBuilt; }
	}

	public bool stretchHorizontally {
		set { _frame.stretchHorizontally = value; }
	}

	public bool stretchVertically {
		set { _frame.stretchVertically = value; }
	}

	/// <summary>
	/// Resets idle, and each other state that exists and has a texture, to the whole texture.
	/// </summary>
	public void SetDefaultUVRect () {
		idle.uvRect = defaultUVRect;
		if (excited != null && excited.hasTexture) {
			excited.uvRect = defaultUVRect;
		}

		if (pressed != null && pressed.hasTexture) {
			pressed.uvRect = defaultUVRect;
		}

		if (active != null && active.hasTexture) {
			active.uvRect = defaultUVRect;
		}

		if (activeExcited != null && activeExcited.hasTexture) {
			activeExcited.uvRect = defaultUVRect;
		}

		if (activePressed != null && activePressed.hasTexture) {
			activePressed.uvRect = defaultUVRect;
		}

		if (disabled != null && disabled.hasTexture) {
			disabled.uvRect = defaultUVRect;
		}
	}

	public void MarkAsUnbuilt () {
		_isBuilt = false;
	}

	public void Rebuild () {
		// at least the idle nano texture and a valid main texture are necessary
		// otherwise get rid of this style
		if (idle == null) {
			Debug.LogWarning ("Nano style needs at least ONE idle texture");

			foreach (NanoImage image in images) {
				Nano.RemoveFromRenderBins (image);
			}
			return;
		}
		if (!idle.hasTexture) {
			// still invalid, abort
			foreach (NanoImage image in images) {
				Nano.RemoveFromRenderBins (image);
			}
			return;
		}
		bool success;
		// The idle texture's size and UV rect set the slicing for every state; each state below
		// only maps that layout into its own uvRect.
		success = _frame.Rebuild (
			_mainNanoTexture.texture.width,
			_mainNanoTexture.texture.height,
			_mainNanoTexture.uvRect.width, // the mainUVRect's width defines the default sampling width
			_mainNanoTexture.uvRect.height, // -- " -- height
			offset
		);
		// On failure, _isBuilt and the images are left untouched.
		if (!success) {
			Debug.LogWarning ("Nano: Style.Rebuild failed");
			return;
		}

		// Translating into each state's uvRect lets states in different atlas regions share one
		// layout.
		idle.uvs = _frame.GetTranslatedUVs (idle.uvRect);
		if (excited != null && excited.hasTexture) {
			excited.uvs = _frame.GetTranslatedUVs (excited.uvRect);
		}
		if (pressed != null && pressed.hasTexture) {
			pressed.uvs = _frame.GetTranslatedUVs (pressed.uvRect);
		}
		if (active != null && active.hasTexture) {
			active.uvs = _frame.GetTranslatedUVs (active.uvRect);
		}
		if (activeExcited != null && activeExcited.hasTexture) {
			activeExcited.uvs = _frame.GetTranslatedUVs (activeExcited.uvRect);
		}
		if (activePressed != null && activePressed.hasTexture) {
			activePressed.uvs = _frame.GetTranslatedUVs (activePressed.uvRect);
		}
		if (disabled != null && disabled.hasTexture) {
			disabled.uvs = _frame.GetTranslatedUVs (disabled.uvRect);
		}
		
		_normalizedUVs = _frame.GetNormalizedUVs ();
		// Set only after all UVs are written and before the images rebuild from them.
		_isBuilt = true;

		// all styles should have their images updated
		// geometry changes and therefore affects the image
		foreach (NanoImage image in images) {
			image.Rebuild ();
		}
	}

	public PixelVect2[] GetTransformedVertices (PixelRect rect) {
		return _frame.GetTransformedVertices (rect);
	}

	/// <summary>
	/// Duplicate adds are ignored, so each image is rebuilt once per Rebuild.
	/// </summary>
	public void AddElement (NanoImage image) {
		if (!images.Exists (i => i == image)) {
			images.Add (image);
		}
	}

	public void RemoveElement (NanoImage image) {
		if (images.Exists (i => i == image)) {
			images.Remove (image);
		}
	}

	/// <summary>
	/// The copy keeps the atlas flag, main texture, tint and stretch settings. Borders, offset,
	/// name and images are not copied, and the constructor registers the copy like any new style.
	/// </summary>
	public NanoStyle Copy () {
		NanoStyle copy = new NanoStyle (includedInAtlas);
		copy.mainTexture = _mainNanoTexture.texture;
		copy.mainTextureTint = _mainNanoTexture.tint;
		copy.stretchHorizontally = _frame.stretchHorizontally;
		copy.stretchVertically = _frame.stretchVertically;

		return copy;
	}

	// never directly call this method - just for internal styles use
	public void Destroy () {
		if (Nano.atlasStyles.Exists (s => s == this)) {
			Nano.atlasStyles.Remove (this);
		}
		// A non-atlas style leaves the list that the constructor put it in.
		Nano.styles.Remove (this);
	}
}
