/*
 * Merges many MeshPart components into one Mesh on this object's MeshFilter. Each LateUpdate
 * gathers the parts' dirty flags and recalculates dirty parts. It then bakes each visible part's
 * local data through that part's localToWorld matrix into shared arrays, and uploads only the
 * channels that changed. The compound's own transform is reset to identity, so the baked world
 * coordinates render in place. Parts must come in through Add or CreatePart to be counted for
 * hiding and to receive the hidden callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MeshCompound : MonoBehaviour
{
	/// <summary>
	/// Cap on the summed vertex count of visible parts. It stays under the 65536 vertices that
	/// Unity's default 16-bit index format can address.
	/// </summary>
	private const int VERTEX_LIMIT = 65000;
	private const int DEFAULT_PARTS_PER_MESH = 1000;
	private const bool DEFAULT_AUTO_UPDATE_TRANSFORMS = false;

	//whether to apply transform changes on parts automatically (process matrice comparison, have some overhead)
	public bool updateFromTransformsAutomatically = true;

	/// <summary>
	/// List order decides where each part's data lands in the merged arrays.
	/// </summary>
	private List<MeshPart> parts;
	private Vector3[] vertices = new Vector3[0];
	private int[] triangles = new int[0];
	private Vector3[] normals = new Vector3[0];
	private Vector2[] uvs = new Vector2[0];
	private Vector4[] tangents = new Vector4[0];
	private Color[] colors = new Color[0];
	/// <summary>
	/// Last baked localToWorld matrix per part index. It is reallocated, and so zeroed, whenever
	/// the part list changes.
	/// </summary>
	private Matrix4x4[] partMatrices;
	private Mesh mesh;
	private MeshFilter filter;

	/// <summary>
	/// Kept in step by Add and Remove, and by the callbacks that parts invoke from Hide and Show.
	/// </summary>
	private int hiddenPartCount;

	private bool partListChanged;

	public Material sharedMaterial
	{
		get
		{
			return GetComponent<Renderer>().sharedMaterial;
		}
		set
		{
			GetComponent<Renderer>().sharedMaterial = value;
		}
	}

	void Awake ()
	{
		parts = new List<MeshPart>();
		filter = GetComponent<MeshFilter>();
		mesh = new Mesh();
		mesh.name = gameObject.name + " mesh parts";

		// Each compound owns its own Mesh instance, assigned once here and refilled in LateUpdate.
		filter.mesh = mesh;
	}

	public void Add (MeshPart[] newParts)
	{
		parts.AddRange(newParts);
		partListChanged = true;
		foreach (MeshPart part in newParts)
		{
			if (part.isHidden)
				hiddenPartCount++;
			// Parts that are already hidden are counted on entry, and the callbacks keep the count
			// current from then on.
			part.SetHiddenCallbacks(OnPartBecomeHidden, OnPartEmergeFromHidden);
		}
	}

	public void Add (MeshPart part)
	{
		parts.Add(part);
		partListChanged = true;
		if (part.isHidden)
			hiddenPartCount++;
		part.SetHiddenCallbacks(OnPartBecomeHidden, OnPartEmergeFromHidden);
	}

	public void Remove (MeshPart part)
	{
		// The hidden count drops only if the part was actually in the list and is hidden.
		if (parts.Remove(part) && part.isHidden)
			hiddenPartCount--;
		partListChanged = true;
	}

	public MeshPart[] GetAllParts ()
	{
		return parts.ToArray();
	}

	public T CreatePart<T> () where T : MeshPart
	{
		GameObject newGO = new GameObject(typeof(T).ToString());
		// AddComponent runs the part's initialisation; parenting afterwards places it under this
		// compound.
		T comp = newGO.AddComponent<T>();
		Add(comp);
		comp.transform.parent = transform;

		return comp;
	}

	public T[] CreateParts<T> (int count) where T : MeshPart
	{
		T[] comps = new T[count];
		for (int i = 0; i < count; i++)
		{
			GameObject newGO = new GameObject(typeof(T).ToString());
			comps[i] = newGO.AddComponent<T>();
			Add(comps[i]);
			comps[i].transform.parent = transform;
		}
		return comps;
	}

	public static List<T> CreateParts<T> (int count, int partsPerCompound, Material material, bool updateFromTransformsAutomatically) where T : MeshPart
	{
		GameObject parentGO = new GameObject("Compounds");

		// For example, 2500 parts at 1000 per compound give 3 compounds, holding 1000, 1000 and
		// 500 parts, since part i goes to compound i / partsPerCompound.
		int compoundCount = Mathf.CeilToInt((float)count / (float)partsPerCompound);
		MeshCompound[] compounds = new MeshCompound[compoundCount];
		for (int i = 0; i < compounds.Length; i++)
		{
			GameObject compoundGO = new GameObject("Compound " + i);
			compounds[i] = compoundGO.AddComponent<MeshCompound>();
			compounds[i].GetComponent<Renderer>().sharedMaterial = material;
			compounds[i].updateFromTransformsAutomatically = updateFromTransformsAutomatically;
			compounds[i].transform.parent = parentGO.transform;
		}

		List<T> comps = new List<T>();
		for (int i = 0; i < count; i++)
		{
			GameObject newGO = new GameObject("Part" + i);
			newGO.transform.parent = parentGO.transform;

			int index = i / partsPerCompound;
			T comp = compounds[index].CreatePart<T>();
			comp.go.transform.parent = compounds[index].transform;
			comps.Add(comp);
		}

		return comps;
	}

	public static List<T> CreateParts<T> (int count, Material material) where T : MeshPart
	{
		return CreateParts<T>(count, DEFAULT_PARTS_PER_MESH, material, false);
	}

	public static MeshCompound Create (string name, Material material)
	{
		GameObject newGO = new GameObject(name);
		// RequireComponent makes AddComponent attach a MeshFilter and MeshRenderer too, so
		// GetComponent<Renderer> finds one.
		MeshCompound comp = newGO.AddComponent<MeshCompound>();
		comp.GetComponent<Renderer>().sharedMaterial = material;

		return comp;
	}

	void LateUpdate ()
	{
		int partCount = parts.Count;

		// Zero parts also matches a zero hidden count, so an empty compound just disables its
		// renderer.
		if (hiddenPartCount == partCount)
		{
			if (GetComponent<Renderer>().enabled)
				GetComponent<Renderer>().enabled = false;
			return;
		}
		else if (!GetComponent<Renderer>().enabled)
			GetComponent<Renderer>().enabled = true;

		// Vertices are baked in world space, so this object must stay at the origin with no
		// rotation.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;

		if (partCount == 0 && !partListChanged)
			return;

		if (partListChanged)
			partMatrices = new Matrix4x4[parts.Count];

		bool dirtyVertices = false;
		bool dirtyTriangles = false;
		bool dirtyNormals = false;
		bool dirtyUVs = false;
		bool dirtyTangents = false;
		bool dirtyColors = false;
		bool dirtyTransform = false;
		bool dirtyHiddenState = false;

		MeshPart part;
		for (int partIndex = 0; partIndex < partCount; partIndex++)
		{
			// Flags are read before Recalculate, and they stay set until ResetDirtyFlags runs in
			// the copy loop below.
			part = parts[partIndex];

			if (part.hasDirtyHiddenState)
				dirtyHiddenState = true;

			if (part.hasDirtyVertices)
				dirtyVertices = true;

			if (part.hasDirtyTriangles)
				dirtyTriangles = true;

			if (part.hasDirtyNormals)
				dirtyNormals = true;

			if (part.hasDirtyUVs)
				dirtyUVs = true;

			if (part.hasDirtyTangents)
				dirtyTangents = true;

			if (part.hasDirtyColors)
				dirtyColors = true;

			if (part.isDirty)
				part.Recalculate();

			if (updateFromTransformsAutomatically)
			{
				Matrix4x4 newMatrix = part.transform.localToWorldMatrix;
				// CompareMatrix3x4 returns true on a difference. The part is then marked
				// transform-dirty so the copy loop re-bakes it.
				if (CompareMatrix3x4(ref partMatrices[partIndex], ref newMatrix))
				{
					dirtyTransform = true;
					part.DeclareDirtyTransform();
					partMatrices[partIndex] = newMatrix;
				}
			}
			else if (part.hasDirtyTransform || partListChanged)
			{
				// Without the comparison, only parts that reported a transform change are
				// re-baked, or every part after a list change.
				dirtyTransform = true;
				partMatrices[partIndex] = part.transform.localToWorldMatrix;
			}
		}

		if (!partListChanged && !dirtyVertices && !dirtyTriangles && !dirtyNormals && !dirtyUVs && !dirtyTangents && !dirtyColors && !dirtyHiddenState && !dirtyTransform)
			return;

		//Calculate total amount of vertices and triangles
		int totalVertexCount = 0;
		int totalTriangleCount = 0;
		// Hidden parts take no space, so their data is skipped in both the count and the copy.
		for (int partIndex = 0; partIndex < partCount; partIndex++)
		{
			part = parts[partIndex];
			
			if (part.isHidden)
				continue;

			totalVertexCount += part.vertices.Length;
			totalTriangleCount += part.triangles.Length;
		}

		//Vertex count limitation
		if (totalVertexCount > VERTEX_LIMIT)
		{
			Debug.LogError("MeshCompound '" + name + "' has too many vertices!");
			// This returns before any flags are reset, so the same check runs again next frame.
			return;
		}

		//Resize vertex arrays
		bool vertexArraysChanged = false;
		if (totalVertexCount != vertices.Length)
		{
			vertices = new Vector3[totalVertexCount];
			normals = new Vector3[totalVertexCount];
			uvs = new Vector2[totalVertexCount];
			tangents = new Vector4[totalVertexCount];
			colors = new Color[totalVertexCount];

			// Clearing first lets arrays of a new size be assigned without old triangle indices
			// pointing past the new vertex count.
			mesh.Clear();
			vertexArraysChanged = true;
		}

		//Resize triangle array
		bool triangleArrayChanged = false;
		if (totalTriangleCount != triangles.Length)
		{
			triangles = new int[totalTriangleCount];
			triangleArrayChanged = true;
		}

		int vertexPosition = 0;
		int trianglePosition = 0;
		for (int partIndex = 0; partIndex < partCount; partIndex++)
		{
			part = parts[partIndex];

			if (part.isHidden)
				continue;

			// A channel is rewritten when the part changed it, or when the layout may have
			// shifted: a hidden-state change, a list change or a resize.
			if (part.hasDirtyVertices || part.hasDirtyTransform || dirtyHiddenState || partListChanged || vertexArraysChanged)
			{
				Vector3[] rawVertices = part.vertices;
				for (int i = 0; i < rawVertices.Length; i++)
					vertices[vertexPosition + i] = partMatrices[partIndex].MultiplyPoint3x4(rawVertices[i]);
			}

			if (part.hasDirtyTriangles || dirtyHiddenState || partListChanged || triangleArrayChanged || vertexArraysChanged)
			{
				int[] rawTriangles = part.triangles;
				for (int i = 0; i < rawTriangles.Length; i++)
					triangles[trianglePosition + i] = vertexPosition + rawTriangles[i];
			}

			if (part.hasDirtyNormals || part.hasDirtyTransform || dirtyHiddenState || partListChanged || vertexArraysChanged)
			{
				Vector3[] rawNormals = part.normals;
				for (int i = 0; i < rawNormals.Length; i++)
					normals[vertexPosition + i] = partMatrices[partIndex].MultiplyVector(rawNormals[i]);
			}

			if (part.hasDirtyUVs || dirtyHiddenState || partListChanged || vertexArraysChanged)
				part.uvs.CopyTo(uvs, vertexPosition);

			if (part.hasDirtyTangents || part.hasDirtyTransform || dirtyHiddenState || partListChanged || vertexArraysChanged)
			{
				Vector4[] rawTangents = part.tangents;
				for (int i = 0; i < rawTangents.Length; i++)
				{
					tangents[vertexPosition + i] = partMatrices[partIndex].MultiplyVector(rawTangents[i]);
					// The matrix product goes through Vector3 and loses w, so the original sign in
					// w is restored.
					tangents[vertexPosition + i].w = rawTangents[i].w;
				}
			}

			if (part.hasDirtyColors || dirtyHiddenState || partListChanged || vertexArraysChanged)
				part.colors.CopyTo(colors, vertexPosition);

			vertexPosition += part.vertices.Length;
			trianglePosition += part.triangles.Length;
			// Only visible parts are reset; hidden parts keep their flags until they are copied
			// again.
			part.ResetDirtyFlags();
		}

		// Each mesh channel is uploaded only if some part or layout change touched it.
		if (dirtyVertices || dirtyTransform || dirtyHiddenState || partListChanged || vertexArraysChanged)
			mesh.vertices = vertices;
		if (dirtyTriangles || dirtyHiddenState || partListChanged || triangleArrayChanged || vertexArraysChanged)
			mesh.triangles = triangles;
		if (dirtyNormals || dirtyTransform || dirtyHiddenState || partListChanged || vertexArraysChanged)
			mesh.normals = normals;
		if (dirtyUVs || dirtyHiddenState || partListChanged || vertexArraysChanged)
			mesh.uv = uvs;
		if (dirtyTangents || dirtyTransform || dirtyHiddenState || partListChanged || vertexArraysChanged)
			mesh.tangents = tangents;
		if (dirtyColors || dirtyHiddenState || partListChanged || vertexArraysChanged)
			mesh.colors = colors;
		if (dirtyVertices || dirtyHiddenState || dirtyTransform || partListChanged || vertexArraysChanged)
			mesh.RecalculateBounds();

		partListChanged = false;
	}

	/// <summary>
	/// Returns true as soon as any compared element differs, by Matrix4x4's linear index; indices
	/// 7, 11 and 15 are not compared.
	/// </summary>
	private bool CompareMatrix3x4 (ref Matrix4x4 m1, ref Matrix4x4 m2)
	{
		if (m1[0] != m2[0])
			return true;

		if (m1[1] != m2[1])
			return true;

		if (m1[2] != m2[2])
			return true;

		if (m1[3] != m2[3])
			return true;

		if (m1[4] != m2[4])
			return true;

		if (m1[5] != m2[5])
			return true;

		if (m1[6] != m2[6])
			return true;

		if (m1[8] != m2[8])
			return true;

		if (m1[9] != m2[9])
			return true;

		if (m1[10] != m2[10])
			return true;

		if (m1[12] != m2[12])
			return true;

		if (m1[13] != m2[13])
			return true;

		if (m1[14] != m2[14])
			return true;

		return false;
	}

	/// <summary>
	/// Invoked by parts from Hide and Show through the delegates passed in SetHiddenCallbacks.
	/// </summary>
	private void OnPartBecomeHidden ()
	{
		hiddenPartCount++;
	}

	private void OnPartEmergeFromHidden ()
	{
		hiddenPartCount--;
	}
}
