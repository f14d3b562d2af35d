/*
 * Builds a flat ring or ring segment in the XY plane as an ordered list of inner/outer vertex
 * pairs, which MeshCompound merges with other parts. Each setter stores a value and raises only
 * the dirty flags whose arrays depend on it. Recalculate then rebuilds just those arrays, and
 * reallocates an array only when its length changes. Positions come from a cached unit-circle
 * table with one point per resolution step, plus an exact extra pair at each arc limit that falls
 * between steps. Dirty flags are not cleared here; the compound clears them after copying the
 * data.
 */
using UnityEngine;

public class ArcPart : MeshPart, IColoredMeshPart
{
	/// <summary>
	/// Looped maps the inner edge to u=0 and the outer edge to u=1, with v advancing with the
	/// angle. ProjectedFit places the ring as a disc inside the UV square, centred on (0.5, 0.5).
	/// </summary>
	public enum UVMapping
	{
		Looped,
		ProjectedFit
	}

	private const int DEFAULT_RESOLUTION = 32;
	private const float DEFAULT_RADIUS = 0.5f;
	private const float DEFAULT_DIAMETER = DEFAULT_RADIUS * 2;
	private const float DEFAULT_WIDTH = 0.1f;
	private const float DEFAULT_ANGLE_BEGIN = 0;
	private const float DEFAULT_ANGLE_END = 360f;
	private const UVMapping DEFAULT_UV_MAPPING = UVMapping.Looped;


	private int _resolution = DEFAULT_RESOLUTION;
	private Color _color = new Color(1, 1, 1);
	private float _radius = DEFAULT_RADIUS;
	private float _diameter = DEFAULT_DIAMETER;
	private float _width = DEFAULT_WIDTH;
	private float _angleBegin = DEFAULT_ANGLE_BEGIN;
	private float _angleEnd = DEFAULT_ANGLE_END;
	private UVMapping _uvMapping = DEFAULT_UV_MAPPING;

	/// <summary>
	/// Unit-circle points at i / _resolution of a full turn. The table is rebuilt only while
	/// dirtyCircleLookup is set, and only a resolution change sets it.
	/// </summary>
	private Vector2[] circleLookup;
	private bool dirtyCircleLookup = true;

	public int resolution
	{
		get
		{
			return _resolution;
		}
		set
		{
			if (value == _resolution)
				return;

			// The step count fixes the vertex count, so the table and every array must be rebuilt.
			_resolution = value;
			dirtyCircleLookup = true;
			_dirtyVertices = true;
			_dirtyTriangles = true;
			_dirtyNormals = true;
			_dirtyUVs = true;
			_dirtyTangents = true;
			_dirtyColors = true;
		}
	}

	public ArcPart Resolution (int value)
	{
		resolution = value;
		return this;
	}
	
	public Color color
	{
		get
		{
			return _color;
		}
		set
		{
			if (value == _color)
				return;

			_color = value;
			// Only the colour array depends on the colour; the geometry stays untouched.
			_dirtyColors = true;
		}
	}
	
	public ArcPart Color (Color value)
	{
		color = value;
		return this;
	}

	public float radius
	{
		get
		{
			return _radius;
		}
		// Clamping applies to the stored radius, and the diameter is derived from it.
		set
		{
			if (value == _radius)
				return;

			_radius = value;
			if (_radius < 0) _radius = 0;
			_diameter = _radius * 2;
			_dirtyVertices = true;
			// Projected UVs follow the inner/outer ratio.
			_dirtyUVs = true;
		}
	}
	
	public ArcPart Radius (float value)
	{
		radius = value;
		return this;
	}

	public float diameter
	{
		get
		{
			return _diameter;
		}
		// Same as radius: a negative input is clamped, and the radius is half the clamped value.
		set
		{
			if (value == _diameter)
				return;

			_diameter = value;
			if (_diameter < 0) _diameter = 0;
			_radius = _diameter * 0.5f;
			_dirtyVertices = true;
			_dirtyUVs = true;
		}
	}
	
	public ArcPart Diameter (float value)
	{
		diameter = value;
		return this;
	}

	public float width
	{
		get
		{
			return _width;
		}
		set
		{
			if (value == _width)
				return;

			_width = value;
			// A negative width is clamped to 0. That gives equal inner and outer radii, and so a
			// ring of zero thickness.
			if (_width < 0) _width = 0;
			_dirtyVertices = true;
			_dirtyUVs = true;
		}
	}
	
	public ArcPart Width (float value)
	{
		width = value;
		return this;
	}

