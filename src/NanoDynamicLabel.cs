/*
 * Label whose text, font and font size setters mark it dirty and raise
 * Nano.dirtyDynamicLabelsFlag. The constructor gives it a NanoTexture with no atlas and adds it to
 * its parent's render bin labels. When a new texture arrives, OnTextureUpdated resizes and
 * realigns the label.
 */
using UnityEngine;

public class NanoDynamicLabel : NanoLabel 
{
	public NanoDynamicLabel (
		NanoBin parent, 
		PixelVect2 position, 
		string text, 
		bool wrap, 
		int width,
		Font font,
		int fontSize
	) : base (
		parent, 
		position, 
		text, 
		wrap, 
		width, 
		font, 
		fontSize
	) {
		nanoTexture = new NanoTexture (null);
		_parent.GetRenderBin ().labels.Add (this);
	}

	public override string text
	{
		get { return _text; }

		set {
			_text = value;
			_isDirty = true;
			Nano.dirtyDynamicLabelsFlag = true;
		}
	}

	public override Font font
	{
		get { return _font; }

		set {
			_font = value;
			_isDirty = true;
			Nano.dirtyDynamicLabelsFlag = true;
		}
	}

	public override int fontSize
	{
		get { return _fontSize; }

		set {
			_fontSize = value;
			_isDirty = true;
			Nano.dirtyDynamicLabelsFlag = true;
		}
	}

	public override void OnTextureUpdated () {

		bool isParentedToButton = false;

		if (isParentAButton && (_parent as NanoButton).defaultLabel == this) {
			isParentedToButton = true;
		}

		// The label is half the texture's pixel size; for example, a 200 by 40 texture gives a 100
		// by 20 label.
		width = Mathf.RoundToInt (nanoTexture.texture.width * 0.5f);
		height = Mathf.RoundToInt (nanoTexture.texture.height * 0.5f);

		if (isParentedToButton) {
			AlignLeftMiddle ();
			// As a button's default label it sits left-middle with x set to twice its y, so the
			// left inset is double the top gap.
			x = y * 2;
		}
		else {
			UpdateAlignment();
		}

		// Full 0..1 UVs, because the texture holds only this label; clearing _isDirty last marks
		// the label as current.
		nanoTexture.SetSimpleUVs (new Rect (0, 0, 1, 1));
		_isDirty = false;
	}
}
