/*
 * A single-handle slider with a value in 0..1. Update highlights the handle while the cursor is
 * over the track. On press it activates the handle, starts UpdateDrag and binds OnMouseUp. Each
 * frame, DragHandle moves the handle after the cursor, resizes the optional indicator up to the
 * handle's centre and fires OnChange when the value changes. GetMouseOffset, DragHandle and
 * SetValue are virtual so NanoVerticalSlider can reuse the same flow on the y axis.
 */
using UnityEngine;
using System.Collections;

public class NanoSlider : NanoImage
{
	protected NanoImage indicator;
	public NanoHoldButton handle;

	/// <summary>
	/// A value of 0 means the handle was not under the cursor at press time, and the drag then
	/// centres the handle on the cursor.
	/// </summary>
	protected int dragOffset;

	protected NanoValue OnChange;

	protected float _value;

	public NanoSlider(NanoBin parent, PixelRect relativeRect, NanoSliderStyle style, float value) : base(parent, relativeRect, style)
	{
		if(style.indicator != null && style.indicator.idle.hasTexture)
		{
			PixelRect r = new PixelRect(0, 0, style.indicator.idle.width, style.indicator.idle.height);
			indicator = Nano.Image(this, r, style.indicator);
		}

		handle = new NanoHoldButton(this, new PixelRect(0, 0, style.handle.width, style.handle.height), style.handle);
		handle.depth++;
		children.Add(handle);

		// This must run after the handle exists, because SetValue positions the handle and the
		// indicator.
		SetValue(value);
	}

	public float value
	{
		get
		{
			return _value;
		}
		set
		{
			SetValue(value);
		}
	}

	public void BindChangeEvent(NanoValue Method)
	{
		OnChange += Method;
	}

	public override bool Update()
	{
		if(Nano.mouse.state == NanoMouse.State.UP)
		{
			return false;
		}		

		if(_absoluteRect.Contains(Nano.mouse.position))
		{	
			switch(Nano.mouse.state)
			{
				case NanoMouse.State.IDLE:
					if(handle.state != NanoState.EXCITED)
					{
						handle.state = NanoState.EXCITED;
					}
					break;

				case NanoMouse.State.DOWN:
					if(handle.ContainsAbsolute(Nano.mouse.position))
					{
						dragOffset = GetMouseOffset();
					}
					else
					{
						dragOffset = 0;
					}
					handle.state = NanoState.ACTIVE;

					Nano.mono.StartCoroutine(UpdateDrag());
					Nano.mouse.BindUpEvent(OnMouseUp);
					break;
			}

			// wasMouseInside records entry so that children get OnParentExited exactly once when
			// the cursor leaves.
			if(!wasMouseInside)
			{
				wasMouseInside = true;
			}
			return true;
		}
		else
		{
			if(wasMouseInside)
			{
				wasMouseInside = false;
				foreach(NanoBin child in children)
				{
					child.OnParentExited();
				}
			}
			// Reset the state if needed
			if(handle.state != NanoState.IDLE && handle.state != NanoState.ACTIVE)
			{
				handle.state = NanoState.IDLE;
			}
			return false;
		}
	}

	public override void OnParentExited()
	{
		if(handle.state != NanoState.IDLE && handle.state != NanoState.ACTIVE)
		{
			handle.state = NanoState.IDLE;
		}
	}


	protected IEnumerator UpdateDrag()
	{
		// Moves the handle once per frame until OnMouseUp changes its state.
		while(handle.state == NanoState.ACTIVE)
		{
			DragHandle();
			yield return 0;
		}
	}
	
	protected virtual int GetMouseOffset()
	{
		return Nano.mouse.position.x - handle.absoluteX;
	}

	protected virtual void DragHandle()
	{
		int halfHandleWidth = Mathf.RoundToInt(handle.width * 0.5f);

		// On a track from 0 to 200 with a 20-pixel handle, a press at x 110 with no offset puts
		// the handle at 100, and the value becomes 100 / 180 ≈ 0.556.
		int originPoint = dragOffset == 0 ? halfHandleWidth : dragOffset;
		int handlePosition = Nano.mouse.position.x - originPoint;
		handlePosition = Mathf.Clamp(handlePosition, _absoluteRect.xMin, _absoluteRect.xMax - handle.width);

		handle.absoluteX = handlePosition;

		if(indicator != null)
		{
			// The indicator width is in slider-local pixels and reaches the handle's centre.
			indicator.width = handle.x + halfHandleWidth;
		}

		float newValue = Mathf.InverseLerp(_absoluteRect.xMin , _absoluteRect.xMax - handle.width, handlePosition);
		// OnChange fires only when the value differs, not on every drag frame.
		if(newValue != _value)
		{
			_value = newValue;
			if(OnChange != null)
			{
				OnChange(_value);
			}
		}
	}

	public virtual void SetValue(float newValue)
	{
		_value = Mathf.Clamp01(newValue);
		// The cast truncates toward zero. On the 0..180 span, value 0.5 gives 90, and 0.503 gives
		// 90 rather than 91.
		handle.absoluteX = (int)Mathf.Lerp(_absoluteRect.xMin, _absoluteRect.xMax - handle.width, _value);
		if(indicator != null)
		{
			int halfHandleWidth = Mathf.RoundToInt(handle.width * 0.5f);
			indicator.width = handle.x + halfHandleWidth;
		}
	}

	protected void OnMouseUp()
	{
		// On release, the handle is highlighted if the cursor is still over the slider and returns
		// to IDLE otherwise.
		if(handle.state != NanoState.IDLE)
		{
			if(ContainsAbsolute(Nano.mouse.position))
			{
				handle.state = NanoState.EXCITED;
			}
			else
			{
				handle.state = NanoState.IDLE;
			}
		}

		// The handler unbinds itself so it runs once per press.
		Nano.mouse.UnbindUpEvent(OnMouseUp);
	}
}
