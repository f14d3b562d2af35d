// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Keeps the particles emitted or set; they neither move nor die, and nothing is drawn.
public sealed partial class ParticleSystem : Component {
	List<Particle> _particles = new List<Particle>();

	public bool enableEmission { get; set; } = true;
	public bool loop { get; set; } = true;
	public bool playOnAwake { get; set; } = true;

	public void Emit(int count) {
		for (int i = 0; i < count; i++) _particles.Add(new Particle { size = 1f, lifetime = 5f });
	}

	// Copies as many live particles as fit and returns how many.
	public int GetParticles(Particle[] particles) {
		int n = Math.Min(particles.Length, _particles.Count);
		_particles.CopyTo(0, particles, 0, n);
		return n;
	}

	// The particles' positions, local to the transform, enclosed in world space (not part of the engine's API).
	internal Bounds WorldBounds() {
		if (_particles.Count == 0) return new Bounds(transform.position, Vector3.zero);
		Vector3 min = _particles[0].position, max = min;
		foreach (Particle p in _particles) {
			min = Vector3.Min(min, p.position);
			max = Vector3.Max(max, p.position);
		}
		var local = new Bounds();
		local.SetMinMax(min, max);
		return GeometryUtility.WorldBounds(local, transform.localToWorldMatrix);
	}

	public void SetParticles(Particle[] particles, int size) {
		_particles = new List<Particle>(particles);
		int n = Math.Min(Math.Max(size, 0), particles.Length);
		_particles.RemoveRange(n, _particles.Count - n);
	}
}

}
