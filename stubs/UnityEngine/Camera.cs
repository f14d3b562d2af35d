// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Draws nothing; keeps its settings and does the real projections. It looks along its +z, screen y is up from the bottom.
public sealed partial class Camera : Behaviour {
	Rect _rect = new Rect(0, 0, 1, 1);

	public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
	public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
	public int cullingMask { get; set; } = -1;
	public float depth { get; set; }
	public float fieldOfView { get; set; } = 60f;
	public float nearClipPlane { get; set; } = 0.3f;
	/// <summary>
	/// Internal in this stub, so code outside the engine cannot read or set it, unlike Unity, where
	/// farClipPlane is public; the default of 1000 is the same.
	/// </summary>
	internal float farClipPlane { get; set; } = 1000f;
	public bool orthographic { get; set; }
	public float orthographicSize { get; set; } = 5f;
	public RenderTexture targetTexture { get; set; }

	// The enabled camera on an object named "Main Camera", else the first enabled camera.
	public static Camera main {
		get {
			Camera first = null;
			foreach (Camera c in FindAll<Camera>()) {
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				// Unity picks the main camera by the "MainCamera" tag, not by the object's name as
				// this stub does.
				if (c.gameObject.name == "Main Camera") return c;
				if (first == null) first = c;
			}
			return first;
		}
	}

	float targetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
	float targetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

	// Kept as a fraction of the target (the screen or targetTexture), as the engine does.
	public Rect pixelRect {
		get {
			float w = targetWidth, h = targetHeight;
			return new Rect(_rect.x * w, _rect.y * h, _rect.width * w, _rect.height * h);
		}
		set {
			float w = targetWidth, h = targetHeight;
			_rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
		}
	}
	public int pixelWidth { get { return (int)pixelRect.width; } }
	public int pixelHeight { get { return (int)pixelRect.height; } }
	/// <summary>
	/// Private and always derived from pixelRect in this stub, unlike Unity, where aspect is public
	/// and can be set to override the ratio.
	/// </summary>
	float aspect { get { Rect r = pixelRect; return r.width / r.height; } }

	public void Render() {
		gameObject.Send("OnPreRender");
		gameObject.Send("OnPostRender");
	}

	public Vector3 WorldToViewportPoint(Vector3 position) {
		Vector3 l = ToLocal(position);
		float hh = HalfHeight(l.z), hw = hh * aspect;
		return new Vector3(0.5f + 0.5f * l.x / hw, 0.5f + 0.5f * l.y / hh, l.z);
	}

	public Vector3 WorldToScreenPoint(Vector3 position) {
		Vector3 v = WorldToViewportPoint(position);
		Rect r = pixelRect;
		return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
	}

	public Vector3 ScreenToViewportPoint(Vector3 position) {
		Rect r = pixelRect;
		return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
	}

	public Vector3 ScreenToWorldPoint(Vector3 position) {
		return ToWorld(ViewportToLocal(ScreenToViewportPoint(position)));
	}

	// Starts on the near plane; through the eye when perspective, along forward when orthographic.
	public Ray ScreenPointToRay(Vector3 position) {
		Vector3 v = ScreenToViewportPoint(position);
		Vector3 origin = ToWorld(ViewportToLocal(new Vector3(v.x, v.y, nearClipPlane)));
		Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
		return new Ray(origin, direction);
	}

	internal Plane[] FrustumPlanes() {
		Quaternion q = transform.rotation;
		Vector3 p = transform.position;
		Vector3 right = q * Vector3.right, up = q * Vector3.up, fwd = q * Vector3.forward;
		Plane[] planes = new Plane[6];
		if (orthographic) {
			float hh = orthographicSize, hw = hh * aspect;
			planes[0] = new Plane(right, p - right * hw);
			planes[1] = new Plane(-right, p + right * hw);
			planes[2] = new Plane(up, p - up * hh);
			planes[3] = new Plane(-up, p + up * hh);
		} else {
			float tv = HalfHeight(1f), th = tv * aspect;
			planes[0] = new Plane(GeometryUtility.Normalized(right + fwd * th), p);
			planes[1] = new Plane(GeometryUtility.Normalized(fwd * th - right), p);
			planes[2] = new Plane(GeometryUtility.Normalized(up + fwd * tv), p);
			planes[3] = new Plane(GeometryUtility.Normalized(fwd * tv - up), p);
		}
		planes[4] = new Plane(fwd, p + fwd * nearClipPlane);
		planes[5] = new Plane(-fwd, p + fwd * farClipPlane);
		return planes;
	}

	// Half the view's height at the given distance along forward.
	float HalfHeight(float distance) {
		return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
	}

	Vector3 ViewportToLocal(Vector3 v) {
		float hh = HalfHeight(v.z), hw = hh * aspect;
		return new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
	}

	Vector3 ToLocal(Vector3 world) {
		Quaternion q = transform.rotation;
		Vector3 d = world - transform.position;
		return new Vector3(GeometryUtility.Dot(d, q * Vector3.right), GeometryUtility.Dot(d, q * Vector3.up), GeometryUtility.Dot(d, q * Vector3.forward));
	}

	Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }
}

}
