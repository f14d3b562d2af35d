/*
 * Draws the texture stretched over the absolute rect in each OnGUI call under the object's tint. A
 * null texture draws nothing, but the colour is still restored.
 */
using UnityEngine;

public class NanoFakeImage : NanoFakeObject
{
	public Texture2D texture;

	public NanoFakeImage(NanoBin parent, PixelRect relativeRect, Texture2D texture) : base(parent, relativeRect)
	{
		this.texture = texture;
	}

	public override void OnGUI()
	{
		Color unityTint = GUI.color;
		GUI.color = tint;
		if(texture != null)
		{
			GUI.DrawTexture(_absoluteRect.unityRect, texture);
		}
		GUI.color = unityTint;
	}
}
