/*
 * Shows a centered text field whose text is copied into the label below it only when Return or
 * keypad Enter is pressed while that field has keyboard focus, and then moves focus to a named
 * empty label drawn after the centered block.
 */
using UnityEngine;

public class GUIFocusTest : MonoBehaviour {
	private string actualTitle = string.Empty;
	private string editableTitle = "enter text here";
	private string titleFieldControlName = "TitleInput";
	private string nothingControlName = " ";

	private void OnGUI() {
		Helpers.GUI.BeginCentered();
		GUI.SetNextControlName(titleFieldControlName);
		editableTitle = GUILayout.TextField(editableTitle, 20, GUILayout.Width(200));
		GUILayout.Label(actualTitle);

		if (Event.current.type == EventType.KeyDown) {
			if (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter) {
				// Return pressed while any other control, or none, has focus leaves the shown
				// title unchanged.
				if (GUI.GetNameOfFocusedControl() == titleFieldControlName) {
					GUI.FocusControl(nothingControlName);
					actualTitle = editableTitle;
				}
			}
		}
		Helpers.GUI.EndCentered();

		// This label is drawn every frame under the name that FocusControl uses above.
		GUI.SetNextControlName(nothingControlName);
		GUILayout.Label(string.Empty);
	}
}
