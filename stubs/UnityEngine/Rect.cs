// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

public partial struct Rect {
	float _x;
	float _y;
	float _width;
	float _height;

	public Rect(float x, float y, float width, float height) { _x = x; _y = y; _width = width; _height = height; }

	public float x { get { return _x; } set { _x = value; } }
	public float y { get { return _y; } set { _y = value; } }
	public float width { get { return _width; } set { _width = value; } }
	public float height { get { return _height; } set { _height = value; } }
	public float xMin { get { return _x; } set { float oldMax = xMax; _x = value; _width = oldMax - _x; } }
	public float yMin { get { return _y; } set { float oldMax = yMax; _y = value; _height = oldMax - _y; } }
	public float xMax { get { return _x + _width; } set { _width = value - _x; } }
	public float yMax { get { return _y + _height; } set { _height = value - _y; } }

	public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
	public bool Contains(Vector3 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }

	public static bool operator ==(Rect lhs, Rect rhs) { return lhs._x == rhs._x && lhs._y == rhs._y && lhs._width == rhs._width && lhs._height == rhs._height; }
	public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }
	public override bool Equals(object other) { return other is Rect r && this == r; }
	public override int GetHashCode() { return _x.GetHashCode() ^ (_width.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_height.GetHashCode() >> 1); }
	public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height); }
}

}
