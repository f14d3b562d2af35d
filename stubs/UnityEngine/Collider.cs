// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// A box around the object's mesh (a unit cube without one); rays hit its world axis-aligned bounds.
public partial class Collider : Component {
	public bool enabled { get; set; } = true;
	public bool isTrigger { get; set; }

	// Enabled and on an active object.
	internal bool live { get { return enabled && gameObject.activeInHierarchy; } }

	public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = new RaycastHit();
		Vector3 direction = GeometryUtility.Normalized(ray.direction);
		float distance;
		if (!live || !Cast(ray.origin, direction, maxDistance, out distance)) return false;
		hitInfo.point = ray.origin + direction * distance;
		hitInfo.distance = distance;
		hitInfo.collider = this;
		return true;
	}

	internal virtual Bounds WorldBounds() {
		MeshFilter filter = GetComponent<MeshFilter>();
		Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
		return GeometryUtility.WorldBounds(local, transform.localToWorldMatrix);
	}

	// Distance along the unit direction to the first hit, within maxDistance; a ray starting inside misses, as in the engine.
	internal virtual bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out float distance) {
		Bounds b = WorldBounds();
		Vector3 min = b.min, max = b.max;
		float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
		distance = 0;
		if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit)) return false;
		if (!Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)) return false;
		if (!Slab(origin.z, direction.z, min.z, max.z, ref enter, ref exit)) return false;
		if (enter < 0 || enter > exit || enter > maxDistance) return false;
		distance = enter;
		return true;
	}

	static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit) {
		if (d == 0) return o >= min && o <= max;
		float t0 = (min - o) / d, t1 = (max - o) / d;
		enter = Math.Max(enter, Math.Min(t0, t1));
		exit = Math.Min(exit, Math.Max(t0, t1));
		return true;
	}
}

}
