// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Draws nothing.
public partial class Gizmos {
	public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	public static void DrawWireCube(Vector3 center, Vector3 size) { }
}

}
