/*
 * Builds the map's GUI terrain. Start creates a flat 64 by 64 vertex grid centred on the origin,
 * plus a base mesh of four vertical strips hanging below its edges. UpdateMesh later lifts the
 * grid to the heightmap's grey values and drags the strips' top edges along. The grid's extent and
 * baseHeight are read only in Start, so a size set after Start changes neither mesh. UpdateMesh
 * and Reset use the arrays Start fills, and UpdateMesh needs heightmap set.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class StudioTerrain : MonoBehaviour {

    const int RESOLUTION = 64;
    /// <summary>
    /// 1/63, so the last of the 64 indices maps to exactly 1.
    /// </summary>
    const float RESOLUTION_NORMALIZER = 1f / (float)(RESOLUTION - 1);
    const float BILINEAR_EDGE_CLAMP_FACTOR = 0.99f;
    /// <summary>
    /// baseHeight is 3% of size, so StudioMap's size of 200 gives 6 units.
    /// </summary>
    const float BASE_HEIGHT_FACTOR = 0.03f;

    public Material baseMaterial;
    [HideInInspector]
    public Texture2D heightmap;

    float _size = 100;
    [HideInInspector]
    public float heightmapScale = 100;

    float baseHeight;
    Mesh terrainMesh;
    Vector3[] terrainVertices;
    Mesh baseMesh;
    Vector3[] baseVertices;
    /// <summary>
    /// For each of the 256 base vertex pairs, this holds the index of the terrain vertex the pair
    /// follows. Pair i has its top vertex at 2i+1.
    /// </summary>
    int[] baseSeamLookup;

    MeshCollider meshCollider;
    [HideInInspector]
    public Texture2D groundZero;

    public float size {
        set {
            _size = value;
            baseHeight = _size * BASE_HEIGHT_FACTOR;
        }
    }

    public Texture2D texture {
        set {
            // Clamp is set on the texture passed in, so the caller's texture object changes too.
            value.wrapMode = TextureWrapMode.Clamp;
            GetComponent<Renderer>().material.mainTexture = value;
        }
    }

    public Mesh mesh {
        get { return terrainMesh; }
    }

    void Start() {
        var quad = new int[4];
        var quadToTris = new int[]{ 0, 1, 2, 2, 3, 0 };
        int b = 0;
        meshCollider = GetComponent<MeshCollider>();
        // Toss a fake texture on the heightmap to start with
        groundZero = new Texture2D(4, 4);
        var emptyColors = new Color[4 * 4];
        groundZero.SetPixels(emptyColors);
        groundZero.Apply();

        // All 16 pixels are the default Color with grayscale 0, so Reset flattens every vertex to
        // height 0.
        groundZero.name = "StudioTerrain ground zero";

        // The top of the rolling hills
        terrainMesh = new Mesh();
        terrainMesh.name = "StudioTerrain";
        terrainVertices = new Vector3[RESOLUTION * RESOLUTION];
        Vector2[] uvs = new Vector2[terrainVertices.Length];
        // The outer index sets world x through u, and the inner index sets world z through v.
        // Vertex outer*64+inner has UV (outer/63, inner/63) and lies within -size/2..size/2 on
        // both axes.
        for (int z = 0; z < RESOLUTION; z++) {
            float u = (float)z * RESOLUTION_NORMALIZER;
            for (int x = 0; x < RESOLUTION; x++) {
                int index = z * RESOLUTION + x;
                float v = (float)x * RESOLUTION_NORMALIZER;
                uvs[index] = new Vector2(u, v);
                terrainVertices[index] = new Vector3(Mathf.Lerp(-_size * 0.5f, _size * 0.5f, u), 0, Mathf.Lerp(-_size * 0.5f, _size * 0.5f, v));
            }
        }

        int[] terrainTriangles = new int[63 * 63 * 6];
        b = 0;
        for (int z = 0; z < 63; z++) {
            for (int x = 0; x < 63; x++) {
                // The quad is the vertex, its neighbour along z, the diagonal one and its
                // neighbour along x. Triangles (0,1,2) and (2,3,0) split it, giving 63*63*2
                // triangles.
                quad[0] = z * RESOLUTION + x;
                quad[1] = quad[0] + 1;
                quad[2] = quad[1] + RESOLUTION;
                quad[3] = quad[0] + RESOLUTION;
                for (int i = 0; i < quadToTris.Length; i++) {
                    terrainTriangles[b++] = quad[quadToTris[i]];
                }
            }
        }

        terrainMesh.vertices = terrainVertices;
        terrainMesh.uv = uvs;
        terrainMesh.triangles = terrainTriangles;
        terrainMesh.RecalculateNormals();

        var meshFilter = GetComponent<MeshFilter>();
        meshFilter.mesh = terrainMesh;

        // Base
        baseMesh = new Mesh();
        baseMesh.name = "StudioTerrainBase";
        var basehost = new GameObject("Base");
        basehost.transform.parent = transform;
        basehost.layer = StudioManager.MAP_GUI_LAYER;
        baseVertices = new Vector3[RESOLUTION * 2 * 4];
        baseSeamLookup = new int[RESOLUTION * 4];
        uvs = new Vector2[baseVertices.Length];
        int v1 = 0;
        int seamV = 0;
        int whichVert;
        // Bottom vertices sit baseHeight below the still-flat grid. UpdateMesh never moves them,
        // so the base floor stays at -baseHeight.
        var correctionVector = Vector3.up * baseHeight;
        // North edge
        var blackUV = new Vector2(0.75f, 0.75f);
        // Each edge stores 64 (bottom, top) pairs. Terrain indices are 63 down to 0 here, then
        // 4032..4095, then multiples of 64, then 63+64k descending. The direction each edge is
        // walked fixes the winding, and so the facing, of its quads.
        for (int x = RESOLUTION - 1; x >= 0; x--) {
            whichVert = x;
            // Every vertex of an edge gets the same UV, so the whole strip samples a single point
            // of the base material's texture.
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert] - correctionVector;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert];
            baseSeamLookup[seamV++] = whichVert;
        }
        // South edge
        blackUV = new Vector2(0.75f, 0.25f);
        for (int x = RESOLUTION - 1; x >= 0; x--) {
            whichVert = 4095 - x;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert] - correctionVector;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert];
            baseSeamLookup[seamV++] = whichVert;
        }
        // West edge
        blackUV = new Vector2(0.25f, 0.25f);
        for (int y = 0; y < RESOLUTION; y++) {
            whichVert = y * RESOLUTION;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert] - correctionVector;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert];
            baseSeamLookup[seamV++] = whichVert;
        }
        // East edge
        blackUV = new Vector2(0.25f, 0.75f);
        for (int x = RESOLUTION - 1; x >= 0; x--) {
            whichVert = x * RESOLUTION + RESOLUTION - 1;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert] - correctionVector;
            uvs[v1] = blackUV;
            baseVertices[v1++] = terrainVertices[whichVert];
            baseSeamLookup[seamV++] = whichVert;
        }

        int[] baseTriangles = new int[63 * 4 * 6];
        b = 0;
        for (int k = 0; k < 4; k++) {
            for (int x = 0; x < 63; x++) {
                // Within edge k, pair x starts at k*128 + 2x. Each quad joins the bottom and top
                // of pair x to the top and bottom of pair x+1. The four strips are separate and
                // are not joined at the corners.
                quad[0] = k * RESOLUTION * 2 + x * 2;
                quad[1] = quad[0] + 1;
                quad[3] = quad[0] + 2;
                quad[2] = quad[0] + 3;
                for (int j = 0; j < quadToTris.Length; j++) {
                    baseTriangles[b++] = quad[quadToTris[j]];
                }
            }
        }

        baseMesh.vertices = baseVertices;
        baseMesh.uv = uvs;
        baseMesh.triangles = baseTriangles;
        baseMesh.RecalculateNormals();

        var baseFilter = basehost.AddComponent<MeshFilter>();
        baseFilter.mesh = baseMesh;
        var baseRend = basehost.AddComponent<MeshRenderer>();
        baseRend.material = baseMaterial;
    }

    public void UpdateMesh() {
        int vertexIndex = 0;
        for (int z = 0; z < RESOLUTION; z++) {
            // The 0.99 factor makes the last row and column sample at 0.99 instead of 1.0. This
            // keeps them off the texture's far border, where bilinear filtering can blend in the
            // opposite side of a repeating texture.
            float u = (float)z * RESOLUTION_NORMALIZER * BILINEAR_EDGE_CLAMP_FACTOR;
            for (int x = 0; x < RESOLUTION; x++) {
                float v = (float)x * RESOLUTION_NORMALIZER * BILINEAR_EDGE_CLAMP_FACTOR;
                // Height is grayscale times heightmapScale. With StudioMap's scale of 30, a grey
                // of 0.5 gives 15.
                terrainVertices[vertexIndex++].y = heightmap.GetPixelBilinear(u, v).grayscale * heightmapScale;
            }
        }
        terrainMesh.vertices = terrainVertices;
        terrainMesh.RecalculateNormals();
        for (int i = 0; i < baseSeamLookup.Length; i++) {
            // Odd entries are the top vertices, so only they follow the new terrain heights.
            baseVertices[i * 2 + 1].y = terrainVertices[baseSeamLookup[i]].y;
        }
        baseMesh.vertices = baseVertices;
        meshCollider.isTrigger = false;
        // The collider is handed the terrain mesh only after its vertices have been rewritten.
        meshCollider.sharedMesh = terrainMesh;
    }

    public void Reset() {
        heightmap = groundZero;
        UpdateMesh();
    }
}
