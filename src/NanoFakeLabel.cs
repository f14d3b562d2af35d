/*
 * Draws its text into the absolute rect in each OnGUI call. It uses its own GUIStyle (white text,
 * the given font and wrapping) under the object's tint, and restores GUI.color afterwards.
 */
using UnityEngine;

public class NanoFakeLabel : NanoFakeObject
{
	public string text;
	public GUIStyle style;

	public NanoFakeLabel(NanoBin parent, PixelRect relativeRect, string text, Font font, bool wordWrap) : base(parent, relativeRect)
	{
		this.text = text;
		style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.font = font;
		style.wordWrap = wordWrap;
	}

	public override void OnGUI()
	{
		Color unityTint = GUI.color;
		GUI.color = tint;
		GUI.Label(_absoluteRect.unityRect, text, style);
		GUI.color = unityTint;
	}
}
