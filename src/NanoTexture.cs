using UnityEngine;

/// <summary>
/// One texture slot with its tint and UVs; a change marks either its atlas or its owning style
/// dirty.
/// </summary>
public class NanoTexture {

	private NanoStyle _style; // only relevant if NanoAtlas == null
	public NanoAtlas atlas;
	private Texture2D _texture;
	public Color tint;
	private Rect _uvRect; // the part of the texture that is rendered on a nano image
	public Vector2[] _uvs;
	// the actual UV values after a NanoTexture gets scaled and sliced (due to borders)
	private bool _isReady;

	public NanoTexture (NanoStyle style, NanoAtlas atlas) {
		_style = style;
		this.atlas = atlas;
		tint = Color.white; // there should be no black style
	}

	public NanoTexture (NanoAtlas atlas) {
		this.atlas = atlas;
		tint = Color.white; // there should be no black style
	}

	public Texture2D texture {
		get { return _texture; }
		// An image-atlas texture dirties the atlas; with no atlas, the owning style is marked
		// unbuilt; with neither, nothing is flagged.
		set { 
			_texture = value;
			if (atlas != null) {
				if (atlas.GetType () == typeof (NanoImageAtlas)) {
					Nano.dirtyImageAtlasFlag = true;
				}
			}
			else if (_style != null) {
				Nano.dirtyImagesFlag = true;
				_style.MarkAsUnbuilt ();
			}
		}
	}

	public bool hasTexture {
		get {
			return _texture != null;
		}
	}

	public string name { // just for comfort use
		get {
			if (hasTexture)
				return _texture.name;
			return null;
		}
	}

	/// <summary>
	/// Throws when no texture is set; check hasTexture first.
	/// </summary>
	public int width {
		get { return _texture.width; }
	}

	public int height {
		get { return _texture.height; }
	}

	public Rect uvRect {
		get { return _uvRect; }
		set { _uvRect = value; }
	}

	public Vector2[] uvs {
		get { return _uvs; }
		set {
			_uvs = value;
			// Counts as ready only once a texture and non-empty UVs both exist; it is never reset
			// to false here.
			if (hasTexture && _uvs.Length != 0) {
				_isReady = true;
			}
		}
	}

	public bool isReady {
		get { return _isReady; }
	}

	public void SetSimpleUVs (Rect uvRect) {
		// cache the rect
		this.uvRect = uvRect;

		// Corners in order bottom-left, top-left, top-right, bottom-right.
		uvs = new Vector2[4];
		uvs [0] = new Vector2 (uvRect.xMin, uvRect.yMin);
		uvs [1] = new Vector2 (uvRect.xMin, uvRect.yMax);
		uvs [2] = new Vector2 (uvRect.xMax, uvRect.yMax);
		uvs [3] = new Vector2 (uvRect.xMax, uvRect.yMin);
	}

	public void DeleteTexture () {
		if (hasTexture) {
			Object.Destroy (_texture);
		}
	}
}
