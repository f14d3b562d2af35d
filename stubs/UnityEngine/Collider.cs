// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Collider : Component {
	public bool enabled { get; set; }
	public bool isTrigger { get; set; }
	public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return default; }
}

}
