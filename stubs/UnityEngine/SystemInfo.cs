// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class SystemInfo {
	public static string graphicsDeviceName { get; set; }
	public static string graphicsDeviceVendor { get; set; }
	public static string graphicsDeviceVersion { get; set; }
	public static int graphicsMemorySize { get; set; }
	public static int graphicsShaderLevel { get; set; }
	public static string operatingSystem { get; set; }
	public static string processorType { get; set; }
	public static bool supportsImageEffects { get; set; }
	public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return default; }
	public static bool supportsRenderTextures { get; set; }
	public static bool supportsShadows { get; set; }
	public static int systemMemorySize { get; set; }
}

}
