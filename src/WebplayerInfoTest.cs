/*
 * Shows a diagnostic panel of platform and hardware info with Unity's immediate-mode GUI, rebuilt
 * on every OnGUI call. The left column lists version, OS, CPU, memory and graphics device strings.
 * The right column lists rendering capability flags, each tinted green if supported and red if
 * not.
 */
using UnityEngine;

public class WebplayerInfoTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}

	void OnGUI()
	{
		// The area is inset 20 pixels from each edge of the main camera's pixel rectangle, so a
		// main camera must exist.
		GUILayout.BeginArea(
			new Rect(
				20, 
				20, 
				Camera.main.pixelWidth - 40, 
				Camera.main.pixelHeight - 40
			)
		);

		GUILayout.BeginHorizontal();

		GUILayout.BeginVertical();
		
		GUILayout.Label("unity version: " + Application.unityVersion);
		GUILayout.Label("system: " + SystemInfo.operatingSystem);
		GUILayout.Label("cpu: " + SystemInfo.processorType);
		GUILayout.Label("ram: " + SystemInfo.systemMemorySize);

		GUILayout.Label("graphics device: " + SystemInfo.graphicsDeviceName);
		GUILayout.Label("graphics vendor: " + SystemInfo.graphicsDeviceVendor);
		GUILayout.Label("graphics ram: " + SystemInfo.graphicsMemorySize);
		GUILayout.Label("graphics API: " + SystemInfo.graphicsDeviceVersion);
		GUILayout.Label("graphics shader level: " + SystemInfo.graphicsShaderLevel);

		GUILayout.EndVertical();

		// Leaves a 20-pixel gap between the two columns.
		GUILayout.Space(20);
		
		GUILayout.BeginVertical();
		
		InfoLabel("shadow support", SystemInfo.supportsShadows);
		InfoLabel("image effect support", SystemInfo.supportsImageEffects);
		InfoLabel("render texture support", SystemInfo.supportsRenderTextures);
		InfoLabel("render texture support for ARGB32", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32));
		InfoLabel("render texture support for Depth", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth));
		InfoLabel("render texture support for ARGBHalf", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf));
		InfoLabel("render texture support for RGB565", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565));
		InfoLabel("render texture support for ARGB4444", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444));
		InfoLabel("render texture support for ARGB1555", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555));
		InfoLabel("render texture support for default", SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Default));
		
		GUILayout.EndVertical();
		
		// Flexible space pushes both columns to the left side of the area.
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();


		GUILayout.EndArea();
	}
	
	void InfoLabel(string text, bool value)
	{
		// GUI.color is global and stays set after this call, so the last tint carries over to
		// whatever is drawn next until it is changed again.
		GUI.color = value ? Color.green : Color.red;
		GUILayout.Label(text);
	}
}
