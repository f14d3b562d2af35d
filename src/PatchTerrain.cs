/*
 * Builds a centred square of patchCount by patchCount child patches covering size units, all drawn
 * with one material and raised by one heightmap that reaches the patches through static fields.
 * Create tears down the old patches, initialises new ones at baseLOD, links their neighbours and
 * makes this terrain the activeTerrain used by the static normal fix. Each Update rebuilds if size
 * or patchCount changed. Whenever the camera enters a new patch, it reassigns patch lods by grid
 * distance, and it can also cull patches by frustum. Height queries either sample the heightmap
 * directly or follow the deformed patch meshes.
 */
using UnityEngine;
using System.Collections;

public class PatchTerrain : MonoBehaviour {
	// see: UV issues http://forum.unity3d.com/threads/139624-It-s-here-(Pentominium-real-time-recycling-voxelterrain-demo)?p=1540329&viewfull=1#post1540329
	public const float BILINEAR_EDGE_CLAMP_FACTOR = 0.99f;

	/// <summary>
	/// Fixed flags that nothing outside this class can set: LOD updates run each frame, while
	/// frustum culling and distributed LOD changes are off.
	/// </summary>
	private bool DEV_LOD = true;
	private bool DEV_CULL = false;
	private bool DISTRIBUTE_LOD = false;

	/// <summary>
	/// When set, the culling planes are pushed outward by 10 units so that patches just outside the
	/// view stay active.
	/// </summary>
	private bool superFrustum = true;

	private float m_size = 100;
	public float size {
		get { return m_size; }
		set {
			m_size = value;
			// Changing size or patchCount only marks the terrain; the rebuild happens in the next
			// Update, and only if patches already exist.
			isDirty = true;
		}
	}
	private int m_patchCount = 5;
	public int patchCount {
		get { return m_patchCount; }
		set {
			m_patchCount = value;
			isDirty = true;
		}
	}
	public int baseLOD = 1;
	public int maxLOD = 5;

	private Texture2D m_heightmap = null;
	public Texture2D heightmap {
		get { 
			// A blank texture is created on demand here, but only the setter passes a texture on
			// to Patch.heightmap.
			if(!m_heightmap) SetDefaultHeightmap();
			return m_heightmap; 
		}
		set { 
			m_heightmap = value; 
			Patch.heightmap = m_heightmap;
			// Setting a new heightmap redoes every patch's heights, which also discards their
			// deformations.
			UpdateHeightmap();
		}
	}
	private float m_heightmapScale = 100.0f;
	public float heightmapScale {
		get { return m_heightmapScale; }
		set {
			m_heightmapScale = value;
			// Only the static value changes; patch meshes pick it up at their next
			// UpdateHeightmap.
			Patch.heightmapScale = m_heightmapScale;
		}
	}

	private Material m_material;
	public Material material {
		get { return m_material; }
		set {
			m_material = value;
			// Before Create there are no renderers; CreatePatches applies the material when it
			// builds the patches.
			if(go == null) return;
			foreach(GameObject o in go) {
				Renderer r = o.GetComponent<Renderer>();
				r.material = material;
			}
		}
	}
	public Texture texture {
		get { return m_material.mainTexture; }
		set { m_material.mainTexture = value; }
	}

	private Patch[] patches;
	/// <summary>
	/// patches and go share the index I(x, z); go holds the GameObjects used for activity checks
	/// and renderers.
	/// </summary>
	private GameObject[] go;

	private bool isDirty = false;

	public static PatchTerrain activeTerrain = null;

	/// <summary>
	/// Index of the patch the camera was last in; -1 makes the next PatchLod run.
	/// </summary>
	private int eyeI = -1;

	private Camera m_cam = null;
	public Camera cam {
		get { 
			// Falls back to Camera.main whenever no camera is set or the set one has been
			// destroyed.
			if(!m_cam) m_cam = Camera.main;
			return m_cam; 
		}
		set { m_cam = value; }
	}

	public void Create(float _size, int _patchCount) {
		size = _size;
		patchCount = _patchCount;

		// Pushed to Patch before building, because patches sample it while they are created.
		Patch.heightmapScale = heightmapScale;
		
		Create();
	}

	private void Create() {
		Destroy();

		eyeI = -1;
		// Neighbours are linked only after every patch exists, so the patches are first built
		// without edge blending.
		CreatePatches();
		SetNeighbors();
		isDirty = false;

		// activeTerrain is assigned last, so the FixEdgeNormals call inside CreatePatches reaches
		// these patches only if this terrain was already active.
		activeTerrain = this;
	}

	public void Destroy() {
		if(go == null) return;
		foreach(GameObject o in go) Destroy(o);
		patches = null;
		go = null;
	}

