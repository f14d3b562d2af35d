// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;

namespace UnityEngine {

public partial class GeometryUtility {
	// Left, right, bottom, top, near, far; normals point inward.
	public static Plane[] CalculateFrustumPlanes(Camera camera) { return camera.FrustumPlanes(); }

	// True when the box is inside or crosses every plane.
	public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
		Vector3 c = bounds.center, e = bounds.extents;
		foreach (Plane p in planes) {
			Vector3 n = p.normal;
			float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
			if (Dot(n, c) + p.distance + r < 0) return false;
		}
		return true;
	}

	internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

	internal static Vector3 Cross(Vector3 a, Vector3 b) {
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	internal static Vector3 Normalized(Vector3 v) {
		float m = (float)Math.Sqrt(Dot(v, v));
		return m > 1e-5f ? v * (1f / m) : new Vector3(0, 0, 0);
	}

	// The axis-aligned box around the first count points.
	internal static Bounds Enclose(Vector3[] points, int count) {
		if (count == 0) return new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
		Vector3 min = points[0], max = points[0];
		for (int i = 1; i < count; i++) {
			Vector3 p = points[i];
			min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	// The world axis-aligned box around a local box put through the matrix.
	internal static Bounds WorldBounds(Bounds local, Matrix4x4 m) {
		Vector3 min = local.min, max = local.max;
		Vector3[] corners = new Vector3[8];
		for (int i = 0; i < 8; i++) {
			corners[i] = m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
		}
		return Enclose(corners, 8);
	}
}

}
