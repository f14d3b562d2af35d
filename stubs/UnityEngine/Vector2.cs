// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Vector2 {
	public Vector2(float x, float y) { }
	public static bool operator !=(Vector2 lhs, Vector2 rhs) { return default; }
	public static bool operator ==(Vector2 lhs, Vector2 rhs) { return default; }
	public static Vector2 operator *(Vector2 a, float d) { return default; }
	public static implicit operator Vector2(Vector3 v) { return default; }
	public float x;
	public float y;
	public static Vector2 zero { get; set; }
}

}
