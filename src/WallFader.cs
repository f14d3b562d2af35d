/*
 * Fades a wall material in as the walker nears the square boundary at ±100 on x or z, starting 25
 * units inside it. The per-axis factors are combined by taking the larger one.
 */
using UnityEngine;

public class WallFader : MonoBehaviour {
	
	public Material wallMaterial;
	public Transform walkerTransform;
	
	private float alpha;
	
	private const float FADE_DIST_THRESHOLD = 25.0f;
	/// <summary>
	/// The fully faded-in wall is 30% opaque.
	/// </summary>
	private const float MAX_ALPHA = 0.3f;

	void Start () {
		alpha = 0.0f;
		
		// The walls start fully transparent.
		wallMaterial.color = new Color(1.0f, 1.0f, 1.0f, alpha * MAX_ALPHA);
	}

	void Update () {
		int wallDist = 100;
		float alphaFactor = 0.0f;
		
		// For example, at x = 90, InverseLerp(75, 100, 90) gives 0.6, so the wall alpha is 0.6 *
		// 0.3 = 0.18. Past 100 the factor clamps to 1.
		if (walkerTransform.position.x > wallDist - FADE_DIST_THRESHOLD)
			alphaFactor = Mathf.InverseLerp(wallDist - FADE_DIST_THRESHOLD, wallDist, walkerTransform.position.x);
		else if (walkerTransform.position.x < -wallDist + FADE_DIST_THRESHOLD)
			alphaFactor = Mathf.InverseLerp(-wallDist + FADE_DIST_THRESHOLD, -wallDist, walkerTransform.position.x);
		else
			alphaFactor = 0.0f;
			
		float zAlphaFactor = 0.0f;
		
		if (walkerTransform.position.z > wallDist - FADE_DIST_THRESHOLD)
			zAlphaFactor = Mathf.InverseLerp(wallDist - FADE_DIST_THRESHOLD, wallDist, walkerTransform.position.z);
		else if (walkerTransform.position.z < -wallDist + FADE_DIST_THRESHOLD)
			zAlphaFactor = Mathf.InverseLerp(-wallDist + FADE_DIST_THRESHOLD, -wallDist, walkerTransform.position.z);
		else
			zAlphaFactor = 0.0f;

		// Taking the larger of the two factors lets whichever wall is nearer set the opacity,
		// including near corners.
		float targetAlpha = Mathf.Max(alphaFactor, zAlphaFactor);
		
		// The material is written only when the target alpha changes.
		if (alpha != targetAlpha) {
			wallMaterial.color = new Color(1.0f, 1.0f, 1.0f, targetAlpha * MAX_ALPHA);
			alpha = targetAlpha;
		}
	}
}
