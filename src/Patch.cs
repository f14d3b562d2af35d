/*
 * Builds and maintains one square grid mesh of terrain with 2^lod+1 vertices per side, its heights
 * sampled from a heightmap that all patches share through static fields. Setting lod rebuilds the
 * flat grid and applies heights, then asks each neighbour to reapply its own heights so that both
 * sides redo their edge blending. RecalculateEdgeVertices moves vertices on an edge shared with a
 * coarser neighbour onto that neighbour's edge line. FixEdgeNormals makes normals along the west
 * and north edges agree with the neighbour's. Deform and Ground work from base and deformed copies
 * of the vertices, kept in step with the mesh.
 */
using UnityEngine;

public class Patch : MonoBehaviour {
	/// <summary>
	/// Set by SetNeighbors; a null side counts as a terrain border, and edge blending and normal
	/// matching skip it.
	/// </summary>
	private Patch east, north, west, south;

	/// <summary>
	/// patchBounds gives the mesh size in local units; uvBounds keeps start coordinates in x and y
	/// and end coordinates in width and height, which RebuildMesh uses as Lerp endpoints.
	/// </summary>
	private Rect patchBounds, uvBounds;

	/// <summary>
	/// Shared by every patch; while it is null, UpdateHeightmap returns at once and the grid stays
	/// flat.
	/// </summary>
	public static Texture2D heightmap = null;
	public static float heightmapScale = 1.0f;

	public static readonly int maxLOD = 7;
	/// <summary>
	/// Vertices per side, 2^lod+1, so the grid holds segments*segments vertices.
	/// </summary>
	private int segments = 1;
	public int lod {
		get { return m_lod; }
		set {
			// The value is clamped to 0..maxLOD before the comparison, so setting 9 acts like 7,
			// and setting the current value again does no work.
			int val = Mathf.Clamp(value, 0, maxLOD);
			if(m_lod != val) {
				m_lod = val;
				// Example: lod 3 gives 9 vertices per side, 8x8 quads and 128 triangles.
				segments = (int)Mathf.Pow(2, m_lod) + 1;
				RebuildMesh();
				// Neighbours reapply their heights afterwards because their edge interpolation
				// depends on this patch's new lod; before SetNeighbors all four are null, so this
				// step is skipped.
				UpdateHeightmap();

				// update neighbors
				if(west) west.UpdateHeightmap();
				if(east) east.UpdateHeightmap();
				if(north) north.UpdateHeightmap();
				if(south) south.UpdateHeightmap();
			}
		}
	}
	/// <summary>
	/// Starts at -1, outside the clamp range, so the first assignment, even of 0, builds the mesh.
	/// </summary>
	private int m_lod = -1;

	/// <summary>
	/// baseVertPosition holds heightmap positions without deformation; deformedVertPosition holds
	/// what Deform last produced, and Ground samples it.
	/// </summary>
	private Vector3[] baseVertPosition = null;
	private Vector3[] deformedVertPosition = null;

   	private Mesh m_mesh = null;
   	public Mesh mesh {
   		get {
   			// lazy initialization
   			if(m_mesh == null) {
   				// Created on first access and flagged hidden and not saved with the scene.
   				m_mesh = new Mesh();
   				m_mesh.name = "patch";
   				m_mesh.hideFlags = HideFlags.HideAndDontSave;
   			}
   			return m_mesh;
   		}
   	}
	
	/// <summary>
	/// patchBounds and uvBounds must be set before lod, because the lod setter builds the mesh from
	/// them.
	/// </summary>
	public void Init(int _lod, Rect _bounds, Rect _uvBounds) {
		patchBounds = _bounds;
		uvBounds = _uvBounds;

		lod = _lod;

		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if(!meshFilter) meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh = mesh;
	}

	private void RebuildMesh() {
		mesh.Clear();

		Vector3[] vertices = new Vector3[segments * segments];
		Vector2[] uv = new Vector2[segments * segments];
		// Spacing between vertices; example: width 20 with 9 segments gives 2.5 units.
		Vector2 delta = new Vector2(patchBounds.width / (segments-1), patchBounds.height / (segments-1));
		baseVertPosition = new Vector3[segments * segments];
		deformedVertPosition = new Vector3[segments * segments];

		for(int x = 0; x < segments; x++) {
			for(int y = 0; y < segments; y++) {
				// Rows run along z with x varying fastest, matching I(x, z).
				int i = y * segments + x;

				vertices[i] = new Vector3(x * delta.x, 0, y * delta.y);
				baseVertPosition[i] = vertices[i];
				deformedVertPosition[i] = vertices[i];
				// Interpolates from the uvBounds start (x, y) to its end (width, height) as the
				// grid index goes from 0 to segments-1.
				uv[i] = new Vector2(Mathf.Lerp(uvBounds.x, uvBounds.width, (x / (segments-1.0f))), Mathf.Lerp(uvBounds.y, uvBounds.height, (y / (segments-1.0f))));
			}
		}
		mesh.vertices = vertices;
		mesh.uv = uv;

		mesh.triangles = TriIndices();
		mesh.RecalculateNormals();
	}

