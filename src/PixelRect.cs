using System;
using UnityEngine;

/// <summary>
/// Mutable integer pixel rectangle of the Nano GUI, top-left origin. xMax and yMax are exclusive.
/// </summary>
public struct PixelRect {
	public int x;
	public int y;
	public int width;
	public int height;

	public PixelRect(int x, int y, int width, int height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	// Float values are truncated.
	public PixelRect(float x, float y, float width, float height) : this((int)x, (int)y, (int)width, (int)height) {
	}

	public PixelRect(PixelRect rect) : this(rect.x, rect.y, rect.width, rect.height) {
	}

	public static PixelRect zero { get { return new PixelRect(0, 0, 0, 0); } }

	public int xMin { get { return x; } }
	public int xMax { get { return x + width; } }
	public int yMin { get { return y; } }
	public int yMax { get { return y + height; } }

	public Rect unityRect { get { return new Rect(x, y, width, height); } }

	public void SetPosition(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public bool Contains(PixelVect2 point) {
		return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	// Clips this rect to the bounds; one lying wholly outside ends with zero width or height.
	public void Trim(PixelRect bounds) {
		int left = Math.Max(x, bounds.x);
		int top = Math.Max(y, bounds.y);
		int right = Math.Min(xMax, bounds.xMax);
		int bottom = Math.Min(yMax, bounds.yMax);
		x = left;
		y = top;
		width = Math.Max(0, right - left);
		height = Math.Max(0, bottom - top);
	}

	public PixelRect Trimmed(PixelRect bounds) {
		PixelRect r = this;
		r.Trim(bounds);
		return r;
	}

	public override string ToString() {
		return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")";
	}
}
