// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Gizmos {
	public static Color color { get; set; }
	public static void DrawWireCube(Vector3 center, Vector3 size) { }
}

}
