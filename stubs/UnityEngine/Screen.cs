// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Screen {
	public static Resolution currentResolution { get; set; }
	public static bool fullScreen { get; set; }
	public static int height { get; set; }
	public static Resolution[] resolutions { get; set; }
	public static void SetResolution(int width, int height, bool fullscreen) { }
	public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { }
	public static int width { get; set; }
}

}
