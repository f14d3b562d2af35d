// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

public partial struct Plane {
	Vector3 _normal;
	float _distance;

	public Plane(Vector3 inNormal, Vector3 inPoint) { _normal = inNormal.normalized; _distance = -Vector3.Dot(_normal, inPoint); }
	public Plane(Vector3 inNormal, float d) { _normal = inNormal.normalized; _distance = d; }
	public Plane(Vector3 a, Vector3 b, Vector3 c) { _normal = Vector3.Cross(b - a, c - a).normalized; _distance = -Vector3.Dot(_normal, a); }

	public Vector3 normal { get { return _normal; } set { _normal = value; } }
	public float distance { get { return _distance; } set { _distance = value; } }

	public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { this = new Plane(inNormal, inPoint); }
	public void Set3Points(Vector3 a, Vector3 b, Vector3 c) { this = new Plane(a, b, c); }
	public float GetDistanceToPoint(Vector3 inPt) { return Vector3.Dot(_normal, inPt) + _distance; }
	public bool GetSide(Vector3 inPt) { return GetDistanceToPoint(inPt) > 0f; }
	public bool SameSide(Vector3 inPt0, Vector3 inPt1) { return GetSide(inPt0) == GetSide(inPt1); }

	public bool Raycast(Ray ray, out float enter) {
		float a = Vector3.Dot(ray.direction, _normal);
		float num = -Vector3.Dot(ray.origin, _normal) - _distance;
		if (Mathf.Approximately(a, 0f)) {
			enter = 0f;
			return false;
		}
		enter = num / a;
		return enter > 0f;
	}

	public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(normal:({0:F1}, {1:F1}, {2:F1}), distance:{3:F1})", _normal.x, _normal.y, _normal.z, _distance); }
}

}
