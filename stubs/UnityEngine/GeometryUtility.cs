// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class GeometryUtility {
	public static Plane[] CalculateFrustumPlanes(Camera camera) { return default; }
	public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) { return default; }
}

}
