// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Draws nothing; samples its TerrainData's heights.
public sealed partial class Terrain : Behaviour {
	TerrainData _terrainData;

	// An empty TerrainData until one is set.
	public TerrainData terrainData {
		get {
			if (_terrainData == null) _terrainData = new TerrainData();
			return _terrainData;
		}
		set { _terrainData = value; }
	}

	// The height at the point's x and z, above the terrain's own position (not world y).
	public float SampleHeight(Vector3 worldPosition) {
		TerrainData data = terrainData;
		Vector3 p = worldPosition - transform.position, size = data.size;
		return data.Height(p.x / size.x, p.z / size.z);
	}
}

}
