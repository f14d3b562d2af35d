// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Rect {
	public Rect(float x, float y, float width, float height) { }
	public bool Contains(Vector2 point) { return default; }
	public bool Contains(Vector3 point) { return default; }
	public float height { get; set; }
	public float width { get; set; }
	public float x { get; set; }
	public float xMax { get; set; }
	public float xMin { get; set; }
	public float y { get; set; }
	public float yMax { get; set; }
	public float yMin { get; set; }
}

}
