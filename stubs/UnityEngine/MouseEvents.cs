// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

// Sends OnMouseEnter/Over/Exit/Down/Drag/Up to the nearest collider under the mouse; Engine.Frame calls it once a frame.
internal static class MouseEvents {
	static GameObject _over, _down;

	internal static void Process() {
		GameObject hit = null;
		Camera camera = Camera.main;
		if (camera != null) {
			float distance;
			// Objects on the Ignore Raycast layer (2) get no mouse messages.
			Collider c = Physics.Nearest(camera.ScreenPointToRay(Input.mousePosition), camera.farClipPlane, camera.cullingMask & ~(1 << 2), out distance);
			if (c != null) hit = c.gameObject;
		}
		if (hit != _over) {
			if (_over != null) _over.Send("OnMouseExit");
			_over = hit;
			if (hit != null) hit.Send("OnMouseEnter");
		}
		if (hit != null) hit.Send("OnMouseOver");
		if (_down != null && Input.GetMouseButton(0)) _down.Send("OnMouseDrag");
		if (hit != null && Input.GetMouseButtonDown(0)) {
			_down = hit;
			hit.Send("OnMouseDown");
		}
		if (_down != null && Input.GetMouseButtonUp(0)) {
			GameObject down = _down;
			_down = null;
			down.Send("OnMouseUp");
		}
	}
}

}
