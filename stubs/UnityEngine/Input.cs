// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Input {
	/// <summary>
	/// Horizontal and Vertical jump straight to -1, 0 or 1 here, while Unity's default axes ramp
	/// toward those values over a few frames.
	/// </summary>
	public static float GetAxis(string axisName) {
		switch (axisName) {
			case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
			case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
			case "Mouse X": return _mouseDelta.x * 0.1f;
			case "Mouse Y": return _mouseDelta.y * 0.1f;
			case "Mouse ScrollWheel": return _scroll * 0.1f;
		}
		throw new ArgumentException("Input Axis " + axisName + " is not setup.");
	}
	public static bool GetKey(KeyCode key) { return _held.Contains((int)key); }
	public static bool GetKeyDown(KeyCode key) { return _down.Contains((int)key); }
	public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
	public static bool GetKeyUp(KeyCode key) { return _up.Contains((int)key); }
	public static bool GetMouseButton(int button) { return _held.Contains(MouseId(button)); }
	public static bool GetMouseButtonDown(int button) { return _down.Contains(MouseId(button)); }
	public static bool GetMouseButtonUp(int button) { return _up.Contains(MouseId(button)); }
	/// <summary>
	/// Settable here and fixed until the first frame, while Unity's mousePosition is read-only.
	/// </summary>
	public static Vector3 mousePosition { get; set; } = new Vector3(640f, 400f, 0f);
	// Characters typed this frame; '\b' for backspace, '\n' for return.
	public static string inputString { get; private set; } = "";

	static float Axis(KeyCode arrow, KeyCode letter) {
		return GetKey(arrow) || GetKey(letter) ? 1f : 0f;
	}

	// The engine's key names, as in GetKeyDown("space").
	static KeyCode KeyFromName(string name) {
		switch (name) {
			case "space": return KeyCode.Space;
			case "return": return KeyCode.Return;
			case "enter": return KeyCode.KeypadEnter;
			case "escape": return KeyCode.Escape;
			case "backspace": return KeyCode.Backspace;
			case "tab": return KeyCode.Tab;
			case "delete": return KeyCode.Delete;
			case "up": return KeyCode.UpArrow;
			case "down": return KeyCode.DownArrow;
			case "left": return KeyCode.LeftArrow;
			case "right": return KeyCode.RightArrow;
			case "left shift": return KeyCode.LeftShift;
			case "right shift": return KeyCode.RightShift;
			case "left ctrl": return KeyCode.LeftControl;
			case "right ctrl": return KeyCode.RightControl;
			case "left alt": return KeyCode.LeftAlt;
			case "right alt": return KeyCode.RightAlt;
			case "left cmd": return KeyCode.LeftApple;
			case "right cmd": return KeyCode.RightApple;
		}
		if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return (KeyCode)name[0];
		if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return (KeyCode)name[0];
		if (name.Length >= 2 && name[0] == 'f' && int.TryParse(name.Substring(1), out int f) && f >= 1 && f <= 12) return KeyCode.F1 + (f - 1);
		// Key names that Unity accepts but this list lacks, such as "home" or "page up", throw
		// here.
		throw new ArgumentException("Input Key named: " + name + " is unknown");
	}
}

}
