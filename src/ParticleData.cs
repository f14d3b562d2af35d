/*
 * Value-type record of one particle: liveness flag, motion, size, color and age.
 */
using UnityEngine;

public struct ParticleData
{
	public bool isAlive;
	
	public Vector3 position;
	public Vector3 velocity;
	
	public float size;

	public Color color;
	public float age;
}
