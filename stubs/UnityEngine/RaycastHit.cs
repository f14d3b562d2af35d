// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct RaycastHit {
	Vector3 _point;
	Vector3 _normal;
	float _distance;
	Collider _collider;

	public RaycastHit() { }

	public Vector3 point { get { return _point; } set { _point = value; } }
	public Vector3 normal { get { return _normal; } set { _normal = value; } }
	public float distance { get { return _distance; } set { _distance = value; } }
	public Collider collider { get { return _collider; } internal set { _collider = value; } }
	public Transform transform { get { return _collider != null ? _collider.transform : null; } }
}

}
