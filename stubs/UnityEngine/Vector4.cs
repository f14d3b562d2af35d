// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Vector4 {
	public Vector4(float x, float y, float z, float w) { }
	public static implicit operator Vector3(Vector4 v) { return default; }
	public static implicit operator Vector4(Vector3 v) { return default; }
}

}
