/*
 * A horizontal slider whose two handles select a sub-range [min, max] of 0..1. While the mouse is
 * idle over the track, Update highlights the handle nearer the cursor. On press, Update activates
 * that handle, starts the UpdateDrag coroutine and binds OnMouseUp on the shared mouse. Each drag
 * frame, DragHandle clamps the active handle between the track edge and the other handle,
 * stretches the optional indicator and fires OnChange when a value changes. SetMin and SetMax
 * place the handles from values and keep min no greater than max.
 */
using UnityEngine;
using System.Collections;

public class NanoRangeSlider : NanoImage
{
	/// <summary>
	/// This bar between the handles exists only when the style has an indicator with an idle
	/// texture; otherwise it stays null.
	/// </summary>
	NanoImage indicator;
	NanoHoldButton handleLeft;
	NanoHoldButton handleRight;

	/// <summary>
	/// This is the cursor's distance from the active handle's left edge at press time. A value of 0
	/// means the press landed outside the handle, and the drag then centres the handle on the
	/// cursor.
	/// </summary>
	int dragOffset;

	protected NanoRange OnChange;

	float _min;
	float _max;

	public NanoRangeSlider(NanoBin parent, PixelRect relativeRect, NanoRangeSliderStyle style) : base(parent, relativeRect, style)
	{
		if(style.indicator != null && style.indicator.idle.hasTexture)
		{
			PixelRect r = new PixelRect(0, 0, style.indicator.idle.width, style.indicator.idle.height);
			indicator = Nano.Image(this, r, style.indicator);
		}

		handleLeft = new NanoHoldButton(this, new PixelRect(0, 0, style.handleLeft.width, style.handleLeft.height), style.handleLeft);
		// The right handle starts just past the left handle's width.
		handleRight = new NanoHoldButton(this, new PixelRect(style.handleLeft.width, 0, style.handleRight.width, style.handleRight.height), style.handleRight);
		// The handles sit one depth above the slider.
		handleLeft.depth++;
		handleRight.depth++;

		children.Add(handleLeft);
	}
	
	public float min
	{
		get
		{
			return _min;
		}
		set
		{
			SetMin(value);
		}
	}

	public float max
	{
		get
		{
			return _max;
		}
		set
		{
			SetMax(value);
		}
	}

	private bool isOverRightHandle
	{
		get
		{
			// The split point is the middle of the gap between the left handle's right edge and
			// the right handle's left edge. With the left handle at 100 and width 20, and the
			// right handle at 200, the gap is 120..200 and the split is 160, so x 161 selects the
			// right handle.
			return Nano.mouse.position.x > handleRight.absoluteX - 0.5f * (handleRight.absoluteX - (handleLeft.absoluteX + handleLeft.width));
		}
	}

	public void BindChangeEvent(NanoRange Method)
	{
		OnChange += Method;
	}

	public override bool Update()
	{
		// While the button is up, nothing is tracked and false is returned.
		if(Nano.mouse.state == NanoMouse.State.UP)
		{
			return false;
		}		

		if(_absoluteRect.Contains(Nano.mouse.position))
		{	
			switch(Nano.mouse.state)
			{
				case NanoMouse.State.IDLE:
					// The closest handle is in excited state
					if(isOverRightHandle)
					{
						// Only IDLE is promoted to EXCITED, so a handle that is still ACTIVE keeps
						// its state.
						if(handleRight.state == NanoState.IDLE)
						{
							handleRight.state = NanoState.EXCITED;
						}
						if(handleLeft.state != NanoState.IDLE)
						{
							handleLeft.state = NanoState.IDLE;
						}
					}
					else
					{
						if(handleRight.state != NanoState.IDLE)
						{
							handleRight.state = NanoState.IDLE;
						}
						if(handleLeft.state == NanoState.IDLE)
						{
							handleLeft.state = NanoState.EXCITED;
						}
					}
					break;

				case NanoMouse.State.DOWN:
					if(isOverRightHandle)
					{
						handleRight.state = NanoState.ACTIVE;
						// cache the dragOffset
						if(handleRight.ContainsAbsolute(Nano.mouse.position))
						{
							// Pressing at x 105 on a handle at 100 caches an offset of 5, so the
							// grab point stays under the cursor while dragging.
							dragOffset = Nano.mouse.position.x - handleRight.absoluteX;
						}
						else
						{
							dragOffset = 0;
						}
					}
					else
					{
						handleLeft.state = NanoState.ACTIVE;
						// cache the dragOffset
						if(handleLeft.ContainsAbsolute(Nano.mouse.position))
						{
							dragOffset = Nano.mouse.position.x - handleLeft.absoluteX; 
						}
						else
						{
							dragOffset = 0;
						}
					}

					// The drag runs per frame in a coroutine on Nano.mono, independent of Update.
					// It stops once OnMouseUp takes the handles out of ACTIVE.
					Nano.mono.StartCoroutine(UpdateDrag());
					Nano.mouse.BindUpEvent(OnMouseUp);
					break;
			}
			// Returns true whenever the cursor is inside the track, whatever the mouse state.
			return true;
		}
		else
		{
			// Reset the state if needed
			if(handleLeft.state != NanoState.IDLE && handleLeft.state != NanoState.ACTIVE)
			{
				handleLeft.state = NanoState.IDLE;
			}
			if(handleRight.state != NanoState.IDLE && handleRight.state != NanoState.ACTIVE)
			{
				handleRight.state = NanoState.IDLE;
			}
			return false;
		}
	}


	private IEnumerator UpdateDrag()
	{
		// Loops once per frame while either handle is ACTIVE.
		while(handleLeft.state == NanoState.ACTIVE || handleRight.state == NanoState.ACTIVE)
		{
			DragHandle();
			yield return 0;
		}

		yield return 0;
	}

