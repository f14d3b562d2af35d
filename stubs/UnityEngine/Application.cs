// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public partial class Application {
	public static void CancelQuit() { Engine._quitCancelled = true; }
	// Set by the player program.
	public static string dataPath { get; set; }
	public static bool isEditor { get { return false; } }
	public static bool isPlaying { get { return true; } }
	public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	// The quit messages go out at the end of the frame.
	public static void Quit() { Engine._quitRequested = true; }
	public static string unityVersion { get { return "5.2.0f1"; } }
}

}
