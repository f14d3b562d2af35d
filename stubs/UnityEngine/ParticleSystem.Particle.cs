// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class ParticleSystem {
public partial struct Particle {
	public Color32 color { get; set; }
	public float lifetime { get; set; }
	public Vector3 position { get; set; }
	public float size { get; set; }
}
}

}
