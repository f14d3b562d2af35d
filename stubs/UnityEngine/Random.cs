// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Random {
	static int _seed = Environment.TickCount;
	static System.Random _random = new System.Random(_seed);

	// In [0, 1], both ends included.
	public static float value { get { return (float)(_random.Next(0x1000001) / (double)0x1000000); } }

	public static float Range(float min, float max) { return min + (max - min) * value; }
	public static int Range(int min, int max) {
		if (max <= min) return min;
		return min + (int)(_random.NextDouble() * ((long)max - min));
	}

	public static Vector2 insideUnitCircle {
		get {
			double angle = _random.NextDouble() * 2.0 * Math.PI;
			double r = Math.Sqrt(_random.NextDouble());
			return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
		}
	}
	public static Vector3 insideUnitSphere {
		get {
			while (true) {
				Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				if (v.sqrMagnitude <= 1f) return v;
			}
		}
	}
}

}
