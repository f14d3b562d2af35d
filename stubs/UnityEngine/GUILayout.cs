// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Does no layout: its controls have no rect, so they return the values given (a focused text field still takes typing).
public partial class GUILayout {
	static readonly Rect _none = new Rect(0f, 0f, 0f, 0f);

	public static void BeginArea(Rect screenRect) { GUI.PushGroup(screenRect); }
	public static void BeginHorizontal(params GUILayoutOption[] options) { }
	public static void BeginVertical(params GUILayoutOption[] options) { }
	public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(_none, text); }
	public static void EndArea() { GUI.PopGroup(); }
	public static void EndHorizontal() { }
	public static void EndVertical() { }
	public static void FlexibleSpace() { }
	public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.HorizontalSlider(_none, value, leftValue, rightValue); }
	public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Label(_none, image, null); }
	public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(_none, text); }
	public static void Space(float pixels) { }
	public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.TextField(_none, text, maxLength); }
	public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(_none, value, text); }
	public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
}

}
