/*
 * Finds the scene's PatchTerrain and builds it with Create(400, 10). It then assigns a test
 * heightmap after creation.
 */
using UnityEngine;

public class WalkerTest : MonoBehaviour {
	
	public Texture2D heightmapTest;
	
	private PatchTerrain terrain;
	
	void Start () {
		terrain = Object.FindObjectOfType(typeof(PatchTerrain)) as PatchTerrain;
		
		int patches = 10;
		terrain.Create(400, patches);
		
		// The heightmap is set only after Create has run.
		terrain.heightmap = heightmapTest;
	}
	
	void Update () {
	
	}
}
