// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Screen {
	// The desktop: its resolution when windowed, the last (largest) of the resolutions.
	static readonly Resolution _desktop = new Resolution { width = 1280, height = 800, refreshRate = 60 };

	public static Resolution currentResolution {
		get { return fullScreen ? new Resolution { width = width, height = height, refreshRate = 60 } : _desktop; }
	}
	public static bool fullScreen { get; set; }
	public static int height { get; set; } = 800;
	public static Resolution[] resolutions {
		get {
			return new Resolution[] {
				new Resolution { width = 800, height = 600, refreshRate = 60 },
				new Resolution { width = 1024, height = 768, refreshRate = 60 },
				_desktop
			};
		}
	}
	public static void SetResolution(int width, int height, bool fullscreen) {
		Screen.width = width;
		Screen.height = height;
		fullScreen = fullscreen;
	}
	public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) {
		SetResolution(width, height, fullscreen);
	}
	public static int width { get; set; } = 1280;
}

}
