// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Matrix4x4 {
	public Matrix4x4() { }
	public float this[int index] { get { return 0; } set { } }
	public Vector3 MultiplyPoint3x4(Vector3 v) { return default; }
	public Vector3 MultiplyVector(Vector3 v) { return default; }
	public void SetColumn(int i, Vector4 v) { }
}

}
