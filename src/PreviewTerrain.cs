/*
 * Builds a small terrain preview mesh: a 32 by 32 vertex grid centred on the object and spanning
 * size along x and z. The grid is textured with the colour map through a Diffuse material, and
 * each vertex is then lifted by the heightmap's grayscale value times height. Each Init call
 * creates a new Mesh and Material.
 */
using UnityEngine;

[RequireComponent( typeof(MeshRenderer) ) ]
[RequireComponent( typeof(MeshFilter) ) ]

public class PreviewTerrain : MonoBehaviour {
	
	private const int RESOLUTION = 32;
	/// <summary>
	/// With this factor, grid index 0 maps to 0.0 and index 31 maps to 1.0, covering the full UV
	/// range.
	/// </summary>
	private const float RESOLUTION_NORMALIZER = 1.0f/31.0f;
	/// <summary>
	/// This factor scales heightmap sample coordinates so the last row and column are read at 0.99
	/// instead of 1.0.
	/// </summary>
	private const float BILINEAR_EDGE_CLAMP_FACTOR = 0.99f;
	
	public void Init ( Texture2D heightmap, Texture2D colormap, float size, float height ) {

		int[] quad = new int[4];
		int[] quadOrder = new int[]{ 0,1,2, 2,3,0 };

		//-----------------------------		
		// texture uv and vertex
		
		Mesh mesh = new Mesh();
		mesh.name = "preview terrain";
		// 32 * 32 = 1024 vertices, one per grid point.
		int vertexCount = 1024;
		
		Vector3[] vertices = new Vector3[vertexCount];
		Vector2[] uvs = new Vector2[vertexCount];
		
		for ( int j=0; j<RESOLUTION; j++ ) {
			float x = j * RESOLUTION_NORMALIZER;
			
			for ( int k=0; k<RESOLUTION; k++ ) {
				// Vertices are stored row by row: j picks the x row and k the z column, so grid
				// point j=1,k=2 is index 34.
				int currIndex = j*RESOLUTION + k;
				float y = k * RESOLUTION_NORMALIZER;
				
				// texture uv
				uvs[ currIndex ] = new Vector2( x, y );
				
				// vertex
				vertices[ currIndex ] = new Vector3(
					Mathf.Lerp( -size*0.5f, size*0.5f, x ),
					0,
					Mathf.Lerp( -size*0.5f, size*0.5f, y )
				);
			}
		}
		
		//-----------------------------		
		// quads (a -> d clockwise)
		
		int[] triangles = new int[31*31*2*3];
		
		int triangleIndex = 0;
		
		for ( int j=0; j<31; j++ ) {
			for ( int k=0; k<31; k++ ) {
				
				// the four corners of the quad
				
				// a 
				quad[0] = j*RESOLUTION+ k;
				// b
				quad[1] = quad[0] + 1;
				// c
				quad[2] = quad[1] + RESOLUTION;
				// d
				quad[3] = quad[0] + RESOLUTION;
				
				// draw two triangles
				
				for ( int x=0; x< quadOrder.Length; x++ ) {
					// For the quad at j=1,k=2, a=34, b=35, c=67 and d=66, which emits the
					// triangles 34,35,67 and 67,66,34.
					triangles[ triangleIndex++ ] = quad[ quadOrder[x] ];
				}
			}
		}

		//----------------------------		
		// assign vertices and uv
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		// Normals are first computed on the flat grid, then again after the heights are applied
		// below.
		mesh.RecalculateNormals();
		
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		meshFilter.mesh = mesh;
		
		Material material = new Material( Shader.Find("Diffuse") );
		material.mainTexture = colormap;
		GetComponent<Renderer>().material = material;


		//-----------------------------------
		// apply heightmap
		
		triangleIndex = 0;
		
		for ( int i=0; i<RESOLUTION; i++ ) {
			float x = i * RESOLUTION_NORMALIZER * BILINEAR_EDGE_CLAMP_FACTOR;
			
			for ( int j=0; j<RESOLUTION; j++ ) {
				float y = j * RESOLUTION_NORMALIZER * BILINEAR_EDGE_CLAMP_FACTOR;
							
				Color color = heightmap.GetPixelBilinear( x, y );
				
				// Height comes from the grayscale of the bilinear sample; a white pixel gives the
				// full height, a black one gives 0.
				vertices[ triangleIndex++ ].y = color.grayscale * height;
			}
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}
}
