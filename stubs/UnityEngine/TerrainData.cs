// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// A square grid of heights from 0 to 1, scaled by size.y; size.x and size.z span the grid.
public sealed partial class TerrainData : Object {
	int _resolution = 33;
	float[,] _heights = new float[33, 33];

	public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);
	public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];

	// Set, it becomes the nearest power of two plus one from 33 to 4097 and the heights go back to 0, as in the engine.
	public int heightmapResolution {
		get { return _resolution; }
		set {
			int p = 32, n = value - 1;
			while (p < 4096 && Math.Abs(p * 2 - n) <= Math.Abs(p - n)) p *= 2;
			_resolution = p + 1;
			_heights = new float[_resolution, _resolution];
		}
	}
	public int heightmapWidth { get { return _resolution; } }

	// heights[row, column]: row is y (z in the world), column is x.
	public void SetHeights(int xBase, int yBase, float[,] heights) {
		int rows = heights.GetLength(0), columns = heights.GetLength(1);
		if (xBase < 0 || yBase < 0 || xBase + columns > _resolution || yBase + rows > _resolution) throw new ArgumentException("X or Y base out of bounds. Setting up to " + (xBase + columns) + "x" + (yBase + rows) + " while map size is " + _resolution + "x" + _resolution);
		for (int y = 0; y < rows; y++) {
			for (int x = 0; x < columns; x++) _heights[yBase + y, xBase + x] = Math.Min(1f, Math.Max(0f, heights[y, x]));
		}
	}

	// Bilinear height in world units at u, v (0..1 across x and z, clamped).
	internal float Height(float u, float v) {
		float gx = Math.Min(1f, Math.Max(0f, u)) * (_resolution - 1), gy = Math.Min(1f, Math.Max(0f, v)) * (_resolution - 1);
		int x0 = Math.Min((int)gx, _resolution - 2), y0 = Math.Min((int)gy, _resolution - 2);
		float fx = gx - x0, fy = gy - y0;
		float bottom = _heights[y0, x0] + (_heights[y0, x0 + 1] - _heights[y0, x0]) * fx;
		float top = _heights[y0 + 1, x0] + (_heights[y0 + 1, x0 + 1] - _heights[y0 + 1, x0]) * fx;
		return (bottom + (top - bottom) * fy) * size.y;
	}
}

}
