/*
 * Vertical variant of NanoSlider that overrides the offset, drag and SetValue steps to work on y.
 * Value 0 places the handle at yMax minus its height, and value 1 places it at yMin. The indicator
 * spans from the handle's centre to the slider's far edge.
 */
using UnityEngine;

public class NanoVerticalSlider : NanoSlider
{
	public NanoVerticalSlider(NanoBin parent, PixelRect relativeRect, NanoSliderStyle style, float value) : base(parent, relativeRect, style, value)
	{
	}

	protected override int GetMouseOffset()
	{
		return Nano.mouse.position.y - handle.absoluteY;
	}

	protected override void DragHandle()
	{
		int halfHandleHeight = Mathf.RoundToInt(handle.height * 0.5f);

		int originPoint = dragOffset == 0 ? halfHandleHeight : dragOffset;
		int handlePosition = Nano.mouse.position.y - originPoint;
		handlePosition = Mathf.Clamp(handlePosition, _absoluteRect.yMin, _absoluteRect.yMax - handle.height);

		handle.absoluteY = handlePosition;

		if(indicator != null)
		{
			indicator.y = handle.y + halfHandleHeight;
			// With a slider height of 200, handle y 50 and handle height 20, the indicator starts
			// at 60 and is 140 tall.
			indicator.height = height - (handle.y + halfHandleHeight);
		}

		// The endpoints are reversed, so position yMin gives 1. On a 0..200 track with a 20-pixel
		// handle, 180 gives 0 and 90 gives 0.5.
		float newValue = Mathf.InverseLerp(_absoluteRect.yMax - handle.height , _absoluteRect.yMin, handlePosition);
		if(newValue != _value)
		{
			_value = newValue;
			if(OnChange != null)
			{
				OnChange(_value);
			}
		}
	}

	public override void SetValue(float newValue)
	{
		_value = Mathf.Clamp01(newValue);

		// The truncating cast mirrors NanoSlider, so 0.5 on the 180..0 span gives 90.
		handle.absoluteY = (int)Mathf.Lerp(_absoluteRect.yMax - handle.height, _absoluteRect.yMin, _value);
		if(indicator != null)
		{
			int halfHandleHeight = Mathf.RoundToInt(handle.height * 0.5f);
			indicator.y = handle.y + halfHandleHeight;
			indicator.height = height - (handle.y + halfHandleHeight);
		}
	}
}