	private void DragHandle()
	{
		// Half of the right handle's width is used as the centring point for both handles.
		int halfHandleWidth = Mathf.RoundToInt(handleRight.width * 0.5f);

		if(handleRight.state == NanoState.ACTIVE)
		{
			// With dragOffset 0, mouse x 150 and a 20-pixel handle, the handle moves to 140 and is
			// centred on the cursor.
			int originPoint = dragOffset == 0 ? halfHandleWidth : dragOffset;
			int handlePosition = Nano.mouse.position.x - originPoint;
			// The right handle can move from the left handle's right edge to the track end minus
			// its own width, so the handles cannot overlap.
			handlePosition = Mathf.Clamp(handlePosition, handleLeft.absoluteX + handleLeft.width, _absoluteRect.xMax - handleRight.width);

			handleRight.absoluteX = handlePosition;
		}
		else
		{
			int originPoint = dragOffset == 0 ? halfHandleWidth : dragOffset;
			int handlePosition = Nano.mouse.position.x - originPoint;
			// The left handle can move from the track start to the right handle's left edge minus
			// its own width.
			handlePosition = Mathf.Clamp(handlePosition, _absoluteRect.xMin, handleRight.absoluteX - handleLeft.width);

			handleLeft.absoluteX = handlePosition;
		}

		if(indicator != null)
		{
			indicator.SetRect(new PixelRect(handleLeft.x + halfHandleWidth, 0, handleRight.x - handleLeft.x, indicator.height));
		}

		// Both values map onto the span [xMin + w, xMax - w], where w is the right handle's width.
		// On a track from 0 to 220 with 20-pixel handles, the span is 20..200. A left handle at 0
		// gives min 0, and a right handle at 110 gives max 0.5.
		float newMinValue = Mathf.InverseLerp(_absoluteRect.xMin + handleRight.width, _absoluteRect.xMax - handleRight.width, handleLeft.absoluteX + handleRight.width);
		float newMaxValue = Mathf.InverseLerp(_absoluteRect.xMin + handleRight.width, _absoluteRect.xMax - handleRight.width, handleRight.absoluteX);
		// OnChange fires only when at least one value actually changed.
		if(newMinValue != _min || newMaxValue != _max)
		{
			_min = newMinValue;
			_max = newMaxValue;
			if(OnChange != null)
			{
				OnChange(_min, _max);
			}
		}
	}

	void OnMouseUp()
	{
		// States are only reset if a handle was highlighted or dragged.
		if(handleRight.state != NanoState.IDLE || handleLeft.state != NanoState.IDLE)
		{
			if(ContainsAbsolute(Nano.mouse.position))
			{
				if(isOverRightHandle)
				{
					handleRight.state = NanoState.EXCITED;
					handleLeft.state = NanoState.IDLE;
				}
				else
				{
					handleRight.state = NanoState.IDLE;
					handleLeft.state = NanoState.EXCITED;
				}
			}
			else
			{
				handleLeft.state = NanoState.IDLE;
				handleRight.state = NanoState.IDLE;
			}
		}

		// The handler unbinds itself, so it runs once per press.
		Nano.mouse.UnbindUpEvent(OnMouseUp);
	}

	public void SetRange(float min, float max)
	{
		// An inverted range only logs a warning and leaves both values unchanged.
		if(min > max)
		{
			Debug.LogWarning("Nano: RangeSlider: min is bigger than max");
			return;
		}
		SetMin(min);
		SetMax(max);
	}

	/// <summary>
	/// Collapses the range to a single point by placing both handles at the same value.
	/// </summary>
	public void SetValue(float value)
	{
		SetMin(value);
		SetMax(value);
	}

	public void SetMin(float min)
	{
		// The value is clamped to 0..1, and max is pushed up if min now exceeds it. SetMax only
		// calls back into SetMin when min > max, so the mutual calls stop.
		_min = Mathf.Clamp01(min);
		if(_min > max)
		{
			SetMax(_min);
		}
		// Left handle range is xMin to xMax minus both handle widths. On a 0..220 track with
		// 20-pixel handles that is 0..200, so min 0.5 puts it at 100.
		handleLeft.absoluteX = Mathf.RoundToInt(Mathf.Lerp(_absoluteRect.xMin, _absoluteRect.xMax - handleRight.width - handleLeft.width, _min));
		if(indicator != null)
		{
			indicator.absoluteX = handleLeft.absoluteX + Mathf.RoundToInt(handleLeft.width * 0.5f);
			// The indicator spans from the centre of the left handle to the centre of the right
			// handle.
			indicator.width = handleRight.absoluteX + Mathf.RoundToInt(handleRight.width * 0.5f) - indicator.absoluteX;
		}
	}

	public void SetMax(float max)
	{
		_max = Mathf.Clamp01(max);
		if(min > _max)
		{
			SetMin(_max);
		}
		// Right handle range is xMin plus the left width to xMax minus the right width. On a
		// 0..220 track with 20-pixel handles that is 20..200, so max 0.5 puts it at 110.
		handleRight.absoluteX = Mathf.RoundToInt(Mathf.Lerp(_absoluteRect.xMin + handleLeft.width, _absoluteRect.xMax - handleRight.width, _max));
		if(indicator != null)
		{
			indicator.absoluteX = handleLeft.absoluteX + Mathf.RoundToInt(handleLeft.width * 0.5f);
			indicator.width = handleRight.absoluteX + Mathf.RoundToInt(handleRight.width * 0.5f) - indicator.absoluteX;
		}
	}
}
