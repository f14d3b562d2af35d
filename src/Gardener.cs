/*
 * Sets up the scene's PatchTerrain in Init, gives it a Soundfield's heightmap and ground colormap
 * in Construct, and adds a child "sounds" object. Deconstruct destroys that object and clears the
 * Conductor's players.
 */
using UnityEngine;


// a class to orginize some query-ing and organization of the terrain and sound players
public class Gardener : MonoBehaviour
{
	public Material terrainMaterial;
	
	[HideInInspector]
	public PatchTerrain terrain;
	
	private Conductor conductor;
	
	[HideInInspector]
	public GameObject soundBin;

	public void Init(Camera walkCamera)
	{
		
		// Both lookups happen only here, so Construct and Deconstruct fail on null fields unless
		// Init runs first.
		terrain = FindObjectOfType(typeof(PatchTerrain)) as PatchTerrain;
		conductor = FindObjectOfType(typeof(Conductor)) as Conductor;

		int nTerrains = 5;
		terrain.heightmapScale = 30f;
		terrain.Create(200,nTerrains);
		terrain.cam = walkCamera;
		terrain.material = terrainMaterial;
		
	}
	
	public void Construct(Soundfield soundfield)
	{
		
		terrain.heightmap = soundfield.heightmap;
		terrain.texture = soundfield.groundColormap;
		
		soundBin = new GameObject("sounds");
		soundBin.transform.parent = transform;
	}
	
	public void Deconstruct()
	{
		Destroy(soundBin);
		conductor.players.Clear();
	}
}
