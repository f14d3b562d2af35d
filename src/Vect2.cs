/*
 * Float 2D vector that converts to and from Unity's Vector2 and Vector3, with component-wise
 * arithmetic, rounding, clamping to a Rect and length comparisons.
 */
using System;
using UnityEngine;

/// <summary>
/// Mutable float 2D vector. Set/Add/Subtract/Scale/Divide/Round/Clamp change it in place;
/// Added/Scaled and the operators return copies.
/// </summary>
public struct Vect2 {
	public float x;
	public float y;

	public Vect2(float x, float y) {
		this.x = x;
		this.y = y;
	}

	// Unit vector at the angle (radians): (cos, sin).
	public Vect2(float angle) {
		x = (float)Math.Cos(angle);
		y = (float)Math.Sin(angle);
	}

	public Vect2(Vector2 v) {
		x = v.x;
		y = v.y;
	}

	/// <summary>
	/// Only x and y are taken, so a world position (x, y, z) loses its z.
	/// </summary>
	public Vect2(Vector3 v) {
		x = v.x;
		y = v.y;
	}

	public static Vect2 zero { get { return new Vect2(0f, 0f); } }

	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

	public Vector2 vector2 { get { return new Vector2(x, y); } }

	// (x, y, 0), as for a screen point.
	public Vector3 vector3 { get { return new Vector3(x, y, 0f); } }

	public void Set(float x, float y) {
		this.x = x;
		this.y = y;
	}

	public void Add(float x, float y) {
		this.x += x;
		this.y += y;
	}

	public Vect2 Added(float x, float y) {
		return new Vect2(this.x + x, this.y + y);
	}

	/// <summary>
	/// Subtracts the same amount from both components, not a vector: (3, 5) minus 1 is (2, 4).
	/// </summary>
	public void Subtract(float v) {
		x -= v;
		y -= v;
	}

	public void Subtract(float x, float y) {
		this.x -= x;
		this.y -= y;
	}

	public void Scale(float s) {
		x *= s;
		y *= s;
	}

	/// <summary>
	/// Scales each component by its own factor, so (2, 3) scaled by (2, 0.5) is (4, 1.5).
	/// </summary>
	public void Scale(float x, float y) {
		this.x *= x;
		this.y *= y;
	}

	public Vect2 Scaled(float s) {
		return new Vect2(x * s, y * s);
	}

	public void Divide(float d) {
		x /= d;
		y /= d;
	}

	public void Divide(float x, float y) {
		this.x /= x;
		this.y /= y;
	}

	/// <summary>
	/// Math.Round takes halves to the even neighbour, so (0.5, 1.5) becomes (0, 2).
	/// </summary>
	public void Round() {
		x = (float)Math.Round(x);
		y = (float)Math.Round(y);
	}

	// Keeps the point inside the rect, edges included.
	public void Clamp(Rect rect) {
		// Unity's xMax and yMax are x + width and y + height, so (12, -3) in a 10 by 10 rect at
		// the origin becomes (10, 0).
		x = Math.Max(rect.xMin, Math.Min(rect.xMax, x));
		y = Math.Max(rect.yMin, Math.Min(rect.yMax, y));
	}

	/// <summary>
	/// The comparison is strict, so a vector of exactly that length is neither less nor greater.
	/// </summary>
	public bool IsLessThan(float length) {
		return magnitude < length;
	}

	public bool IsGreaterThan(float length) {
		return magnitude > length;
	}

	public static float Distance(Vect2 a, Vect2 b) {
		return (a - b).magnitude;
	}

	public static Vect2 operator +(Vect2 a, Vect2 b) {
		return new Vect2(a.x + b.x, a.y + b.y);
	}

	public static Vect2 operator -(Vect2 a, Vect2 b) {
		return new Vect2(a.x - b.x, a.y - b.y);
	}

	/// <summary>
	/// Only vector times scalar is defined, so write v * 2, not 2 * v.
	/// </summary>
	public static Vect2 operator *(Vect2 a, float s) {
		return new Vect2(a.x * s, a.y * s);
	}
}