	public float angleBegin
	{
		get
		{
			return _angleBegin;
		}
		set
		{
			if (value == _angleBegin)
				return;

			// A limit can move the arc across table points and change the vertex count, so every
			// array is marked dirty.
			_angleBegin = value;
			_dirtyVertices = true;
			_dirtyTriangles = true;
			_dirtyNormals = true;
			_dirtyUVs = true;
			_dirtyTangents = true;
			_dirtyColors = true;
		}
	}
	
	public ArcPart AngleBegin (float degrees)
	{
		angleBegin = degrees;
		return this;
	}

	public float angleEnd
	{
		get
		{
			return _angleEnd;
		}
		set
		{
			if (value == _angleEnd)
				return;

			_angleEnd = value;
			_dirtyVertices = true;
			_dirtyTriangles = true;
			_dirtyNormals = true;
			_dirtyUVs = true;
			_dirtyTangents = true;
			_dirtyColors = true;
		}
	}
	
	public ArcPart AngleEnd (float degrees)
	{
		angleEnd = degrees;
		return this;
	}

	public UVMapping uvMapping
	{
		get
		{
			return _uvMapping;
		}
		set
		{
			if (_uvMapping == value)
				return;

			_uvMapping = value;
			// The mapping affects UVs only; positions are unchanged.
			_dirtyUVs = true;
		}
	}

	public ArcPart UVMap (UVMapping mapping)
	{
		uvMapping = mapping;
		return this;
	}

