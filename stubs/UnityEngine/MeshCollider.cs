// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Takes the mesh's vertices and triangles when sharedMesh is set (the MeshFilter's mesh until then); rays hit the front of its triangles.
public sealed partial class MeshCollider : Collider {
	Mesh _sharedMesh;
	bool _assigned;
	Vector3[] _vertices = new Vector3[0];
	int[] _triangles = new int[0];

	public Mesh sharedMesh {
		get {
			Bake();
			return _sharedMesh;
		}
		set {
			_sharedMesh = value;
			_assigned = true;
			_vertices = value != null ? value.vertices : new Vector3[0];
			_triangles = value != null ? value.triangles : new int[0];
		}
	}

	void Bake() {
		if (_assigned) return;
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter != null && filter.sharedMesh != null) sharedMesh = filter.sharedMesh;
	}

	internal override Bounds WorldBounds() {
		Bake();
		if (_vertices.Length == 0) return new Bounds(transform.position, new Vector3(0, 0, 0));
		Matrix4x4 m = transform.localToWorldMatrix;
		Vector3[] world = new Vector3[_vertices.Length];
		for (int i = 0; i < world.Length; i++) world[i] = m.MultiplyPoint3x4(_vertices[i]);
		return GeometryUtility.Enclose(world, world.Length);
	}

	// Möller–Trumbore in the mesh's space; the ray's parameter there is still the world distance.
	internal override bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out float distance) {
		Bake();
		distance = float.PositiveInfinity;
		Vector3 o = transform.InverseTransformPoint(origin);
		Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
		for (int i = 0; i + 2 < _triangles.Length; i += 3) {
			Vector3 v0 = _vertices[_triangles[i]];
			Vector3 e1 = _vertices[_triangles[i + 1]] - v0, e2 = _vertices[_triangles[i + 2]] - v0;
			Vector3 p = GeometryUtility.Cross(d, e2);
			float det = GeometryUtility.Dot(e1, p);
			if (det <= 1e-12f) continue;
			float inv = 1f / det;
			Vector3 s = o - v0;
			float u = GeometryUtility.Dot(s, p) * inv;
			if (u < 0 || u > 1) continue;
			Vector3 q = GeometryUtility.Cross(s, e1);
			float v = GeometryUtility.Dot(d, q) * inv;
			if (v < 0 || u + v > 1) continue;
			float t = GeometryUtility.Dot(e2, q) * inv;
			if (t >= 0 && t <= maxDistance && t < distance) distance = t;
		}
		return distance <= maxDistance;
	}
}

}
