/*
 * Draws a fixed demo panel of Unity immediate-mode GUI controls every time OnGUI runs. Each
 * control takes its current value and returns the new one, which is written back to a static
 * field, so the state lasts between calls and is shared by every instance. DoMyWindow fills in the
 * contents of the draggable window.
 */
using UnityEngine;

[System.Serializable]
public class ControlP5 : MonoBehaviour
{
	/// <summary>
	/// Assigned at the start of each OnGUI call so every control drawn after it uses this skin.
	/// </summary>
	public GUISkin mySkin;
	

	/// <summary>
	/// Holds the index of the selected toolbar button, from 0 to 3 for the four strings.
	/// </summary>
	public static int toolbarInt = 0; 
	public static string[] toolbarStrings = {"Button 1", "Button 2", "Button 3", "button 4" }; 

	public static float SliderValue = 0.0f; 

	public static float ScrollbarValue = 0.0f;

	public static int selectionGridInt = 0; 
	public static string[] selectionGridStrings = {"Button 1", "Button 2", "Button 3", "Button 4" }; 

	public static bool toggleBool = false; 
	public static bool toggleBool2 = false; 
	public static bool toggleBool3 = true; 
	public static bool toggleBool4 = false; 

	public static string stringToEditOnTextField = "Enter Text"; 
	public static string passwordToEdit = "Password"; 

	public static Vector2 scrollViewPosition = Vector2.zero; 
	
	public static string insideTheScrollView = "This is inside the ScrollView..."; 


	public static Rect windowRect = new Rect(320, 28, 260, 104);

	public virtual void OnGUI()
	{
		GUI.skin = mySkin; 
		
		GUI.Label(new Rect(10, 10, 200, 15), "Toolbar"); 
		toolbarInt = GUI.Toolbar (new Rect(10, 28, 260, 20), toolbarInt, toolbarStrings);


		GUI.Label(new Rect(10, 70, 200, 15), "Selection Grid"); 
		// An xCount of 2 lays the four strings out as a 2×2 grid inside the 44-pixel-high rect.
		selectionGridInt = GUI.SelectionGrid(new Rect(10, 88, 260, 44), selectionGridInt, selectionGridStrings, 2);


		// Scroll Views
		GUI.Label(new Rect(10, 154, 200, 15), "Scroll View"); // Label

		// The 260×64 viewport shows part of the 400×400 content, so it scrolls on both axes.
		scrollViewPosition = GUI.BeginScrollView(new Rect(10, 172, 260, 64), scrollViewPosition, 
	                      	new Rect(0,0,400,400)); // Create scroll view

			// The text area is capped at 200 characters.
			insideTheScrollView = GUI.TextArea(new Rect(0,0,400,400), insideTheScrollView, 200); // Text area to be scrolled in scroolview

		GUI.EndScrollView(); // End scroll view

		// Text or Password Fields
		GUI.Label(new Rect(10, 258, 200, 15), "Text Field");
		stringToEditOnTextField = GUI.TextField(new Rect(10, 276, 126, 20), stringToEditOnTextField, 150); 

		GUI.Label(new Rect(140,258,200,15), "Password Field");
		// Each character is shown as '*', with at most 25 characters.
		passwordToEdit = GUI.PasswordField(new Rect(140,276, 130, 20), passwordToEdit, '*', 25);

		// Toggles
		GUI.Label(new Rect(10, 318, 200, 15), "Toggles"); 
		toggleBool = GUI.Toggle(new Rect(10, 336, 20, 20), toggleBool, "50"); 
		toggleBool2 = GUI.Toggle(new Rect(75, 336, 20, 20), toggleBool2, "140"); 
		toggleBool3 = GUI.Toggle(new Rect(140, 336, 20, 20), toggleBool3, "50");
		toggleBool4 = GUI.Toggle(new Rect(205, 336, 20, 20), toggleBool4, "77");


		// Window
		GUI.Label(new Rect(320, 10, 200, 15), "Window"); 
		// The returned rect includes any drag movement, so storing it keeps the window where it
		// was moved.
		windowRect = GUI.Window(0, windowRect, DoMyWindow, "Dragable Window"); 

		// Sliders
		GUI.Label(new Rect(320, 154, 200, 15), "Horizontal Slider"); 
		// Both sliders read and write SliderValue, so moving one moves the other, within 0 to 127.
		SliderValue = GUI.HorizontalSlider(new Rect(320, 172, 260, 12), SliderValue, 0.0f, 127.0f);
		
		GUI.Label(new Rect(320, 206, 200, 15), "Horizontal Scrollbar"); 
		// The arguments give a thumb size of 0 and a range from 1 to 10.
		ScrollbarValue = GUI.HorizontalScrollbar(new Rect(320, 224, 260, 12), ScrollbarValue, 0.0f, 1.0f, 10.0f); // Horizontal Scrollbar


		// Vertical Sliders and Scrollbars
		GUI.Label(new Rect(320, 258, 200, 15), "Vertical Slider"); 
		SliderValue = GUI.VerticalSlider(new Rect(320, 276, 12, 72), SliderValue, 0.0f, 127.0f);

		GUI.Label(new Rect(450, 258, 200, 15), "Vertical Scrollbar"); 
		ScrollbarValue = GUI.VerticalScrollbar(new Rect(450, 276, 12, 72), ScrollbarValue, 0.0f, 1.0f, 10.0f); // Vertical Scrollbar


	}

	public virtual void DoMyWindow(int windowID) {
		// The 20-pixel strip at the top is the drag handle, and the width of 10000 covers any
		// window width.
		GUI.DragWindow(new Rect(0,0,10000,20)); 
	}
}
