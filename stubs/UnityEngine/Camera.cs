// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class Camera : Behaviour {
	public Color backgroundColor { get; set; }
	public CameraClearFlags clearFlags { get; set; }
	public int cullingMask { get; set; }
	public float depth { get; set; }
	public float fieldOfView { get; set; }
	public static Camera main { get; set; }
	public float nearClipPlane { get; set; }
	public bool orthographic { get; set; }
	public float orthographicSize { get; set; }
	public int pixelHeight { get; set; }
	public Rect pixelRect { get; set; }
	public int pixelWidth { get; set; }
	public void Render() { }
	public Ray ScreenPointToRay(Vector3 position) { return default; }
	public Vector3 ScreenToViewportPoint(Vector3 position) { return default; }
	public Vector3 ScreenToWorldPoint(Vector3 position) { return default; }
	public RenderTexture targetTexture { get; set; }
	public Vector3 WorldToScreenPoint(Vector3 position) { return default; }
	public Vector3 WorldToViewportPoint(Vector3 position) { return default; }
}

}
