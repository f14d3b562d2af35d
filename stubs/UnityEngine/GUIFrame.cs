// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

// Engine.Frame calls Begin() once a frame before the OnGUI calls: it sets Event.current from this frame's input (not part of the engine's API).
internal static class GUIFrame {
	internal static void Begin() {
		GUI.BeginFrame();
		Event e = new Event();
		e.type = EventType.Repaint;
		if (Input._buttonWentDown) {
			e.type = EventType.MouseDown;
		} else if (Input._buttonWentUp) {
			e.type = EventType.MouseUp;
		} else if (Input._firstKeyDown != KeyCode.None) {
			e.type = EventType.KeyDown;
			e.keyCode = Input._firstKeyDown;
		} else if (Input._scroll != 0f) {
			e.type = EventType.ScrollWheel;
			// The engine's wheel delta: lines, positive when scrolling down.
			e.delta = new Vector2(0f, -Input._scroll * 3f);
		} else if (Input._buttonHeld && (Input._mouseDelta.x != 0f || Input._mouseDelta.y != 0f)) {
			e.type = EventType.MouseDrag;
			e.delta = new Vector2(Input._mouseDelta.x, -Input._mouseDelta.y);
		}
		Event.current = e;
	}

	// The mouse in GUI coordinates (top-left origin).
	internal static Vector2 mouse {
		get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
	}
}

}
