/*
 * Keeps an orthographic map camera orbiting a target point. Left-dragging inside the camera's
 * pixel rect changes pitch and yaw, and every change rebuilds the camera pose from the two angles
 * and the offset. Update only does this after Activate and while interactive is true, and it
 * notifies the studio on each orbiting frame.
 */
using UnityEngine;

public class MapOrbiter {

    public Camera camera;
    const int BUTTON_HEIGHT = 14;
    const int BUTTON_WIDTH = 14;
    const float ORBIT_SPEED = 3.0f;
    bool _isActive;
    bool _isOrbiting;
    Vector3 _offset = Vector3.zero;
    /// <summary>
    /// Pitch in degrees. At 90 the camera looks straight down, and orbiting keeps it within 0..90.
    /// </summary>
    float rotX = 90;
    float rotY;
    public Vector3 defaultOffset;
    public bool interactive = true;

    public MapOrbiter(Camera camera) {
        this.camera = camera;
        camera.orthographic = true;
        camera.orthographicSize = 100;
        defaultOffset = Vector3.up * 30 * 0.5f;
        offset = defaultOffset;
    }

    public bool isOrbiting {
        get { return _isOrbiting; }
    }

    public bool isActive {
        get { return _isActive; }
    }

    public Vector3 offset {
        set {
            _offset = value;
            UpdateCameraTransform();
        }
    }

    public void Activate() {
        _isActive = true;
    }

    public void Deactivate() {
        _isActive = false;
        if (_isOrbiting) {
            _isOrbiting = false;
        }
    }

    public void Update() {
        if (_isActive && interactive) {
            if (_isOrbiting) {
                rotX = Mathf.Clamp(rotX - Input.GetAxis("Mouse Y") * ORBIT_SPEED, 0, 90);
                // C# % keeps the sign, so yaw stays strictly between -360 and 360 rather than
                // wrapping into 0..360.
                rotY = (rotY + Input.GetAxis("Mouse X") * ORBIT_SPEED) % 360;
                UpdateCameraTransform();
                StudioManager.studio.OnMapRotated();
                if (Input.GetMouseButtonUp(0)) {
                    _isOrbiting = false;
                }
            } else if (Input.GetMouseButtonDown(0)) {
                if (camera.pixelRect.Contains(Input.mousePosition)) {
                    _isOrbiting = true;
                }
            }
        }
    }

    public void EnsureAngle() {
        if (rotX < 20) {
            rotX = 20;
            UpdateCameraTransform();
        }
    }

    void UpdateCameraTransform() {
        camera.transform.rotation = Quaternion.Euler(rotX, rotY, 0);
        // Places the camera 100 units back along its view direction from the offset. At pitch 90,
        // yaw 0 and the default offset (0,15,0), that gives (0,115,0).
        camera.transform.position = camera.transform.rotation * -Vector3.forward * 100 + _offset;
    }
}
