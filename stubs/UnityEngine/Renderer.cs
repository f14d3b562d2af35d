// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine {

public partial class Renderer : Component {
	public Bounds bounds { get; set; }
	public bool enabled { get; set; }
	public Material material { get; set; }
	public Material[] materials { get; set; }
	public ShadowCastingMode shadowCastingMode { get; set; }
	public Material sharedMaterial { get; set; }
}

}