	private int[] TriIndices() {
		// Two triangles of three indices per quad: lod 1 gives segments 3, so 4 quads and 24
		// indices.
		int[] tris = new int[(segments-1) * (segments-1) * 2 * 3];
		int t = 0;
		for(int x = 0; x < segments - 1; x++) {
			for(int y = 0; y < segments - 1; y++) {

				int i;

				i = y * segments + x;
				// Each quad is split along the diagonal from i+segments to i+1; the first triangle
				// takes corner i and the second takes corner i+1+segments.
				tris[t*6 + 0] = i + 0;
				tris[t*6 + 1] = i + segments;
				tris[t*6 + 2] = i + 1;

				tris[t*6 + 3] = i + 1;
				tris[t*6 + 4] = i + segments;
				tris[t*6 + 5] = i + 1 + segments;

				t++;
			}
		}
		return tris;
	}

	public void UpdateHeightmap() {
		if(!heightmap) return;

		// Works on copies of the mesh arrays; the scaled uv array is used only for sampling and is
		// never written back to the mesh.
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;

		for(int x = 0; x < segments; x++) {
			for(int y = 0; y < segments; y++) {
				int i = y * segments + x;

				Vector3 v = vertices[i];

				// dirty fix for uv errors (still present when calling terrain.Heightmap or terrain.Ground)
				uv[i] *= PatchTerrain.BILINEAR_EDGE_CLAMP_FACTOR;

				// The UV was shrunk by BILINEAR_EDGE_CLAMP_FACTOR just before this, so samples
				// stay short of the texture's far edge; height is grayscale times heightmapScale,
				// so 0.5 at scale 100 gives y 50.
				v.y = heightmapScale * heightmap.GetPixelBilinear(uv[i].x, uv[i].y).grayscale;
				vertices[i] = v;

				// Both copies are reset here, so any earlier Deform result is dropped.
				baseVertPosition[i] = v;
				deformedVertPosition[i] = v;
			}
		}

		// update edges for lod scaling
		RecalculateEdgeVertices(ref vertices);

		mesh.vertices = vertices;
		mesh.RecalculateNormals();
		// Bounds are recomputed because new heights change the mesh's vertical extent.
		mesh.RecalculateBounds();
	}

	/// <summary>
	/// Each call starts from baseVertPosition, so deformations replace each other rather than
	/// stack; the texture's alpha at the mesh's own uv scales _height, so alpha 0.25 with _height 8
	/// raises a vertex by 2.
	/// </summary>
	public void Deform(Texture2D _tex, float _height) {
		Vector3[] vertices = new Vector3[baseVertPosition.Length];
		Vector2[] uv = mesh.uv;

		for(int i = 0; i < baseVertPosition.Length; i++) {
			Vector3 v = baseVertPosition[i];
			float a = _tex.GetPixelBilinear(uv[i].x, uv[i].y).a;
			v.y = v.y + _height * a;
			deformedVertPosition[i] = v;
			vertices[i] = v;
		}

		// update edges for lod scaling
		RecalculateEdgeVertices(ref vertices);

		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}

