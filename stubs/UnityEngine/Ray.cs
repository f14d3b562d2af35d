// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Ray {
	Vector3 _origin;
	Vector3 _direction;

	public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

	public Vector3 origin { get { return _origin; } set { _origin = value; } }
	public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

	public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", _origin, _direction); }
}

}
