// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class RenderSettings : Object {
	public static bool fog { get; set; }
	public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static float fogDensity { get; set; } = 0.01f;
}

}
