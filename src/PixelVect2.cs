/*
 * Integer pixel point whose in-place methods change it, while Added, Subtracted and Multiplied
 * return new ones.
 */
using System;
using UnityEngine;

/// <summary>
/// Mutable integer pixel point or offset of the Nano GUI (top-left origin). Float arguments are rounded.
/// </summary>
public struct PixelVect2 {
	public int x;
	public int y;

	public PixelVect2(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public PixelVect2(Vector2 v) {
		x = (int)Math.Round(v.x);
		y = (int)Math.Round(v.y);
	}

	public static PixelVect2 zero { get { return new PixelVect2(0, 0); } }

	/// <summary>
	/// Squares are taken in double so large coordinates cannot overflow int before the root.
	/// </summary>
	public float magnitude { get { return (float)Math.Sqrt((double)x * x + (double)y * y); } }

	// Radians from the x axis, 0..2 PI.
	public float angle { get { double a = Math.Atan2(y, x); return (float)(a < 0 ? a + 2 * Math.PI : a); } }

	public void Set(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public void Set(float x, float y) {
		this.x = (int)Math.Round(x);
		this.y = (int)Math.Round(y);
	}

	/// <summary>
	/// The sum is rounded at every call, so fractions do not carry over: adding 0.4 twice to 0
	/// leaves 0.
	/// </summary>
	public void Add(float x, float y) {
		this.x = (int)Math.Round(this.x + x);
		this.y = (int)Math.Round(this.y + y);
	}

	public PixelVect2 Added(int x, int y) {
		return new PixelVect2(this.x + x, this.y + y);
	}

	public void Subtract(float x, float y) {
		this.x = (int)Math.Round(this.x - x);
		this.y = (int)Math.Round(this.y - y);
	}

	public PixelVect2 Subtracted(PixelVect2 v) {
		return new PixelVect2(x - v.x, y - v.y);
	}

	/// <summary>
	/// Math.Round takes halves to the even neighbour, so (3, 5) scaled by 0.5 becomes (2, 2).
	/// </summary>
	public void Scale(float s) {
		x = (int)Math.Round(x * s);
		y = (int)Math.Round(y * s);
	}

	public PixelVect2 Multiplied(float s) {
		return new PixelVect2((int)Math.Round(x * s), (int)Math.Round(y * s));
	}
}
