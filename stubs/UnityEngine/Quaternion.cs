// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Quaternion {
	public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { return default; }
	public static Vector3 operator *(Quaternion rotation, Vector3 point) { return default; }
	public static Quaternion AngleAxis(float angle, Vector3 axis) { return default; }
	public static Quaternion Euler(float x, float y, float z) { return default; }
	public Vector3 eulerAngles { get; set; }
	public static Quaternion identity { get; set; }
	public static Quaternion LookRotation(Vector3 forward) { return default; }
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return default; }
}

}
