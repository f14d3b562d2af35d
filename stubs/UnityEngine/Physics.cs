// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
		hitInfo = new RaycastHit();
		float distance;
		Collider c = Nearest(ray, maxDistance, layerMask, out distance);
		if (c == null) return false;
		hitInfo.point = ray.origin + GeometryUtility.Normalized(ray.direction) * distance;
		hitInfo.distance = distance;
		hitInfo.collider = c;
		return true;
	}

	// The nearest live collider the ray hits on a layer in the mask, or null.
	internal static Collider Nearest(Ray ray, float maxDistance, int layerMask, out float distance) {
		Vector3 direction = GeometryUtility.Normalized(ray.direction);
		Collider nearest = null;
		distance = maxDistance;
		foreach (Collider c in Object.FindAll<Collider>()) {
			float d;
			if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
			if (c.Cast(ray.origin, direction, distance, out d) && (nearest == null || d < distance)) {
				nearest = c;
				distance = d;
			}
		}
		return nearest;
	}
}

}
