/*
 * Base for elements drawn through Unity's immediate-mode GUI rather than GL quads. Setting a
 * parent computes the absolute rect as the parent's position plus the relative rect. It then moves
 * the object into the render bin returned by GetRenderBin and flags that bin for re-sorting.
 * Subclasses draw in OnGUI.
 */
using UnityEngine;

public class NanoFakeObject : NanoObject
{
	public Color tint = Color.white;

	public NanoFakeObject(NanoBin parent, PixelRect relativeRect)
	{
		_rect = relativeRect;
		this.parent = parent;
	}

	public override NanoBin parent
	{
		get
		{
			return _parent;
		}
		set
		{
			// A null parent is ignored, and the previous parent and bin are kept.
			if(value != null)
			{
				_parent = value;
				_absoluteRect = new PixelRect(_parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y, _rect.width, _rect.height);
				
				// Remove from the current render bin if it has one
				Nano.RemoveFromRenderBins(this);
				
				// Add to the proper render bin
				NanoRenderBin renderBin = GetRenderBin();
				renderBin.fakeObjects.Add(this);
				renderBin.dirtySorting = true;
			}
		}
	}

	/// <summary>
	/// Call this after the parent moves, because the absolute rect is otherwise only computed when
	/// the parent is set.
	/// </summary>
	public void UpdatePosition()
	{
		_absoluteRect = new PixelRect(_parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y, _rect.width, _rect.height);
	}

	public virtual void OnGUI()
	{
	}
}
