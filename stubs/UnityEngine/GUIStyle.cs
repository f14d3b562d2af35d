// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class GUIStyle {
	public GUIStyle() { }
	public GUIStyleState active { get; set; }
	public float CalcHeight(GUIContent content, float width) { return default; }
	public Vector2 CalcSize(GUIContent content) { return default; }
	public Font font { get; set; }
	public GUIStyleState hover { get; set; }
	public GUIStyleState normal { get; set; }
	public bool wordWrap { get; set; }
}

}
