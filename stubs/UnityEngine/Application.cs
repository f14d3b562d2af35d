// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Application {
	public static void CancelQuit() { }
	public static string dataPath { get; set; }
	public static bool isEditor { get; set; }
	public static bool isPlaying { get; set; }
	public static RuntimePlatform platform { get; set; }
	public static void Quit() { }
	public static string unityVersion { get; set; }
}

}
