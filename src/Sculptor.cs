using UnityEngine;

/// <summary>
/// Builds a body of revolution around the y axis from its model: a body from y 0 to BODY_HEIGHT whose
/// radius runs from bottom to top radius and bulges with roundness, twisted and bent as it rises, and
/// a head above it from sharp (cone) to round (dome). The setters only mark it dirty; Update rebuilds.
/// </summary>
public class Sculptor {
	public const float BODY_HEIGHT = 2f;
	public const float MAX_TOP_HEIGHT = 1f;
	public const float MAX_BULGE = 0.5f;
	public const float MAX_TWIST = Mathf.PI;
	public const float MAX_BEND = 1f;
	private const int MIN_SEGMENTS = 3, MAX_SEGMENTS = 48;
	private const int MIN_RINGS = 2, MAX_RINGS = 40;

	private Mesh _mesh;
	private SculptorModel _model;
	private float _resolutionFactor = 0.5f;
	private bool _isDirty;

	public Sculptor() {
		_mesh = new Mesh();
		_mesh.name = "sculpture";
		_model = new SculptorModel();
		Update();
	}

	public Mesh mesh { get { return _mesh; } }
	public SculptorModel model { get { return _model; } }
	public float resolutionFactor { get { return _resolutionFactor; } }
	public bool isDirty { get { return _isDirty; } }

	// Sides around the axis and rings up the body; the head gets half as many rings.
	public int segments { get { return Mathf.RoundToInt(Mathf.Lerp(MIN_SEGMENTS, MAX_SEGMENTS, _resolutionFactor)); } }
	public int rings { get { return Mathf.RoundToInt(Mathf.Lerp(MIN_RINGS, MAX_RINGS, _resolutionFactor)); } }

	public void SetResolution(float v) { _resolutionFactor = v; _isDirty = true; }
	public void SetBodyRoundness(float v) { _model.bodyRoundnessFactor = v; _isDirty = true; }
	public void SetTwist(float v) { _model.twistFactor = v; _isDirty = true; }
	public void SetBend(float v) { _model.bendFactor = v; _isDirty = true; }
	public void SetTopHeight(float v) { _model.topHeightFactor = v; _isDirty = true; }
	public void SetTopRoundness(float v) { _model.topRoundnessFactor = v; _isDirty = true; }
	public void SetTopRadius(float v) { _model.topRadiusFactor = v; _isDirty = true; }
	public void SetBottomRadius(float v) { _model.bottomRadiusFactor = v; _isDirty = true; }

	// Vertices ring by ring from the bottom (segments each), then the apex and the bottom centre.
	public void Update() {
		int sides = segments, bodyRings = rings, headRings = Mathf.Max(1, bodyRings / 2);
		int ringCount = bodyRings + 1 + headRings - 1;
		Vector3[] vertices = new Vector3[ringCount * sides + 2];
		int apex = ringCount * sides, bottom = apex + 1;
		float topHeight = _model.topHeightFactor * MAX_TOP_HEIGHT;

		for (int j = 0; j < ringCount; j++) {
			float t, radius, y;
			if (j <= bodyRings) {
				t = j / (float)bodyRings;
				radius = Mathf.Lerp(_model.bottomRadiusFactor, _model.topRadiusFactor, t) + Mathf.Sin(t * Mathf.PI) * _model.bodyRoundnessFactor * MAX_BULGE;
				y = t * BODY_HEIGHT;
			} else {
				// From the body's top ring to the apex: a cone at roundness 0, a quarter ellipse at 1.
				float s = (j - bodyRings) / (float)headRings;
				t = 1;
				radius = _model.topRadiusFactor * Mathf.Lerp(1 - s, Mathf.Cos(s * Mathf.PI * 0.5f), _model.topRoundnessFactor);
				y = BODY_HEIGHT + topHeight * Mathf.Lerp(s, Mathf.Sin(s * Mathf.PI * 0.5f), _model.topRoundnessFactor);
			}
			for (int i = 0; i < sides; i++) {
				float angle = i * Mathf.PI * 2 / sides + t * _model.twistFactor * MAX_TWIST;
				vertices[j * sides + i] = new Vector3(Bend(t) + Mathf.Cos(angle) * radius, y, Mathf.Sin(angle) * radius);
			}
		}
		vertices[apex] = new Vector3(Bend(1), BODY_HEIGHT + topHeight, 0);
		vertices[bottom] = new Vector3(0, 0, 0);

		int[] triangles = new int[(ringCount - 1) * sides * 6 + sides * 6];
		int n = 0;
		for (int j = 0; j < ringCount; j++) {
			for (int i = 0; i < sides; i++) {
				int a = j * sides + i, b = j * sides + (i + 1) % sides;
				if (j + 1 < ringCount) {
					int c = b + sides, d = a + sides;
					n = Triangle(triangles, n, a, d, c);
					n = Triangle(triangles, n, a, c, b);
				} else {
					n = Triangle(triangles, n, a, apex, b);
				}
				if (j == 0) n = Triangle(triangles, n, bottom, a, b);
			}
		}

		_mesh.Clear();
		_mesh.vertices = vertices;
		_mesh.triangles = triangles;
		_mesh.RecalculateNormals();
		_isDirty = false;
	}

	// The axis leans over in x, growing with the square of the height.
	private float Bend(float t) { return _model.bendFactor * MAX_BEND * t * t; }

	private static int Triangle(int[] triangles, int n, int a, int b, int c) {
		triangles[n] = a;
		triangles[n + 1] = b;
		triangles[n + 2] = c;
		return n + 3;
	}
}
