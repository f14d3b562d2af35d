// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class TerrainData : Object {
	public int heightmapResolution { get; set; }
	public int heightmapWidth { get; set; }
	public void SetHeights(int xBase, int yBase, float[,] heights) { }
	public Vector3 size { get; set; }
	public SplatPrototype[] splatPrototypes { get; set; }
}

}
