using UnityEngine;

/// <summary>
/// The box menu's floor: pressing, dragging and releasing the mouse on its collider drags the box
/// camera.
/// </summary>
public class Floor3DButton : MonoBehaviour {
	private BoxCameraController cameraController;

	void Start() {
		cameraController = FindObjectOfType(typeof(BoxCameraController)) as BoxCameraController;
	}

	void OnMouseDown() {
		cameraController.OnFloorDown();
	}

	void OnMouseDrag() {
		cameraController.OnFloorDrag();
	}

	void OnMouseUp() {
		cameraController.OnFloorUp();
	}
}
