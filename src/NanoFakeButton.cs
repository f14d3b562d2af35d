/*
 * Draws a tinted immediate-mode GUI button with idle, hover and pressed backgrounds taken from
 * three textures, and calls every bound handler when it is clicked.
 */
using UnityEngine;

public class NanoFakeButton : NanoFakeObject
{
	GUIStyle style;
	NanoAction OnActivationEvent;

	public NanoFakeButton(NanoBin parent, PixelRect relativeRect, Texture2D idleTexture, Texture2D excitedTexture, Texture2D activeTexture) : base(parent, relativeRect)
	{
		style = new GUIStyle();
		style.normal.background = idleTexture;
		style.hover.background = excitedTexture;
		style.active.background = activeTexture;
	}

	public void BindActivationEvent(NanoAction Method)
	{
		OnActivationEvent += Method;
	}

	public override void OnGUI()
	{
		// GUI.color is saved and restored so the tint colours only this button and not later GUI
		// calls.
		Color unityTint = GUI.color;
		GUI.color = tint;

		// An empty caption means only the style backgrounds are drawn.
		if(GUI.Button(_absoluteRect.unityRect, string.Empty, style))
		{
			if(OnActivationEvent != null)
			{
				OnActivationEvent();
			}
		}

		GUI.color = unityTint;
	}
}
