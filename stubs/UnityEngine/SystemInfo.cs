// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Runtime.InteropServices;

namespace UnityEngine {

public partial class SystemInfo {
	public static string graphicsDeviceName { get { return "Stand-in renderer"; } }
	public static string graphicsDeviceVendor { get { return "Stand-in"; } }
	public static string graphicsDeviceVersion { get { return "Stand-in 1.0"; } }
	public static int graphicsMemorySize { get { return 512; } }
	public static int graphicsShaderLevel { get { return 30; } }
	public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
	public static bool supportsImageEffects { get { return true; } }
	public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	public static bool supportsRenderTextures { get { return true; } }
	public static bool supportsShadows { get { return true; } }
	public static int systemMemorySize { get { return 4096; } }
}

}
