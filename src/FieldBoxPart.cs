using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One field's box in the box menu: a lidded box merged into its group's MeshCompound, its pose in
/// each layout, its preview terrain and description. Its collider (off until its group is
/// selected) hands the mouse on to the menu's OnPart handlers.
/// </summary>
public class FieldBoxPart : MeshPart
{
	private const int DESCRIPTION_LINE_LENGTH = 30;
	private const float LID_OPEN_ANGLE = 110f;
	private const float LID_OPEN_DURATION = 0.6f;

	public RemoteSoundfield remoteSoundfield;

	/// <summary>
	/// Box height; the box stands on its pivot, BOX_SIZE wide and deep.
	/// </summary>
	public float height = FieldBoxMenu.BOX_HEIGHT;

	public Vector3 piledPosition;
	public Quaternion piledRotation;
	public Vector3 explodedPosition;
	public Quaternion explodedRotation;
	public Vector3 orderedPosition;
	public Quaternion orderedRotation;
	public Vector3 focusedPosition;
	public Quaternion focusedRotation;

	public string wrappedDescription;
	/// <summary>
	/// The wrapped description's height in world units.
	/// </summary>
	public float descriptionHeight;

	private bool _isOpened;
	public bool isOpened { get { return _isOpened; } }

	private float lidAngle;
	private FieldBoxMenu menu;
	private PreviewTerrain previewTerrain;

	private List<Vector3> newVertices = new List<Vector3>();
	private List<Vector3> newNormals = new List<Vector3>();
	private List<int> newTriangles = new List<int>();

	public void Init ()
	{
		menu = FindObjectOfType(typeof(FieldBoxMenu)) as FieldBoxMenu;
		wrappedDescription = Helpers.Text.AddLineBreaks(remoteSoundfield.description, DESCRIPTION_LINE_LENGTH);

		float half = FieldBoxMenu.BOX_SIZE * 0.5f;
		MeshCollider boxCollider = gameObject.AddComponent<MeshCollider>();
		boxCollider.sharedMesh = CreateBoxMesh(new Vector3(-half, 0f, -half), new Vector3(half, height, half));
		boxCollider.enabled = false;
	}

	/// <summary>
	/// Font pixels count 0.005 world units, as FieldBoxMenu places the titles.
	/// </summary>
	public void UpdateDescriptionHeight (TextRenderer renderer)
	{
		descriptionHeight = renderer.font.CalculateHeight(wrappedDescription) * 0.005f;
	}

	/// <summary>
	/// Builds the terrain inside the box, below the lid.
	/// </summary>
	public void BuildPreviewTerrain (Texture2D heightmap, Texture2D colormap)
	{
		if (previewTerrain == null)
		{
			GameObject terrainObj = new GameObject("preview terrain");
			terrainObj.transform.parent = transform;
			terrainObj.transform.localPosition = Vector3.up * height * 0.05f;
			terrainObj.transform.localRotation = Quaternion.identity;
			previewTerrain = terrainObj.AddComponent<PreviewTerrain>();
		}
		previewTerrain.Init(heightmap, colormap, FieldBoxMenu.BOX_SIZE * 0.9f, height * 0.8f);
	}

	/// <summary>
	/// Swings the lid open about its hinge on the box's local +x edge, once.
	/// </summary>
	public void OpenLid ()
	{
		if (_isOpened)
			return;
		_isOpened = true;
		StartCoroutine(OpenLidCoroutine());
	}

	IEnumerator OpenLidCoroutine ()
	{
		float t = 0f;
		while (t < 1f)
		{
			t = Mathf.Min(1f, t + Time.deltaTime / LID_OPEN_DURATION);
			lidAngle = Ease.OutQuad(0f, LID_OPEN_ANGLE, t);
			_dirtyVertices = true;
			_dirtyNormals = true;
			yield return 0;
		}
	}