	// Interpolates vertices at patch+>LOD edges
	private void RecalculateEdgeVertices(ref Vector3[] _vertices) {
		// Only edges whose neighbour has a lower lod change. step is the ratio of vertex spacings:
		// lod 4 against 2 gives 4, so on that edge the vertices 1..3 between every fourth vertex
		// are placed on the straight line between those two, matching the coarser neighbour's
		// edge.
		float t;
		int step;
		if(west != null && lod > west.lod) {
			step = (int)(Mathf.Pow(2, lod) / Mathf.Pow(2, west.lod));
			// z stops at segments-step so that z+step reaches the last vertex and no further: with
			// segments 17 and step 4, z runs 0, 4, 8, 12.
			for(int z = 0; z < segments - step; z+=step) {
				for(int s = 1; s < step; s++) {
					t = s/(float)step;
					_vertices[I(0, z + s)] = Vector3.Lerp(_vertices[I(0, z)], _vertices[I(0, z + step)], t);
				}
			}
		}
		// North is the z = 0 row and south the z = segments-1 row, while west and east are the x =
		// 0 and x = segments-1 columns.
		if(north != null && lod > north.lod) {
			step = (int)(Mathf.Pow(2, lod) / Mathf.Pow(2, north.lod));
			for(int x = 0; x < segments - step; x+=step) {
				for(int s = 1; s < step; s++) {
					t = s/(float)step;
					_vertices[I(x + s, 0)] = Vector3.Lerp(_vertices[I(x, 0)], _vertices[I(x + step, 0)], t);
				}
			}
		}
		if(east != null && lod > east.lod) {
			step = (int)(Mathf.Pow(2, lod) / Mathf.Pow(2, east.lod));
			for(int z = 0; z < segments - step; z+=step) {
				for(int s = 1; s < step; s++) {
					t = s/(float)step;
					_vertices[I(segments - 1, z + s)] = Vector3.Lerp(_vertices[I(segments - 1, z)], _vertices[I(segments - 1, z + step)], t);
				}
			}
		}
		if(south != null && lod > south.lod) {
			step = (int)(Mathf.Pow(2, lod) / Mathf.Pow(2, south.lod));
			for(int x = 0; x < segments - step; x+=step) {
				for(int s = 1; s < step; s++) {
					t = s/(float)step;
					_vertices[I(x + s, segments - 1)] = Vector3.Lerp(_vertices[I(x, segments - 1)], _vertices[I(x + step, segments - 1)], t);
				}
			}
		}
	}

	/// <summary>
	/// Handles only the west and north edges; when every patch runs it, each shared edge is treated
	/// once, by the patch to its east or south. The neighbour's changed normals are written back to
	/// its mesh.
	/// </summary>
	public void FixEdgeNormals() {
		Patch neighbour;
		Vector3[] patchNormals = mesh.normals;
		Vector3[] neighbourNormals;
		int z , nz;
		int x , nx;
		int i, ni;
		float t;
		Vector3 v1, v2;
		int step;
		if(west != null) {
			neighbour = west;
			neighbourNormals = neighbour.mesh.normals;
			x = 0; nx = neighbour.segments - 1;
			// Equal lods: vertex z on each side sits at the same place, so both get the midpoint
			// of the pair's normals.
			if(lod == neighbour.lod) {
				// average edge vertices
				for(z = 0; z < segments; z++) {
					i = I(x, z);
					ni = neighbour.I(nx, z);
					v1 = Vector3.Lerp(patchNormals[i], neighbourNormals[ni], 0.5f);
					patchNormals[i] = v1;
					neighbourNormals[ni] = v1;
				}
			} else if(lod > neighbour.lod) {
				// This patch is finer: every step-th edge vertex here pairs with neighbour vertex
				// z, and the vertices in between here are then interpolated from those shared
				// pairs.
				step = (int)(Mathf.Pow(2, lod) / Mathf.Pow(2, neighbour.lod));
				// apply same vertices to lower lod
				for(z = 0; z < neighbour.segments; z++) {
					ni = neighbour.I(nx, z);
					i = I(x, z * step);
					v1 = Vector3.Lerp(patchNormals[i], neighbourNormals[ni], 0.5f);
					patchNormals[i] = v1;
					neighbourNormals[ni] = v1;
				}
				// interpolate between edge vertices
				for(z = 0; z < neighbour.segments - 1; z++) {
					i = I(x, z * step);
					v1 = patchNormals[i];
					v2 = patchNormals[I(x, (z * step) + step)];
					for(int s = 1; s < step; s++) {
						i = I(x, (z * step) + s);
						t = (float)s/step;
						patchNormals[i] = Vector3.Lerp(v1, v2, t);
					}
				}
			} else if(lod < neighbour.lod) {
				// This patch is coarser: each of its edge vertices pairs with neighbour vertex
				// z*step, and the neighbour's in-between vertices are interpolated from this
				// patch's normals.
				step = (int)(Mathf.Pow(2, neighbour.lod) / Mathf.Pow(2, lod));
				// apply same vertices to lower lod
				for(z = 0; z < segments; z++) {
					ni = neighbour.I(nx, (z * step));
					i = I(x, z);
					v1 = Vector3.Lerp(patchNormals[i], neighbourNormals[ni], 0.5f);
					patchNormals[i] = v1;
					neighbourNormals[ni] = v1;
				}
				// interpolate between edge vertices
				for(z = 0; z < segments - 1; z++) {
					i = I(x, z);
					v1 = patchNormals[i]; 
					v2 = patchNormals[I(x, z + 1)];
					for(int s = 1; s < step; s++) {
						ni = neighbour.I(nx, (z * step) + s);
						t = (float)s/step;
						neighbourNormals[ni] = Vector3.Lerp(v1, v2, t);
					}
				}
			}
			neighbour.mesh.normals = neighbourNormals;
		}
		if(north != null) {
			neighbour = north;
			neighbourNormals = neighbour.mesh.normals;
			z = 0; nz = neighbour.segments - 1;
			// Same three cases as the west edge, with the roles of x and z swapped.
			if(lod == neighbour.lod) {
				// average edge vertices
				for(x = 0; x < segments; x++) {
					i = I(x, z);
					ni = neighbour.I(x, nz);
					v1 = Vector3.Lerp(patchNormals[i], neighbourNormals[ni], 0.5f);
					patchNormals[i] = v1;
					neighbourNormals[ni] = v1;
				}
			} else if(lod > neighbour.lod) {
				step = (int)(Mathf.Pow(2, lod) / Mathf.Pow(2, neighbour.lod));

				for(x = 0; x < neighbour.segments; x++) {
					ni = neighbour.I(x, nz);
					i = I(x * step, z);
					v1 = Vector3.Lerp(patchNormals[i], neighbourNormals[ni], 0.5f);
					patchNormals[i] = v1;
					neighbourNormals[ni] = v1;
				}
				for(x = 0; x < neighbour.segments - 1; x++) {
					i = I(x * step, z);
					v1 = patchNormals[i];
					v2 = patchNormals[I((x * step) + step, z)];
					for(int s = 1; s < step; s++) {
						i = I((x * step) + s, z);
						t = (float)s/step;
						patchNormals[i] = Vector3.Lerp(v1, v2, t);
					}
				}
			} else if(lod < neighbour.lod) {
				step = (int)(Mathf.Pow(2, neighbour.lod) / Mathf.Pow(2, lod));

				for(x = 0; x < segments; x++) {
					ni = neighbour.I((x * step), nz);
					i = I(x, z);
					v1 = Vector3.Lerp(patchNormals[i], neighbourNormals[ni], 0.5f);
					patchNormals[i] = v1;
					neighbourNormals[ni] = v1;
				}
				for(x = 0; x < segments - 1; x++) {
					i = I(x, z);
					v1 = patchNormals[i]; 
					v2 = patchNormals[I(x + 1, z)];
					for(int s = 1; s < step; s++) {
						ni = neighbour.I((x * step) + s, nz);
						t = (float)s/step;
						neighbourNormals[ni] = Vector3.Lerp(v1, v2, t);
					}
				}
			}
			neighbour.mesh.normals = neighbourNormals;
		}
		mesh.normals = patchNormals;
	}

