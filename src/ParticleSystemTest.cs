/*
 * Emits a fixed burst of particles once, keeps them alive forever, and tweens their positions
 * between a unit circle in the XZ plane and random points inside a unit sphere. A button starts
 * each tween in the other direction over five seconds. Update and OnGUI do nothing until Start has
 * read the particles back.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemTest : MonoBehaviour
{
	private enum Target { Circular, Random }
	public int particleCount = 10000;
	private ParticleSystem.Particle[] particles;
	private Vector3[] circularPositions;
	private Vector3[] randomPositions;
	private Target target = Target.Random;
	private Timer timer;
	
	IEnumerator Start()
	{
		// Looping, emission and play-on-awake are turned off, so the single Emit call is the only
		// source of particles.
		GetComponent<ParticleSystem>().loop = false;
		GetComponent<ParticleSystem>().enableEmission = false;
		GetComponent<ParticleSystem>().playOnAwake = false;
		GetComponent<ParticleSystem>().Emit(particleCount);
		// Waits one frame before reading the emitted particles back.
		yield return 0;
		particles = new ParticleSystem.Particle[particleCount];
		GetComponent<ParticleSystem>().GetParticles(particles);
		for (int i = 0; i < particles.Length; i++) {
			// An infinite lifetime keeps every particle alive for the whole run.
			particles[i].lifetime = float.PositiveInfinity;
			particles[i].size = 0.01f;
			particles[i].color = Color.white;
			// These positions lie within a radius of 50, while both tween targets are unit scale,
			// so the first Update replaces them.
			particles[i].position = Random.insideUnitSphere * 50.0f;
		}
		
		GetComponent<ParticleSystem>().SetParticles(particles, particleCount);
		circularPositions = new Vector3[particles.Length];
		randomPositions = new Vector3[particles.Length];
		for (int i = 0; i < particles.Length; i++) {
			// Example with 10000 particles: i = 2500 gives an angle of π/2, which puts the
			// particle at (1, 0, 0).
			float angle = (float)i / (float)particles.Length * Mathf.PI * 2.0f;
			circularPositions[i] = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
			randomPositions[i] = Random.insideUnitSphere;
		}
		
		timer = new Timer(5);
		timer.Start();
	}
	
	private void Update()
	{
		if (particles == null) {
			return;
		}
		
		// While the timer runs, each frame lerps every position by the timer's interpolator and
		// writes the array back. Once it finishes, the particles stay where the last frame left
		// them.
		if (!timer.isFinished) {
			float t = timer.interpolator;
			switch (target) {
			case Target.Circular:
				for (int i = 0; i < particles.Length; i++) {
					particles[i].position = Vector3.Lerp(randomPositions[i], circularPositions[i], t);
				}
				break;
			case Target.Random:
				for (int i = 0; i < particles.Length; i++) {
					particles[i].position = Vector3.Lerp(circularPositions[i], randomPositions[i], t);
				}
				break;
			}
			
			GetComponent<ParticleSystem>().SetParticles(particles, particleCount);
		}
		
		// The renderer's bounds are logged every frame.
		Debug.Log(GetComponent<ParticleSystem>().GetComponent<Renderer>().bounds);
	}
	
	private void OnGUI()
	{
		if (particles == null) {
			return;
		}
		
		GUI.Label(new Rect(20, 20, 500, 20), "updating and rendering " + particles.Length + " particles");
		string buttonLabel = (target == Target.Circular) ? "tween to random" : "tween to circular";
		// Flips the target and restarts the timer. The tween starts from the opposite preset
		// positions rather than the current ones, so pressing mid-tween makes the particles jump.
		if (GUI.Button(new Rect(20, 50, 140, 60), buttonLabel)) {
			if (target == Target.Circular) {
				target = Target.Random;
			} else {
				target = Target.Circular;
			}
			timer.Start();
		}
	}
}
