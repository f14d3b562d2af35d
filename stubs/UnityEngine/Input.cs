// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Input {
	public static float GetAxis(string axisName) { return default; }
	public static bool GetKeyDown(KeyCode key) { return default; }
	public static bool GetKeyDown(string name) { return default; }
	public static bool GetKeyUp(KeyCode key) { return default; }
	public static bool GetMouseButton(int button) { return default; }
	public static bool GetMouseButtonDown(int button) { return default; }
	public static bool GetMouseButtonUp(int button) { return default; }
	public static Vector3 mousePosition { get; set; }
}

}
