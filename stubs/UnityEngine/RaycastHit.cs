// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct RaycastHit {
	Vector3 _point;
	float _distance;
	Collider _collider;

	public RaycastHit() { }

	public Vector3 point { get { return _point; } set { _point = value; } }
	public float distance { get { return _distance; } set { _distance = value; } }
	public Collider collider { get { return _collider; } internal set { _collider = value; } }
}

}