	private void Update() {
		// Nothing happens until Create has built patches.
		if(go == null) return;

		if(isDirty) {
			Debug.Log("Terrain dirty, rebuilding @ "+Time.time);
			Create();
		}
		if(DEV_LOD) PatchLod();
		if(DEV_CULL) PatchCulling();
	}

	private void CreatePatches() {
		patches = new Patch[patchCount * patchCount];
		go = new GameObject[patchCount * patchCount];
		// Example: size 100 with 5 patches gives 20-unit patches; column 0 starts at x -50 and
		// column 4 at 30.
		Vector2 delta = new Vector2(size/patchCount, size/patchCount);

		for(int x = 0; x < patchCount; x++) {
			for(int y = 0; y < patchCount; y++) {
				int i = I(x, y);

				Rect bounds = new Rect(delta.x * x - size/2, delta.y * y - size/2, delta.x, delta.y);

				go[i] = new GameObject("Patch_"+x+"_"+y);
				go[i].transform.position = new Vector3(bounds.x, 0, bounds.y);
				go[i].AddComponent<MeshFilter>();
				go[i].AddComponent<MeshRenderer>();
				go[i].GetComponent<Renderer>().material = material;
				go[i].GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				go[i].transform.parent = transform;

				// uvBounds keeps end coordinates in width and height; for column 1 of 5, u runs
				// from 0.2 to 0.4.
				float u0 = (float)x / patchCount;
				float u1 = (float)(x + 1) / patchCount;
				float v0 = (float)y / patchCount;
				float v1 = (float)(y + 1) / patchCount;
				Rect uvBounds = new Rect(u0, v0, u1, v1);

				patches[i] = go[i].AddComponent<Patch>();
				patches[i].Init(
					baseLOD,
					bounds,
					uvBounds
					);
			}
		}

		FixEdgeNormals();
	}

	private void SetNeighbors() {
		for(int x = 0; x < patchCount; x++) {
			for(int y = 0; y < patchCount; y++) {
				int i = I(x,y);

				// Indices use the same x*patchCount+z layout as I: west is x-1, north z-1, east
				// x+1 and south z+1, with null at the border.
				patches[i].SetNeighbors(
					x > 0 ? patches[(x-1) * patchCount + y] : null,
					y > 0 ? patches[x * patchCount + y-1] : null,
					x < patchCount - 1 ? patches[(x+1) * patchCount + y] : null,
					y < patchCount - 1 ? patches[x * patchCount + y+1] : null
					);
			}
		}
	}

	public void UpdateHeightmap() {
		// Before Create or after Destroy there are no patches to update.
		if(patches == null) return;
		for(int i = 0; i < patches.Length; i++) {
			patches[i].UpdateHeightmap();
		}
		FixEdgeNormals();
	}

	public static void FixEdgeNormals() {
		if(!activeTerrain) return;
		for(int i = 0; i < activeTerrain.patches.Length; i++) {
			// Inactive, culled patches are skipped.
			if(activeTerrain.go[i].activeSelf) {
				activeTerrain.patches[i].FixEdgeNormals();
			}
		}
	}

	// paint terrain height
	public void Deform(Texture2D _tex, float _height) {
		for(int i = 0; i < patches.Length; i++) {
			if(go[i].activeSelf) patches[i].Deform(_tex, _height);
		}
	}

	private void PatchCulling() {
		// Uses Camera.main's frustum, not cam.
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		if(superFrustum) {
			for(int i = 0; i < planes.Length; i++) {
				planes[i].distance += 10;
			}
		}
		for(int i = 0; i < go.Length; i++) {
			bool active = GeometryUtility.TestPlanesAABB(planes, go[i].GetComponent<Renderer>().bounds);
			go[i].SetActive(active);
		}
	}

	private void PatchLod() {
		// don't update lod if camera outside patch bounds
		int[] iXZ0 = GetPatchXZ(cam.transform.position);

		// wait until we are out of the last patch
		int iNow = iXZ0[0] * patchCount + iXZ0[1];
		// The same index again ends the call here; outside the grid the index can be negative or
		// too large, but it is only compared.
		if(iNow == eyeI) return;
		eyeI = iNow;

		if(DISTRIBUTE_LOD) {
			// Stopping by name cancels a run still going for an older camera patch before a new
			// one starts.
			StopCoroutine("DistributedPatchLod");
			StartCoroutine("DistributedPatchLod", iXZ0);
		} else {
			for(int x = 0; x < patchCount; x++) {
				for(int z = 0; z < patchCount; z++) {
					iNow = I(x,z);
					if(go[iNow].activeSelf) { // only distribute lod when patches are active (performance)
						// Find the largest distance from the camera to the 4 corners
						int lod = GetLOD(Mathf.Abs(iXZ0[0] - x), Mathf.Abs(iXZ0[1] - z));

						// Each lod change rebuilds that patch and refreshes its neighbours'
						// heights; normals are matched once, after the loop.
						patches[iNow].lod = lod;
					}
				}
			}
			FixEdgeNormals();
		}
	}

