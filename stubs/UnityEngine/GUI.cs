// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class GUI {
	public delegate void WindowFunction(int id);
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return default; }
	public static bool Button(Rect position, string text) { return default; }
	public static bool Button(Rect position, string text, GUIStyle style) { return default; }
	public static bool changed { get; set; }
	public static Color color { get; set; }
	public static void DragWindow(Rect position) { }
	public static void DrawTexture(Rect position, Texture image) { }
	public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
	public static void EndScrollView() { }
	public static void FocusControl(string name) { }
	public static string GetNameOfFocusedControl() { return default; }
	public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return default; }
	public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return default; }
	public static void Label(Rect position, Texture image, GUIStyle style) { }
	public static void Label(Rect position, string text) { }
	public static void Label(Rect position, string text, GUIStyle style) { }
	public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return default; }
	public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return default; }
	public static void SetNextControlName(string name) { }
	public static GUISkin skin { get; set; }
	public static string TextArea(Rect position, string text, int maxLength) { return default; }
	public static string TextField(Rect position, string text, int maxLength) { return default; }
	public static bool Toggle(Rect position, bool value, string text) { return default; }
	public static int Toolbar(Rect position, int selected, string[] texts) { return default; }
	public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return default; }
	public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return default; }
	public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text) { return default; }
}

}
