// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Bounds {
	Vector3 _center;
	Vector3 _extents;

	public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }

	public Vector3 center { get { return _center; } set { _center = value; } }
	public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
	public Vector3 extents { get { return _extents; } set { _extents = value; } }
	public Vector3 min { get { return _center - _extents; } set { SetMinMax(value, max); } }
	public Vector3 max { get { return _center + _extents; } set { SetMinMax(min, value); } }

	public void SetMinMax(Vector3 min, Vector3 max) { _extents = (max - min) * 0.5f; _center = min + _extents; }
	public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
	public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }
	public void Expand(float amount) { amount *= 0.5f; _extents += new Vector3(amount, amount, amount); }
	public void Expand(Vector3 amount) { _extents += amount * 0.5f; }

	public bool Contains(Vector3 point) {
		Vector3 lo = min, hi = max;
		return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
	}
	public bool Intersects(Bounds bounds) {
		Vector3 lo = min, hi = max, blo = bounds.min, bhi = bounds.max;
		return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
	}
	public float SqrDistance(Vector3 point) {
		Vector3 d = Vector3.Max(Vector3.Max(min - point, point - max), Vector3.zero);
		return d.sqrMagnitude;
	}

	public static bool operator ==(Bounds lhs, Bounds rhs) { return lhs._center == rhs._center && lhs._extents == rhs._extents; }
	public static bool operator !=(Bounds lhs, Bounds rhs) { return !(lhs == rhs); }
	public override bool Equals(object other) { return other is Bounds b && _center.Equals(b._center) && _extents.Equals(b._extents); }
	public override int GetHashCode() { return _center.GetHashCode() ^ (_extents.GetHashCode() << 2); }
	public override string ToString() { return string.Format("Center: {0}, Extents: {1}", _center, _extents); }
}

}
