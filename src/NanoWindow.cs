/*
 * A scrollable panel with its own orthographic camera and render bin. The constructor creates a
 * GameObject with a camera limited to Nano's layer and a NanoMonoWindow that points back to the
 * window. It registers the render bin with Nano. When the style supplies full scroll textures, it
 * adds a NanoVerticalSlider at the right edge and listens to the mouse wheel. Scrolling measures
 * the content's vertical extent with FindContentMinMax and shifts children and labels by the
 * change in _scrollOffset. FitScrollBar hides the bar when the content fits and sizes the handle
 * by the visible fraction.
 */
using UnityEngine;

public class NanoWindow : NanoImage
{
	NanoRenderBin _renderBin;
	public Camera camera;
	public Material material;
	NanoMonoWindow mono;

	NanoVerticalSlider scroll;
	int _scrollOffset;
	int scrollWidth;


	public NanoWindow(NanoBin parent, PixelRect relativeRect, NanoWindowStyle style) : base(parent, relativeRect, style)
	{
		GameObject windowObject = new GameObject("window");
		windowObject.transform.parent = Nano.mono.transform;

		// Create the camera
		camera = windowObject.AddComponent(typeof(Camera)) as Camera;
		// The camera draws only objects on Nano's layer.
		camera.cullingMask = 1 << Nano.LAYER;
		// Only depth is cleared, so the window draws over what is already rendered.
		camera.clearFlags = CameraClearFlags.Depth;
		// Depth 99 makes this camera render after cameras with lower depth.
		camera.depth = 99;
		camera.orthographic = true;

		mono = windowObject.AddComponent(typeof(NanoMonoWindow)) as NanoMonoWindow;
		mono.window = this;

		_renderBin = new NanoRenderBin(this);
		Nano.windowRenderBins.Add(_renderBin);
		_renderBin.atlasImages.Add(this);

		this.parent = parent;

		// Without a complete scroll style, scroll stays null and no wheel handler is bound.
		if(style.scroll == null || !style.scroll.idle.hasTexture || style.scroll.handle == null || !style.scroll.handle.idle.hasTexture)
		{
			return;
		}

		scrollWidth = style.scroll.handle.width;
		PixelRect scrollRect = new PixelRect(relativeRect.width - scrollWidth, 0, scrollWidth, relativeRect.height);
		// The slider starts at 1, which OnScroll maps to an offset of 0.
		scroll = new NanoVerticalSlider(this, scrollRect, style.scroll, 1.0f);
		// ignoreParentLayout keeps LayoutVertically from moving the bar.
		scroll.ignoreParentLayout = true;
		children.Add(scroll);
		scroll.BindChangeEvent(OnScroll);
		FitScrollBar();

		Nano.mouse.BindScrollEvent(OnMouseScroll);
	}

	public NanoRenderBin renderBin
	{
		get
		{
			return _renderBin;
		}
	}

	public int scrollOffset
	{
		get
		{
			return _scrollOffset;
		}
	}

	public override void SetRect(PixelRect relativeRect)
	{
		_rect = relativeRect;
		_absoluteRect = new PixelRect(_parent.absoluteX + relativeRect.x, _parent.absoluteY + relativeRect.y, relativeRect.width, relativeRect.height);

		// Children and labels are placed again from their relative x and y, so they follow the
		// window.
		foreach(NanoBin child in children)
		{
			int xPos = _absoluteRect.x + child.x;
			int yPos = _absoluteRect.y + child.y;

			child.SetAbsolutePosition(xPos, yPos);
		}

		foreach(NanoLabel label in labels)
		{
			int xPos = _absoluteRect.x + label.x;
			int yPos = _absoluteRect.y + label.y;

			label.SetAbsolutePosition(xPos, yPos);
		}

		if(style != null)
		{
			Rebuild();
		}

		FitScrollBar();

		// The camera viewport is kept equal to the window's absolute rect.
		mono.GetComponent<Camera>().pixelRect = new Rect(_absoluteRect.xMin, _absoluteRect.yMin, _absoluteRect.width, _absoluteRect.height);
	}

	public void FitScrollBar()
	{
		if(scroll == null)
		{
			return;
		}

		scroll.SetRect(new PixelRect(_rect.width - scrollWidth, 0, scrollWidth, _rect.height));

		int min;
		int max;
		FindContentMinMax(out min, out max);

		// The gap above the content is counted twice, so the same margin appears below it. With
		// content from 10 to 310 and offset 0, the total height is 320. In a 200-tall window the
		// bar shows, and the handle is 200 / 320 × 200 = 125 pixels, clamped between the style
		// height and 200.
		int topOffset = min - _scrollOffset;
		int totalHeight = max - min + topOffset * 2;

		if(totalHeight < _rect.height)
		{
			scroll.Hide();
			scroll.interactive = false;
		}
		else
		{
			scroll.Show();
			scroll.interactive = true;
		}
		scroll.handle.height = (int)Mathf.Clamp((float)height / (float)totalHeight * height, scroll.handle.style.height, height);
	}

