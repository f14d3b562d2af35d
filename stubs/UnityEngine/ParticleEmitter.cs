// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Keeps the particles emitted or set; they neither move nor die, and nothing is drawn.
public partial class ParticleEmitter : Component {
	List<Particle> _particles = new List<Particle>();

	public void ClearParticles() { _particles.Clear(); }

	public void Emit(int count) {
		for (int i = 0; i < count; i++) _particles.Add(new Particle { position = transform.position, size = 0.1f });
	}

	public Particle[] particles {
		get { return _particles.ToArray(); }
		set { _particles = new List<Particle>(value ?? new Particle[0]); }
	}
}

}
