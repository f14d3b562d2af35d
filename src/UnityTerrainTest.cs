/*
 * Builds a Unity Terrain at start from a heightmap texture and a single tiled splat texture.
 */
using UnityEngine;

public class UnityTerrainTest : MonoBehaviour {

	private const int TERRAIN_SIZE = 1000;
	private const int TERRAIN_HEIGHT = 100;
	
	public Texture2D heightmap;
	public Texture2D texture;
	
	private Terrain terrain;
	
	void Start() {
		terrain = GetComponent<Terrain>();
		
		// Setup texture
		SplatPrototype[] splat = new SplatPrototype[1];
		splat[0] = new SplatPrototype();
		splat[0].texture = texture;
		// One tile covers the full 1000-unit terrain, so the texture is stretched once across it.
		splat[0].tileSize = new Vector2(TERRAIN_SIZE, TERRAIN_SIZE);
		terrain.terrainData.splatPrototypes = splat;
		
		// Setup heightmap
		terrain.terrainData.heightmapResolution = heightmap.width;
		terrain.terrainData.heightmapResolution = heightmap.width;
		
		// Only the texture's width is used, for both dimensions, so the array is square.
		float[,] heights = new float[heightmap.width, heightmap.width];
		
		for ( int i = 0; i < heightmap.width; i++ ) {
			for ( int j = 0; j < heightmap.width; j++ ) {
				// The array is indexed [row, column], so i is the pixel's y and j its x. The alpha
				// channel gives a height in the 0..1 range.
				heights[i, j] = heightmap.GetPixel(j, i).a;
			}
		}
		terrain.terrainData.SetHeights(0, 0, heights);
		// Heights scale by TERRAIN_HEIGHT, so an alpha of 1 puts the ground 100 units high.
		terrain.terrainData.size = new Vector3(TERRAIN_SIZE, TERRAIN_HEIGHT, TERRAIN_SIZE);
		
		// Logs the resolution the terrain actually ended up with after the assignment above.
		Debug.Log("heightmapWidth: " + terrain.terrainData.heightmapWidth);
	}
	
	void Update() {
		
	}
}