	/// <summary>
	/// Bottom and walls seen from outside and inside, and a lid of two faces turned lidAngle about
	/// its hinge.
	/// </summary>
	public override void Recalculate ()
	{
		float s = FieldBoxMenu.BOX_SIZE * 0.5f;
		float h = height;

		newVertices.Clear();
		newNormals.Clear();
		newTriangles.Clear();

		Vector3 a = new Vector3(-s, 0, -s), b = new Vector3(s, 0, -s), c = new Vector3(s, 0, s), d = new Vector3(-s, 0, s);
		Vector3 up = Vector3.up * h;
		AddTwoSided(a, b, c, d, Vector3.down);
		AddTwoSided(a, b, b + up, a + up, Vector3.back);
		AddTwoSided(b, c, c + up, b + up, Vector3.right);
		AddTwoSided(c, d, d + up, c + up, Vector3.forward);
		AddTwoSided(d, a, a + up, d + up, Vector3.left);

		float angle = lidAngle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(angle);
		float sin = Mathf.Sin(angle);
		Vector3 nearA = new Vector3(s - 2 * s * cos, h + 2 * s * sin, -s);
		Vector3 nearD = new Vector3(s - 2 * s * cos, h + 2 * s * sin, s);
		AddTwoSided(nearA, b + up, c + up, nearD, new Vector3(sin, cos, 0));

		int count = newVertices.Count;
		_vertices = newVertices.ToArray();
		_normals = newNormals.ToArray();
		_triangles = newTriangles.ToArray();
		if (_uvs.Length != count)
		{
			_uvs = new Vector2[count];
			_tangents = new Vector4[count];
			_colors = new Color[count];
			for (int i = 0; i < count; i += 4)
			{
				_uvs[i] = new Vector2(0, 0);
				_uvs[i + 1] = new Vector2(1, 0);
				_uvs[i + 2] = new Vector2(1, 1);
				_uvs[i + 3] = new Vector2(0, 1);
			}
			for (int i = 0; i < count; i++)
			{
				_tangents[i] = new Vector4(1, 0, 0, 1);
				_colors[i] = Color.white;
			}
		}
	}

	/// <summary>
	/// The quad a-b-c-d once facing outward and once facing the other way.
	/// </summary>
	void AddTwoSided (Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 outward)
	{
		AddQuad(newVertices, newNormals, newTriangles, a, b, c, d, outward);
		AddQuad(newVertices, newNormals, newTriangles, a, b, c, d, -outward);
	}

	/// <summary>
	/// Adds a quad whose front faces the given side, whatever the corners' order.
	/// </summary>
	static void AddQuad (List<Vector3> vertices, List<Vector3> normals, List<int> triangles, Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 facing)
	{
		int first = vertices.Count;
		if (Vector3.Dot(Vector3.Cross(b - a, c - a), facing) < 0)
		{
			Vector3 swap = b;
			b = d;
			d = swap;
		}
		vertices.Add(a);
		vertices.Add(b);
		vertices.Add(c);
		vertices.Add(d);
		for (int i = 0; i < 4; i++)
			normals.Add(facing.normalized);
		triangles.AddRange(new int[] { first, first + 1, first + 2, first + 2, first + 3, first });
	}

	/// <summary>
	/// A closed box facing outward, for colliders.
	/// </summary>
	public static Mesh CreateBoxMesh (Vector3 min, Vector3 max)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<int> triangles = new List<int>();
		Vector3 a = new Vector3(min.x, min.y, min.z), b = new Vector3(max.x, min.y, min.z), c = new Vector3(max.x, min.y, max.z), d = new Vector3(min.x, min.y, max.z);
		Vector3 up = Vector3.up * (max.y - min.y);
		AddQuad(vertices, normals, triangles, a, b, c, d, Vector3.down);
		AddQuad(vertices, normals, triangles, a + up, b + up, c + up, d + up, Vector3.up);
		AddQuad(vertices, normals, triangles, a, b, b + up, a + up, Vector3.back);
		AddQuad(vertices, normals, triangles, b, c, c + up, b + up, Vector3.right);
		AddQuad(vertices, normals, triangles, c, d, d + up, c + up, Vector3.forward);
		AddQuad(vertices, normals, triangles, d, a, a + up, d + up, Vector3.left);

		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		return mesh;
	}

	void OnMouseEnter ()
	{
		menu.OnPartEnter(this);
	}

	void OnMouseOver ()
	{
		menu.OnPartOver(this);
	}

	void OnMouseExit ()
	{
		menu.OnPartExit(this);
	}

	void OnMouseDown ()
	{
		menu.OnPartDown(this);
	}
}
