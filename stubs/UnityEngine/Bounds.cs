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
	public Vector3 extents { get { return _extents; } set { _extents = value; } }
	public Vector3 min { get { return _center - _extents; } set { SetMinMax(value, max); } }
	public Vector3 max { get { return _center + _extents; } set { SetMinMax(min, value); } }

	public void SetMinMax(Vector3 min, Vector3 max) { _extents = (max - min) * 0.5f; _center = min + _extents; }

	public override bool Equals(object other) { return other is Bounds b && _center.Equals(b._center) && _extents.Equals(b._extents); }
	public override int GetHashCode() { return _center.GetHashCode() ^ (_extents.GetHashCode() << 2); }
	public override string ToString() { return string.Format("Center: {0}, Extents: {1}", _center, _extents); }
}

}
