/*
 * Finds a PatchTerrain in the scene, replacing any assigned in the inspector, creates it with
 * terrainSize and terrainPatchCount, and then assigns the heightmap.
 */
using UnityEngine;

public class SimpleTerrainManager : MonoBehaviour {
	public Texture2D heightmap;
	public PatchTerrain terrain;
	public Material terrainMaterial;
	public GameObject pObj;

	public float terrainSize = 500;
	public int terrainPatchCount = 10;
	
	void Start (){
		terrain = (PatchTerrain)FindObjectOfType(typeof(PatchTerrain));
		terrain.Create(terrainSize,terrainPatchCount);
		terrain.heightmap = heightmap;
		for(int i=0;i<20;i++) {
		}
	}
	
}
