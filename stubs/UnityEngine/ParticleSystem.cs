// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class ParticleSystem : Component {
	public void Emit(int count) { }
	public bool enableEmission { get; set; }
	public int GetParticles(ParticleSystem.Particle[] particles) { return default; }
	public bool loop { get; set; }
	public bool playOnAwake { get; set; }
	public void SetParticles(ParticleSystem.Particle[] particles, int size) { }
}

}
