/*
 * Shows label text through the shared label atlas instead of a texture of its own. The constructor
 * registers the label with its parent's render bin. Each change of text, font or size marks the
 * label dirty and raises the global atlas flag, so the atlas gets rebuilt. When the new texture
 * arrives, OnTextureUpdated sizes the label from it and aligns it again.
 */
using UnityEngine;

public class NanoAtlasLabel : NanoLabel
{
	public NanoAtlasLabel(NanoBin parent, PixelVect2 position, string text, bool wrap, int width, Font font, int fontSize) :
		base(parent, position, text, wrap, width, font, fontSize)
	{
		nanoTexture = new NanoTexture(Nano.labelAtlas);
		_parent.GetRenderBin().atlasLabels.Add(this);
	}

	public override string text
	{
		get
		{
			return _text;
		}
		set
		{
			_text = value;
			_isDirty = true;
			Nano.dirtyLabelAtlasFlag = true;
		}
	}

	public override Font font
	{
		get
		{
			return _font;
		}
		set
		{
			_font = value;
			_isDirty = true;
			Nano.dirtyLabelAtlasFlag = true;
		}
	}

	public override int fontSize
	{
		get
		{
			return _fontSize;
		}
		set
		{
			_fontSize = value;
			_isDirty = true;
			Nano.dirtyLabelAtlasFlag = true;
		}
	}

	public override void OnTextureUpdated()
	{
		// A button's default label that still sits at 0,0 counts as unplaced, so it gets
		// left-middle alignment instead of its normal alignment.
		bool hadDefaultPlaceInsideButton = false;
		if(isParentAButton && (_parent as NanoButton).defaultLabel == this && y == 0 && x == 0)
		{
			hadDefaultPlaceInsideButton = true;
		}

		// The label is half the texture's pixel size: a 200x41 texture gives 100x21, because 20.5
		// rounds to the even 20 and 100.5 would round to 100.
		width = Mathf.RoundToInt(nanoTexture.texture.width * 0.5f);
		height = Mathf.RoundToInt(nanoTexture.texture.height * 0.5f);

		if(hadDefaultPlaceInsideButton)
		{
			AlignLeftMiddle();
			// The left margin becomes twice the vertical offset that AlignLeftMiddle left; a y of
			// 6 gives an x of 12.
			x = y * 2;
		}
		else
		{
			UpdateAlignment();
		}

		_isDirty = false;
	}
}