	/// <summary>
	/// Needs _resolution of at least 1, because both geometry paths index circleLookup by chunk.
	/// </summary>
	public override void Recalculate ()
	{
		//Make sure we have vertices
		if (angleBegin == angleEnd)
		{
			//Empty mesh
			if (_vertices.Length != 0)
				_vertices = new Vector3[] { };

			if (_uvs.Length != 0)
				_uvs = new Vector2[] { };

			if (_triangles.Length != 0)
				_triangles = new int[] { };

			if (_normals.Length != 0)
				_normals = new Vector3[] { };

			if (_tangents.Length != 0)
				_tangents = new Vector4[] { };

			if (_colors.Length != 0)
				_colors = new Color[] { };

			// With equal limits every array has length zero, so the compound adds no vertices or
			// triangles for this part.
			return;
		}

		//Cache values
		if (dirtyCircleLookup)
		{
			float twoPI = Mathf.PI * 2;
			circleLookup = new Vector2[_resolution];
			for (int i = 0; i < circleLookup.Length; i++)
			{
				// For example, with resolution 4 the table holds (1,0), (0,1), (-1,0) and (0,-1).
				float circleProgress = ((float)i / (float)circleLookup.Length) * twoPI;
				
				circleLookup[i] = new Vector2(Mathf.Cos(circleProgress), Mathf.Sin(circleProgress));
			}

			dirtyCircleLookup = false;
		}

		//Check if vertices need to be recalculated
		if (_dirtyVertices || _dirtyUVs)
		{
			//Calculate inner and outer radius of the arc
			float innerRadius = _radius - (_width * 0.5f);
			// With the defaults, radius 0.5 and width 0.1 give 0.45 and 0.55. A width of 1.2
			// clamps the inner radius to 0 and gives an outer radius of 1.1, so every inner vertex
			// sits at the centre.
			if (innerRadius <= 0) innerRadius = 0;
			float outerRadius = _radius + (_width * 0.5f);

			// A full ring when the span is a whole number of turns, either way; other spans take
			// the partial path.
			if ((_angleEnd - _angleBegin) % 360 == 0)
			{
				int chunkCount = _resolution;

				if (_dirtyVertices)
				{
					//Create the vertices
					int vertexCount = (chunkCount + 1) * 2;
					// Holds resolution + 1 pairs, for example 66 vertices for 32 steps; the extra
					// pair closes the loop.
					if (_vertices.Length != vertexCount)
						_vertices = new Vector3[vertexCount];

					int position = 0;
					for (int i = 0; i < chunkCount; i++)
					{
						_vertices[position++] = new Vector3(circleLookup[i].x * innerRadius, circleLookup[i].y * innerRadius, 0);
						_vertices[position++] = new Vector3(circleLookup[i].x * outerRadius, circleLookup[i].y * outerRadius, 0);
					}

					//Create the last vertex again, for seamless UV mapping
					_vertices[position++] = new Vector3(circleLookup[0].x * innerRadius, circleLookup[0].y * innerRadius, 0);
					_vertices[position++] = new Vector3(circleLookup[0].x * outerRadius, circleLookup[0].y * outerRadius, 0);
				}

				if (_dirtyUVs)
				{
					//Create the UVs
					if (_uvs.Length != _vertices.Length)
						_uvs = new Vector2[_vertices.Length];

					if (_uvs.Length != 0)
					{
						int position = 0;
						switch (_uvMapping)
						{
							case UVMapping.Looped:
							{
								// v runs from 0 at the first pair to exactly 1 at the repeated
								// closing pair, in steps of 1/32 for 32 chunks.
								float uvProgressIncrease = (1 / (float)chunkCount);
								for (int i = 0; i < chunkCount + 1; i++)
								{
									float uvProgress = (i * uvProgressIncrease);

									_uvs[position++] = new Vector2(0, uvProgress); //inner
									_uvs[position++] = new Vector2(1, uvProgress); //outer
								}
								break;
							}
							case UVMapping.ProjectedFit:
							{
								// Inner UVs are scaled by the real inner/outer ratio, as on a
								// partial arc, outer ones sit on the half-radius circle around
								// (0.5, 0.5).
								float multiplier = 0f;
								// Example: 0.45 / 0.55 × 0.5 ≈ 0.409. If the outer radius is 0,
								// the multiplier stays 0 and every inner UV collapses to the
								// centre.
								if (outerRadius != 0)
									multiplier = innerRadius / outerRadius * 0.5f;
								for (int i = 0; i < circleLookup.Length; i++)
								{
									_uvs[position++] = new Vector2(circleLookup[i].x * multiplier + 0.5f, circleLookup[i].y * multiplier + 0.5f); //inner
									_uvs[position++] = new Vector2(circleLookup[i].x * 0.5f + 0.5f, circleLookup[i].y * 0.5f + 0.5f); //outer
								}

								//Create the last two UVs again for seamless UV mapping
								_uvs[_uvs.Length - 2] = _uvs[0];
								_uvs[_uvs.Length - 1] = _uvs[1];
								break;
							}
						}
					}
				}
			}
			else
			{
				//Calculate real angle bounds (0, 360)
				float angleA = _angleBegin;
				float angleB = _angleEnd;

				// Brings both limits into [0, 360). For example, -90 becomes 270 here, and 450
				// becomes 90 at the modulo below.
				while (angleA < 0)
					angleA += 360;
				while (angleB < 0)
					angleB += 360;

				angleA %= 360;
				angleB %= 360;

				//Angle to chunk
				int chunkA = Mathf.CeilToInt((angleA % 360) / 360 * _resolution);
				// A begin angle inside the last step rounds up to _resolution, which is the 360°
				// point, and that is table index 0.
				if (chunkA == _resolution)
					chunkA = 0;
				int chunkB = Mathf.FloorToInt((angleB % 360) / 360 * _resolution);

				//Chunk to angle
				float chunkAAngle = (float)chunkA / (float)_resolution;
				float chunkBAngle = (float)chunkB / (float)_resolution;
				float chunkATotalAngle = chunkAAngle * 360;
				float chunkBTotalAngle = chunkBAngle * 360;

				//Number of whole chunks betweend the limits
				int chunkCount = 0;
				
				//Special case: the arc is entirely within one chunk
				if (angleA < angleB && angleA < chunkATotalAngle && angleB < chunkATotalAngle && angleA > chunkBTotalAngle && angleB > chunkBTotalAngle && chunkA - chunkB == 1
					|| chunkA == 0 && chunkB == _resolution - 1 && angleA < angleB)
				{
					chunkCount = 0;
				}
				else
				{
					// For an arc that crosses 0°, for example 300° to 20°, chunkA is 27 and chunkB
					// is 1. That gives (32 - 27) + 1 + 1 = 7 table points: 27 through 31, then 0
					// and 1.
					if (angleB > angleA)
						chunkCount = chunkB - chunkA + 1;
					else
						chunkCount = ((chunkA == 0 ? 0 : _resolution - chunkA) + chunkB) + 1;
				}

				//Reserve extra space for displacement caused by angle limits
				int trueChunkCount = chunkCount;
				// This is exact float equality. A limit that lands exactly on a table angle reuses
				// that table point instead of adding a pair.
				bool angleAAlignsWithChunks = (angleA == chunkAAngle * 360);
				bool angleBAlignsWithChunks = (angleB == chunkBAngle * 360);

				if (!angleAAlignsWithChunks)
					trueChunkCount++;

				if (!angleBAlignsWithChunks)
					trueChunkCount++;

				if (_dirtyVertices)
				{
					//Create the vertices
					int vertexCount = trueChunkCount * 2;
					if (_vertices.Length != vertexCount)
						_vertices = new Vector3[vertexCount];

					int position = 0;

					//Create the begining limit
					if (!angleAAlignsWithChunks)
					{
						// The raw begin angle is fine here without normalising, because cosine and
						// sine are periodic.
						float cosine = Mathf.Cos(_angleBegin * Mathf.Deg2Rad);
						float sine = Mathf.Sin(_angleBegin * Mathf.Deg2Rad);

						_vertices[position++] = new Vector3(cosine * innerRadius, sine * innerRadius, 0);
						_vertices[position++] = new Vector3(cosine * outerRadius, sine * outerRadius, 0);
					}

					//Create the middle vertices
					int iterator = chunkA;
					for (int i = 0; i < chunkCount; i++)
					{
						_vertices[position++] = new Vector3(circleLookup[iterator].x * innerRadius, circleLookup[iterator].y * innerRadius, 0);
						_vertices[position++] = new Vector3(circleLookup[iterator].x * outerRadius, circleLookup[iterator].y * outerRadius, 0);

						//Iterate
						iterator = (iterator + 1) % _resolution;
					}

					//Create the end limit
					if (!angleBAlignsWithChunks)
					{
						float cosine = Mathf.Cos(_angleEnd * Mathf.Deg2Rad);
						float sine = Mathf.Sin(_angleEnd * Mathf.Deg2Rad);

						_vertices[position++] = new Vector3(cosine * innerRadius, sine * innerRadius, 0);
						_vertices[position++] = new Vector3(cosine * outerRadius, sine * outerRadius, 0);
					}
				}

				if (_dirtyUVs)
				{
					//Create the UVs
					if (_uvs.Length != _vertices.Length)
						_uvs = new Vector2[_vertices.Length];
					
					if (_uvs.Length != 0)
					{
						int position = 0;
						switch (_uvMapping)
						{
							case UVMapping.Looped:
							{
								//Create the begining limit UVs
								if (!angleAAlignsWithChunks)
								{
									float beginUVProgress = (_angleBegin % 360) / 360;
									if (beginUVProgress < 0) beginUVProgress++;
									// Example: for 350° to 20°, chunkA is 0 and begin v is 0.972.
									// It becomes -0.028 so that it sits just below the first
									// middle v of 0.
									if (beginUVProgress > 0.5f && chunkAAngle < 0.5f) beginUVProgress--;

									// The Vector3 is converted implicitly to Vector2 on storing,
									// which drops z.
									_uvs[position++] = new Vector3(0, beginUVProgress); //inner
									_uvs[position++] = new Vector3(1, beginUVProgress); //outer
								}

								//Create the middle UVs
								float uvProgressIncrease = (1 / (float)_resolution);
								// Middle v starts at chunkA's fraction of a turn and climbs by
								// 1/_resolution, so it passes 1 when the arc crosses 0°.
								float uvProgress = chunkAAngle;
								for (int i = 0; i < chunkCount; i++)
								{
									_uvs[position++] = new Vector3(0, uvProgress); //inner
									_uvs[position++] = new Vector3(1, uvProgress); //outer

									uvProgress += uvProgressIncrease;
								}
								
								//Create the end limit UVs
								if (!angleBAlignsWithChunks)
								{
									float uvProgress2 = (_angleEnd % 360) / 360;
									if (uvProgress2 < 0) uvProgress2++;
									// After the loop, uvProgress holds the value for the next
									// step. For 300° to 20° that is 0.84375 + 7/32 = 1.0625, which
									// is above 1, so the end v of 20/360 ≈ 0.056 becomes 1.056.
									// That continues past the last middle v of 1.03125.
									if (uvProgress > 1) uvProgress2++;
									_uvs[position++] = new Vector3(0, uvProgress2); //inner
									_uvs[position++] = new Vector3(1, uvProgress2); //outer
								}
								break;
							}
							case UVMapping.ProjectedFit:
							{
								// Same inner/outer scale as the full-ring path, so both paths
								// project alike.
								float multiplier = 0f;
								if (outerRadius != 0)
									multiplier = innerRadius / outerRadius * 0.5f;

								//Create the begining limit UVs
								if (!angleAAlignsWithChunks)
								{
									float cosine = Mathf.Cos(_angleBegin * Mathf.Deg2Rad);
									float sine = Mathf.Sin(_angleBegin * Mathf.Deg2Rad);
									
									_uvs[position++] = new Vector2(cosine * multiplier + 0.5f, sine * multiplier + 0.5f); //inner
									_uvs[position++] = new Vector2(cosine * 0.5f + 0.5f, sine * 0.5f + 0.5f); //outer
								}
								

								//Create the middle UVs
								int iterator = chunkA;
								for (int i = 0; i < chunkCount; i++)
								{
									_uvs[position++] = new Vector2(circleLookup[iterator].x * multiplier + 0.5f, circleLookup[iterator].y * multiplier + 0.5f); //inner
									_uvs[position++] = new Vector2(circleLookup[iterator].x * 0.5f + 0.5f, circleLookup[iterator].y * 0.5f + 0.5f); //outer

									iterator = (iterator + 1) % _resolution;
								}
								
								//Create the end limit UVs
								if (!angleBAlignsWithChunks)
								{
									float cosine = Mathf.Cos(_angleEnd * Mathf.Deg2Rad);
									float sine = Mathf.Sin(_angleEnd * Mathf.Deg2Rad);
									
									_uvs[position++] = new Vector2(cosine * multiplier + 0.5f, sine * multiplier + 0.5f); //inner
									_uvs[position++] = new Vector2(cosine * 0.5f + 0.5f, sine * 0.5f + 0.5f); //outer
								}
								break;
							}
						}
					}
				}
			}
		}

		if (_dirtyTriangles)
		{
			//Create the triangles
			int quadCount = (_vertices.Length / 2) - 1;
			int newTrianglesLength = quadCount * 6;
			if (_triangles.Length != newTrianglesLength)
				_triangles = new int[newTrianglesLength];

			int position = 0;
			// For pair i (inner 2i, outer 2i+1) and the next pair, this gives triangles (inner i,
			// inner next, outer i) and (outer i, inner next, outer next).
			int[] quadSchema = { 0, 2, 1, 1, 2, 3 };
			for (int i = 0; i < quadCount; i++)
			{
				int indexIterator = i * 2;

				for (int j = 0; j < quadSchema.Length; j++)
				{
					_triangles[position++] = indexIterator + quadSchema[j];
				}
			}
		}

		//Create the normals
		if (_dirtyNormals && _normals.Length != _vertices.Length)
		{
			_normals = new Vector3[_vertices.Length];
			for (int i = 0; i < _normals.Length; i++)
			{
				_normals[i] = -Vector3.forward;
			}
		}

		//Create the tangents
		if (_dirtyTangents && _tangents.Length != _vertices.Length)
		{
			_tangents = new Vector4[_vertices.Length];
			for (int i = 0; i < _tangents.Length; i++)
			{
				_tangents[i] = new Vector4(1, 0, 0, 1);
			}
		}

		//Create the colors
		if (_dirtyColors)
		{
			// Colours are refilled whenever flagged, because a colour change leaves the length the
			// same.
			if (_colors.Length != _vertices.Length)
				_colors = new Color[_vertices.Length];

			for (int i = 0; i < _colors.Length; i++)
			{
				_colors[i] = _color;
			}
		}
	}

