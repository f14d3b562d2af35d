/*
 * Single-line counterpart of the text area: GUI.TextField draws and edits a string capped at
 * maxCharCount characters. Bound handlers receive the new string after each edit. When the field
 * is not interactive, focus is taken away so it cannot be typed into.
 */
using UnityEngine;

public class NanoTextField : NanoFakeObject
{
	private string editableString = string.Empty;
	public bool interactive = true;
	private int maxCharCount;

	private string controlName;
	private NanoMessage OnChange;

	/// <summary>
	/// This setter replaces the shown text without calling the change handlers.
	/// </summary>
	public string text
	{
		set
		{
			editableString = value;
		}
	}

	public NanoTextField(NanoBin parent, PixelRect relativeRect, string text, int maxCharCount) : base(parent, relativeRect)
	{
		editableString = text;
		this.maxCharCount = maxCharCount;
		// The name makes this field's focus distinguishable from other fields.
		controlName = "control" + GetHashCode().ToString();
	}

	public override void OnGUI()
	{
		GUI.SetNextControlName(controlName);
		// GUI.changed is reset before drawing so only an edit in this field triggers OnChange.
		GUI.changed = false;
		editableString = GUI.TextField(_absoluteRect.unityRect, editableString, maxCharCount);
		if(GUI.changed)
		{
			if(OnChange != null)
			{
				OnChange(editableString);
			}
			GUI.changed = false;
		}
		
		// If the field gains focus while non-interactive, focus moves to Nano.UNFOCUS_CONTROL_NAME
		// on the same frame.
		bool focused = (GUI.GetNameOfFocusedControl() == controlName);
		if(focused && !interactive)
		{
			GUI.FocusControl(Nano.UNFOCUS_CONTROL_NAME);
		}
	}

	public void BindChangeEvent(NanoMessage Method)
	{
		OnChange += Method;
	}
}
