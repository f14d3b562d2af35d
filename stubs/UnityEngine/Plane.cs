// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Plane {
	public Plane(Vector3 inNormal, Vector3 inPoint) { }
	public float distance { get; set; }
	public bool Raycast(Ray ray, out float enter) { enter = default; return default; }
}

}