	//******** INTERFACE MOCK *********

	void IColoredMeshPart.Hide ()
	{
		// Each IColoredMeshPart member below is an explicit implementation that only forwards to
		// the inherited MeshPart member.
		base.Hide();
	}
	
	void IColoredMeshPart.Show ()
	{
		base.Show();
	}
	
	void IColoredMeshPart.Translate (Vector3 delta)
	{
		base.Translate(delta);
	}
	
	void IColoredMeshPart.Rotate (Vector3 axis, float angle)
	{
		base.Rotate(axis, angle);
	}
	
	void IColoredMeshPart.DeclareDirtyTransform ()
	{
		base.DeclareDirtyTransform();
	}

	bool IColoredMeshPart.isHidden
	{
		get
		{
			return base.isHidden;
		}
		set
		{
			base.isHidden = value;
		}
	}

	Vector3 IColoredMeshPart.position
	{
		get
		{
			return base.position;
		}
		set
		{
			base.position = value;
		}
	}
	
	Vector3 IColoredMeshPart.localPosition
	{
		get
		{
			return base.localPosition;
		}
		set
		{
			base.localPosition = value;
		}
	}

	Quaternion IColoredMeshPart.rotation
	{
		get
		{
			return base.rotation;
		}
		set
		{
			base.rotation = value;
		}
	}
	
	Quaternion IColoredMeshPart.localRotation
	{
		get
		{
			return base.localRotation;
		}
		set
		{
			base.localRotation = value;
		}
	}
	
	Vector3 IColoredMeshPart.localScale
	{
		get
		{
			return base.localScale;
		}
		set
		{
			base.localScale = value;
		}
	}

	GameObject IColoredMeshPart.go
	{
		get
		{
			return base.go;
		}
	}
}
