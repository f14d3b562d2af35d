// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Transform : Component {
	public Vector3 eulerAngles { get; set; }
	public Vector3 InverseTransformPoint(Vector3 position) { return default; }
	public Vector3 localPosition { get; set; }
	public Quaternion localRotation { get; set; }
	public Vector3 localScale { get; set; }
	public Matrix4x4 localToWorldMatrix { get; set; }
	public Transform parent { get; set; }
	public Vector3 position { get; set; }
	public void Rotate(Vector3 axis, float angle) { }
	public void Rotate(Vector3 eulerAngles) { }
	public void Rotate(float xAngle, float yAngle, float zAngle) { }
	public void RotateAround(Vector3 point, Vector3 axis, float angle) { }
	public Quaternion rotation { get; set; }
	public Vector3 TransformPoint(Vector3 position) { return default; }
	public void Translate(Vector3 translation) { }
	public void Translate(float x, float y, float z) { }
}

}
