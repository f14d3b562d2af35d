// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Random {
	public static Vector2 insideUnitCircle { get; set; }
	public static Vector3 insideUnitSphere { get; set; }
	public static float Range(float min, float max) { return default; }
	public static int Range(int min, int max) { return default; }
	public static float value { get; set; }
}

}