	// Stutters due to NxN normal recalculations
	private IEnumerator DistributedPatchLod(int[] iXZ0) {
		// Yields one frame after each patch whose lod actually changes, and never calls
		// FixEdgeNormals.
		for(int x = 0; x < patchCount; x++) {
			for(int z = 0; z < patchCount; z++) {
				int i = I(x,z);
				if(go[i].activeSelf) {
					int lod = GetLOD(Mathf.Abs(iXZ0[0] - x), Mathf.Abs(iXZ0[1] - z));
					if(patches[i].lod != lod) {
	 					patches[i].lod = lod;
	 					yield return 0;
					}
				}
			}
		}
	}

	public float SampleHeight(Vector3 _p) {
		return SampleHeight(_p, false);
	}
	public float SampleHeight(Vector3 _p, bool _dynamic) {
		// Maps world x and z to 0..1 across the terrain centred on this transform: with size 100,
		// a point 25 units east of the centre gives u 0.75.
		Vector2 uv = new Vector2((_p.x - transform.position.x)/size + 0.5f, (_p.z - transform.position.z)/size + 0.5f);
		// Uses the same edge clamp factor as Patch.UpdateHeightmap, so the result matches
		// undeformed patch heights.
		return heightmap.GetPixelBilinear(uv.x * BILINEAR_EDGE_CLAMP_FACTOR, uv.y * BILINEAR_EDGE_CLAMP_FACTOR).grayscale * heightmapScale;
	}
	public float SampleHeight(Vector2 uv) {
		return heightmap.GetPixelBilinear(uv.x * BILINEAR_EDGE_CLAMP_FACTOR, uv.y * BILINEAR_EDGE_CLAMP_FACTOR).grayscale * heightmapScale;
	}

	public Vector3 GroundMap(Vector3 _p) {
		return new Vector3(_p.x, SampleHeight(_p), _p.z);
	}

	public Vector3 Ground(Vector3 _p) {
		int i = GetPatchIndex(_p);
		// Points outside the grid, or any point before Create, come back unchanged.
		if(i == -1) return _p;
		return patches[i].Ground(_p);
	}

	private int GetLOD(int xd, int zd) {
		// lod falls by one per patch of Chebyshev distance: with maxLOD 5, the camera's patch and
		// its neighbours get 5, distance 3 gives 3, and distance 6 or more gives 0.
		int lod = maxLOD - Mathf.Max(xd, zd) + 1;
		lod = Mathf.Clamp(lod, 0, maxLOD);
		return lod;
	}

	private int GetPatchIndex(Vector3 _p) {
		if(go == null) return -1;
		int[] xz = GetPatchXZ(_p);

		if(xz[0] < 0 || xz[1] < 0 || xz[0] > patchCount-1 || xz[1] > patchCount-1) return -1;

		return I(xz[0], xz[1]);
	}

	private int[] GetPatchXZ(Vector3 _p) {
		// Example: size 100, patchCount 5 and a point 25 units east of the centre give
		// (25+50)*5/100 = 3.75, floored to 3.
		int x0 = Mathf.FloorToInt(((_p.x - transform.position.x) + size * 0.5f) * patchCount / size);
		int z0 = Mathf.FloorToInt(((_p.z - transform.position.z) + size * 0.5f) * patchCount / size);
		return new int[]{x0, z0};
	}

	/// <summary>
	/// x is outer and z inner; patches and go both use this layout.
	/// </summary>
	private int I(int _x, int _z) { return _x * patchCount + _z; }

	public void SetDefaultHeightmap() {
		m_heightmap = GetBlankTexture();
	}
	public void SetDefaultTexture() {
		m_material.mainTexture = GetBlankTexture();
	}

	public Texture2D GetBlankTexture() {
		// Every pixel is Color.clear, whose grayscale is 0, so a blank heightmap gives flat
		// terrain.
		Texture2D t = new Texture2D(8, 8);
		Color[] c = new Color[8 * 8];
		for(int i = 0; i < c.Length; i++) {
			c[i] = Color.clear;
		}
		t.SetPixels(c);
		t.Apply();
		t.wrapMode = TextureWrapMode.Clamp;
		return t;
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		// Zero height, so the gizmo is a flat outline of the terrain's extent.
		Gizmos.DrawWireCube(transform.position, new Vector3(size, 0, size));
	}

	
}
