/*
 * Holds a per-frame float envelope sampled at frameRate. It can look up a value at a 0..1
 * position, scale the values so the peak becomes 1, and extend each peak with a cubic decay.
 */
using UnityEngine;

public struct FloatBuffer
{
	public float[] values;
	public int frameRate;
	
	public FloatBuffer(float[] values, int frameRate)
	{
		this.values = values;
		this.frameRate = frameRate;
	}
	
	public int Length
	{
		get { return values.Length; }
	}
	
	public bool isSet
	{
		get { return (values != null); }
	}
		
	public float GetInterpolated(float interpolator)
	{
		// Example: with 5 values and interpolator 0.6, index is 2.4, so the result lerps values[2]
		// and values[3] by 0.4. The interpolator must lie in 0..1 to stay in range.
		float index = (interpolator == 0) ? 0 : interpolator * (values.Length - 1);
		int index0 = Mathf.FloorToInt(index);
		int index1 = Mathf.CeilToInt(index);
		float t = index - index0;
		return Mathf.Lerp(values[index0], values[index1], t);
	}
	
	public void Normalize()
	{
		float inverseMax = 1f / Helpers.Array.FindMax(values);
		for(int i = 0; i < values.Length; i++) { values[i] *= inverseMax; }
	}
	
	public void SlopeDown()
	{
		int tailFrames = (int)Mathf.Clamp((frameRate * 0.5f), 0, values.Length);
		
		int lastHighest = 0;
		
		// The loop runs tailFrames past the end with wrapped indices, so peaks near the end decay
		// into the start. A value is raised to (1 - d/tail)^3 times the last peak when that is
		// higher; otherwise it becomes the new peak.
		for(int i = 1; i < values.Length + tailFrames; i++)
		{
			int framesFromLastHighest = i - lastHighest;
			int index0 = lastHighest % values.Length;
			float slopedDownValue = (framesFromLastHighest < tailFrames) ? Mathf.Pow((1 - ((float)framesFromLastHighest / (float)tailFrames)), 3) * values[index0] : 0;
			
			int index1 = (i % values.Length);
			
			if(slopedDownValue > values[index1])
			{
				values[index1] = slopedDownValue;
			}
			else
			{
				lastHighest = i;
			}
			
		}
	}
}