	void OnMouseScroll(float value)
	{
		// Wheel input is ignored unless both the window and the bar are interactive and visible.
		if(!_interactive || !scroll.interactive)
		{
			return;
		}

		if(isHidden || scroll.isHidden)
		{
			return;
		}

		if(_absoluteRect.Contains(Nano.mouse.position))
		{
			int min;
			int max;
			FindContentMinMax(out min, out max);
			int totalHeight = max - min;
			// The wheel amount becomes a slider fraction: 2 × value / totalHeight. A wheel step of
			// 3 over 300 pixels of content moves the slider by 0.02.
			value = 1f / totalHeight * value * 2;
			float newScroll = Mathf.Clamp01(scroll.value - value);

			scroll.value = newScroll;
			// Setting value calls SetValue, which does not raise OnChange, so OnScroll is called
			// here directly.
			OnScroll(newScroll);
		}
	}

	void OnScroll(float value)
	{
		int min;
		int max;
		FindContentMinMax(out min, out max);
		int totalHeight = max - min;
		int topOffset = min - _scrollOffset;
		int oldOffset = _scrollOffset;
		// Value 1 gives offset 0, and value 0 gives -(totalHeight - height + 2 × topOffset). With
		// a total of 300, height 200 and top offset 10, value 0 gives -120 and value 0.5 gives
		// -60.
		_scrollOffset = -(int)((1.0f - value) * (totalHeight - height + topOffset * 2));
		// Only the difference is applied, so each item keeps its layout position relative to the
		// others.
		int diff = _scrollOffset - oldOffset;
		foreach(NanoBin child in children)
		{
			// Children exactly the window's size stay fixed, and so does the scroll bar;
			// everything else moves.
			bool overrideColliders = child.width == _rect.width && child.height == _rect.height;
			if(!overrideColliders && child != scroll)
			{
				child.y += diff;
			}
		}
		foreach(NanoAtlasLabel lbl in labels)
		{
			lbl.y += diff;
		}
	}

	public void ScrollToPosition(int targetY)
	{
		// A window without a scrollbar does not scroll.
		if(scroll == null)
			return;
		int min;
		int max;
		FindContentMinMax(out min, out max);

		int totalHeight = max- min;

		// targetY 0 maps to value 1 (no scroll), and totalHeight - height maps to value 0. With a
		// total of 300 in a 200-tall window, targetY 50 gives 0.5.
		float newScroll = 1.0f - Mathf.InverseLerp(0, totalHeight - height, targetY);
		scroll.value = newScroll;
		OnScroll(newScroll);
	}

	private void FindContentMinMax(out int min, out int max)
	{
		// If nothing is visible, these sentinels come back unchanged, so max - min is negative.
		min = 99999999;
		max = -9999999;

		foreach(NanoBin child in _children)
		{
			if(!child.isHidden)
			{
				// The same exclusions as in OnScroll apply, so the measured extent matches what
				// actually scrolls.
				bool overrideColliders = child.width == _rect.width && child.height == _rect.height;
				if(!overrideColliders && child != scroll)
				{
					if(child.y < min)
					{
						min = child.y;
					}

					if(child.y + child.height > max)
					{
						max = child.y + child.height;
					}
				}
			}
		}

		// Labels have no full-size exclusion and always count when visible.
		foreach(NanoLabel child in _labels)
		{
			if(!child.isHidden)
			{
				if(child.y < min)
				{
					min = child.y;
				}

				if(child.y + child.height > max)
				{
					max = child.y + child.height;
				}
			}
		}
	}

	public override void Show()
	{
		_isHidden = false;
		foreach(NanoBin child in children)
		{
			child.Show();
		}
		foreach(NanoLabel label in _labels)
		{
			label.Show();
		}

		// The extent is refitted because children that were hidden now count again.
		FitScrollBar();
	}

	public override void LayoutVertically(int[] padding, int spacing, bool ignoreHeight) 
	{
		int paddingTop = -1;
		int paddingLeft = -1;
		// Only a four-element array is read: index 0 is the top padding and index 3 the left
		// padding. Otherwise -1 means padding is not set.
		if(padding != null && padding.Length == 4)
		{
			paddingTop = padding[0];
			paddingLeft = padding[3];
		}

		int currentY = paddingTop == -1 ? 0 : paddingTop;
		// Only an exact NanoWindow, not a subclass, starts the layout at the current scroll
		// offset.
		if(GetType() == typeof(NanoWindow))
		{
			currentY += scrollOffset;
		}

		foreach(NanoBin child in children)
		{
			if(child.ignoreParentLayout)
			{
				continue;
			}
			if(paddingLeft != -1)
			{
				// With left padding, x is set as well; otherwise only y changes.
				child.SetPosition(paddingLeft, currentY);
			}
			else
			{
				child.y = currentY;
			}

			// With ignoreHeight, every item advances by spacing alone; otherwise it advances by
			// its height plus spacing.
			currentY += ignoreHeight ? spacing : child.height + spacing;
		}

		// Labels are stacked after all the children, continuing from the same currentY.
		foreach(NanoLabel label in labels)
		{
			if(label.ignoreParentLayout)
			{
				continue;
			}
			if(paddingLeft != -1)
			{
				label.SetPosition(paddingLeft, currentY);
			}
			else
			{
				label.y = currentY;
			}
			
			currentY += ignoreHeight ? spacing : label.height + spacing;
		}

		// The content extent has changed, so the bar is sized again.
		FitScrollBar();
	}
}
