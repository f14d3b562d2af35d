// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class GUILayout {
	public static void BeginArea(Rect screenRect) { }
	public static void BeginHorizontal(params GUILayoutOption[] options) { }
	public static void BeginVertical(params GUILayoutOption[] options) { }
	public static bool Button(string text, params GUILayoutOption[] options) { return default; }
	public static void EndArea() { }
	public static void EndHorizontal() { }
	public static void EndVertical() { }
	public static void FlexibleSpace() { }
	public static GUILayoutOption Height(float height) { return default; }
	public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return default; }
	public static void Label(Texture image, params GUILayoutOption[] options) { }
	public static void Label(string text, params GUILayoutOption[] options) { }
	public static void Space(float pixels) { }
	public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return default; }
	public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return default; }
	public static GUILayoutOption Width(float width) { return default; }
}

}