	/// <summary>
	/// Returns the surface point under _p by bilinear interpolation of the four
	/// deformedVertPosition corners of its grid cell, so Deform results are included.
	/// </summary>
	public Vector3 Ground(Vector3 _p) {
		// for ground detection, point must be in local patch space
		_p = transform.InverseTransformPoint(_p);
		// Example: width 20, segments 9 and local x 12.5 give 5.0, so x0 is 5 and tx is 0.
		float patchPosX = _p.x / patchBounds.width * (segments - 1);
		float patchPosY = _p.z / patchBounds.height * (segments - 1);
		int x0 = Mathf.FloorToInt(patchPosX);
		int y0 = Mathf.FloorToInt(patchPosY);
		float tx = patchPosX - x0;
		float ty = patchPosY - y0;

		// outside patch?
		if(x0 < 0 || y0 < 0 || x0 > segments - 1 || y0 > segments - 1) {
			// A point off this patch comes back unchanged, in world space.
			return transform.TransformPoint(_p);
		}
		// The far edge lies in the last cell, at its end.
		if(x0 == segments - 1) { x0--; tx = 1f; }
		if(y0 == segments - 1) { y0--; ty = 1f; }

		Vector3 v1 = deformedVertPosition[I(x0, y0)];
		Vector3 v2 = deformedVertPosition[I(x0 + 1, y0)];
		Vector3 v3 = deformedVertPosition[I(x0 + 1, y0 + 1)];
		Vector3 v4 = deformedVertPosition[I(x0, y0 + 1)];
		// Whole vectors are interpolated, so the result's x and z come from the grid rather than
		// from _p.
		Vector3 tlerp = Vector3.Lerp(v1, v2, tx);
		Vector3 blerp = Vector3.Lerp(v4, v3, tx);
		Vector3 final = Vector3.Lerp(tlerp, blerp, ty);

		return transform.TransformPoint(final);
	}

	/// <summary>
	/// Sides come in the order west, north, east, south; pass null at a border.
	/// </summary>
	public void SetNeighbors(Patch _west, Patch _north, Patch _east, Patch _south) {
		west = _west;
		north = _north;
		east = _east;
		south = _south;
	}

	/// <summary>
	/// Rows run along z with x varying fastest, unlike PatchTerrain.I, which puts x outer.
	/// </summary>
	public int I(int _x, int _z) { return _z * segments + _x; }
}
