// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Keeps its arrays (handing out and taking copies, as the engine does) and its bounds; draws nothing.
public sealed partial class Mesh : Object {
	Vector3[] _vertices = new Vector3[0];
	Vector3[] _normals = new Vector3[0];
	Vector4[] _tangents = new Vector4[0];
	Vector2[] _uv = new Vector2[0];
	Color[] _colors = new Color[0];
	int[] _triangles = new int[0];

	public Mesh() { RecalculateBounds(); }

	/// <summary>
	/// Internal here and set only by RecalculateBounds, while Unity's Mesh.bounds is public and can
	/// be assigned.
	/// </summary>
	internal Bounds bounds { get; private set; }

	public void Clear() {
		_vertices = new Vector3[0];
		_normals = new Vector3[0];
		_tangents = new Vector4[0];
		_uv = new Vector2[0];
		_colors = new Color[0];
		_triangles = new int[0];
		RecalculateBounds();
	}

	public Vector3[] vertices {
		get { return (Vector3[])_vertices.Clone(); }
		// There is no vertex count limit here, while Unity, with its default 16-bit index format,
		// rejects more than 65535 vertices.
		set {
			value = value ?? new Vector3[0];
			foreach (int i in _triangles) {
				if (i >= value.Length) {
					Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
					return;
				}
			}
			_vertices = (Vector3[])value.Clone();
		}
	}

	public int[] triangles {
		get { return (int[])_triangles.Clone(); }
		set {
			value = value ?? new int[0];
			if (value.Length % 3 != 0) {
				Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
				return;
			}
			foreach (int i in value) {
				if (i < 0 || i >= _vertices.Length) {
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
					return;
				}
			}
			_triangles = (int[])value.Clone();
			RecalculateBounds();
		}
	}

	public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = Channel(value, _normals, "normals"); } }
	public Vector4[] tangents { get { return (Vector4[])_tangents.Clone(); } set { _tangents = Channel(value, _tangents, "tangents"); } }
	public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Channel(value, _uv, "uv"); } }
	public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = Channel(value, _colors, "colors"); } }

	// A per-vertex array must be empty or as long as the vertices; otherwise the old one stays.
	T[] Channel<T>(T[] value, T[] old, string channel) {
		value = value ?? new T[0];
		if (value.Length != 0 && value.Length != _vertices.Length) {
			Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return old;
		}
		return (T[])value.Clone();
	}

	public void RecalculateBounds() { bounds = GeometryUtility.Enclose(_vertices, _vertices.Length); }

	// Each vertex gets the normalized sum of its triangles' area-weighted face normals.
	public void RecalculateNormals() {
		Vector3[] n = new Vector3[_vertices.Length];
		for (int i = 0; i + 2 < _triangles.Length; i += 3) {
			int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
			Vector3 face = GeometryUtility.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
			n[a] = n[a] + face;
			n[b] = n[b] + face;
			n[c] = n[c] + face;
		}
		for (int i = 0; i < n.Length; i++) n[i] = GeometryUtility.Normalized(n[i]);
		_normals = n;
	}
}

}
