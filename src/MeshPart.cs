/*
 * Base component for a piece of geometry merged by MeshCompound. It holds the local mesh arrays
 * and one dirty flag per channel. Subclasses fill the arrays in Recalculate and raise the flags.
 * The compound reads the flags and arrays, bakes them, then calls ResetDirtyFlags. Transform
 * setters mark the transform dirty, and Hide and Show notify the owning compound through the
 * registered callbacks.
 */
using UnityEngine;

public abstract class MeshPart : MonoBehaviour
{
	private bool _isHidden;

	private System.Action OnPartBecomeHidden;
	private System.Action OnPartEmergeFromHidden;

	/// <summary>
	/// All flags start true, so a new part is recalculated and baked on its first LateUpdate.
	/// </summary>
	protected bool _dirtyVertices = true;
	protected bool _dirtyTriangles = true;
	protected bool _dirtyNormals = true;
	protected bool _dirtyUVs = true;
	protected bool _dirtyTangents = true;
	protected bool _dirtyColors = true;
	protected bool _dirtyTransform = true;
	private bool _dirtyHiddenState;

	protected Vector3[] _vertices = new Vector3[0];
	protected int[] _triangles = new int[0];
	protected Vector3[] _normals = new Vector3[0];
	protected Vector2[] _uvs = new Vector2[0];
	protected Vector4[] _tangents = new Vector4[0];
	protected Color[] _colors = new Color[0];

	public bool isDirty
	{
		get
		{
			// Covers only the channels that Recalculate produces; transform and hidden state are
			// not included.
			return (_dirtyVertices || _dirtyTriangles || _dirtyNormals || _dirtyUVs || _dirtyColors || _dirtyTangents);
		}
	}

	public bool isHidden
	{
		get
		{
			return _isHidden;
		}
		set
		{
			if (_isHidden == value)
				return;

			_dirtyHiddenState = true;
			_isHidden = value;
		}
	}

	public bool hasDirtyHiddenState
	{
		get
		{
			return _dirtyHiddenState;
		}
	}

	public bool hasDirtyVertices
	{
		get
		{
			return _dirtyVertices;
		}
	}

	public bool hasDirtyTriangles
	{
		get
		{
			return _dirtyTriangles;
		}
	}

	public bool hasDirtyNormals
	{
		get
		{
			return _dirtyNormals;
		}
	}

	public bool hasDirtyUVs
	{
		get
		{
			return _dirtyUVs;
		}
	}

	public bool hasDirtyTangents
	{
		get
		{
			return _dirtyTangents;
		}
	}

	public bool hasDirtyColors
	{
		get
		{
			return _dirtyColors;
		}
	}

	public bool hasDirtyTransform
	{
		get
		{
			return _dirtyTransform;
		}
	}

	public Vector3[] vertices
	{
		get
		{
			return _vertices;
		}
	}

	public int[] triangles
	{
		get
		{
			return _triangles;
		}
	}

	public Vector3[] normals
	{
		get
		{
			return _normals;
		}
	}
	
	public Vector2[] uvs
	{
		get
		{
			return _uvs;
		}
	}
	
	public Vector4[] tangents
	{
		get
		{
			return _tangents;
		}
	}

	public Color[] colors
	{
		get
		{
			return _colors;
		}
	}

	public new Vector3 position
	{
		get
		{
			return transform.position;
		}
		set
		{
			transform.position = value;
			// Marks the part for re-baking when the compound does not compare matrices on its own.
			_dirtyTransform = true;
		}
	}
	
	public new Vector3 localPosition
	{
		get
		{
			return transform.localPosition;
		}
		set
		{
			transform.localPosition = value;
			_dirtyTransform = true;
		}
	}

	public new Quaternion rotation
	{
		get
		{
			return transform.rotation;
		}
		set
		{
			transform.rotation = value;
			_dirtyTransform = true;
		}
	}
	
	public new Quaternion localRotation
	{
		get
		{
			return transform.localRotation;
		}
		set
		{
			transform.localRotation = value;
			_dirtyTransform = true;
		}
	}

	public new Vector3 localScale
	{
		get
		{
			return transform.localScale;
		}
		set
		{
			transform.localScale = value;
			_dirtyTransform = true;
		}
	}

	public GameObject go
	{
		get
		{
			return base.gameObject;
		}
	}

	/// <summary>
	/// Overrides rebuild whichever arrays are flagged dirty; the base version leaves every array
	/// empty.
	/// </summary>
	public virtual void Recalculate ()
	{
	}

	public static T Create <T> (MeshCompound compound) where T : MeshPart
	{
		GameObject newGO = new GameObject(typeof(T).ToString());
		T comp = newGO.AddComponent<T>();
		compound.Add(comp);
		comp.transform.parent = compound.transform;

		return comp;
	}

	public void Hide ()
	{
		if (_isHidden)
			return;

		_isHidden = true;
		_dirtyHiddenState = true;
		// Notifies the compound so its hidden count matches and it can disable rendering once
		// every part is hidden.
		OnPartBecomeHidden();
	}

	public void Show ()
	{
		if (!_isHidden)
			return;

		_isHidden = false;
		_dirtyHiddenState = true;
		OnPartEmergeFromHidden();
	}

	public void Translate (Vector3 delta)
	{
		transform.Translate(delta);
		_dirtyTransform = true;
	}

	public void Rotate (Vector3 axis, float angle)
	{
		transform.Rotate(axis, angle);
		_dirtyTransform = true;
	}

	public void DeclareDirtyTransform ()
	{
		_dirtyTransform = true;
	}

	public void ResetDirtyFlags ()
	{
		// Called by the compound after it copies this part, so the next frame skips unchanged
		// data.
		_dirtyVertices = false;
		_dirtyTriangles = false;
		_dirtyNormals = false;
		_dirtyUVs = false;
		_dirtyTangents = false;
		_dirtyColors = false;
		_dirtyTransform = false;
		_dirtyHiddenState = false;
	}

	public void SetHiddenCallbacks (System.Action OnPartBecomeHidden, System.Action OnPartEmergeFromHidden)
	{
		this.OnPartBecomeHidden = OnPartBecomeHidden;
		this.OnPartEmergeFromHidden = OnPartEmergeFromHidden;
	}
}
