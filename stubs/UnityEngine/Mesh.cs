// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class Mesh : Object {
	public Mesh() { }
	public void Clear() { }
	public Color[] colors { get; set; }
	public Vector3[] normals { get; set; }
	public void RecalculateBounds() { }
	public void RecalculateNormals() { }
	public Vector4[] tangents { get; set; }
	public int[] triangles { get; set; }
	public Vector2[] uv { get; set; }
	public Vector3[] vertices { get; set; }
}

}
