// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Vector3 {
	public Vector3(float x, float y) { }
	public Vector3(float x, float y, float z) { }
	public static bool operator !=(Vector3 lhs, Vector3 rhs) { return default; }
	public static bool operator ==(Vector3 lhs, Vector3 rhs) { return default; }
	public static Vector3 operator *(Vector3 a, float d) { return default; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return default; }
	public static Vector3 operator -(Vector3 a) { return default; }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return default; }
	public static float Distance(Vector3 a, Vector3 b) { return default; }
	public static Vector3 forward { get; set; }
	public static Vector3 left { get; set; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return default; }
	public static Vector3 one { get; set; }
	public static Vector3 right { get; set; }
	public static Vector3 up { get; set; }
	public float x;
	public float y;
	public float z;
	public static Vector3 zero { get; set; }
}

}
