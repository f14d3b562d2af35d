// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct Color {
	public Color(float r, float g, float b) { }
	public Color(float r, float g, float b, float a) { }
	public static Color operator *(Color a, Color b) { return default; }
	public static Color operator *(Color a, float b) { return default; }
	public static Color operator +(Color a, Color b) { return default; }
	public static Color operator -(Color a, Color b) { return default; }
	public static Color operator /(Color a, float b) { return default; }
	public static bool operator ==(Color lhs, Color rhs) { return default; }
	public static bool operator !=(Color lhs, Color rhs) { return default; }
	public float a;
	public float b;
	public static Color black { get; set; }
	public static Color clear { get; set; }
	public static implicit operator Color32(Color c) { return default; }
	public static Color cyan { get; set; }
	public float g;
	public static Color gray { get; set; }
	public float grayscale { get; set; }
	public static Color green { get; set; }
	public static Color Lerp(Color a, Color b, float t) { return default; }
	public float r;
	public static Color red { get; set; }
	public static Color white { get; set; }
	public static Color yellow { get; set; }
}

}
