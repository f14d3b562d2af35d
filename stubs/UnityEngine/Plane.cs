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

	public Vector3 normal { get { return _normal; } set { _normal = value; } }
	public float distance { get { return _distance; } set { _distance = value; } }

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
