/*
 * Turns global fog on or off only while this camera renders, then puts back the previous setting
 * after its render.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Sixth/Camera/FogToggle")]
public class FogToggle : MonoBehaviour {
	public bool fog;
	private bool lastFogState = false;

	void OnPreRender () {
		lastFogState = RenderSettings.fog;
		RenderSettings.fog = fog;
	}

	void OnPostRender () {
		RenderSettings.fog = lastFogState;
	}
}
