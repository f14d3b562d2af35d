// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Collections.Generic;

namespace UnityEngine {

public partial class Transform : Component {
	internal readonly List<Transform> _children = new List<Transform>();
	Transform _parent;
	Vector3 _localPosition;
	Quaternion _localRotation = Quaternion.identity;
	Vector3 _localScale = Vector3.one;

	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 InverseTransformPoint(Vector3 position) {
		Vector3 p = (object)_parent == null ? position : _parent.InverseTransformPoint(position);
		Vector3 q = Quaternion.Inverse(_localRotation) * (p - _localPosition);
		return new Vector3(q.x / _localScale.x, q.y / _localScale.y, q.z / _localScale.z);
	}
	public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
	public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
	public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
	public Matrix4x4 localToWorldMatrix {
		get {
			Matrix4x4 m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
			return (object)_parent == null ? m : _parent.localToWorldMatrix * m;
		}
	}
	// Keeps the world position, rotation and (roughly) scale, as the engine does.
	public Transform parent {
		get { return _parent; }
		set {
			if (ReferenceEquals(value, _parent)) return;
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if ((object)_parent != null) _parent._children.Remove(this);
			_parent = value;
			if ((object)value != null) value._children.Add(this);
			position = p;
			rotation = r;
			Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
			_localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
		}
	}
	/// <summary>
	/// Internal in this stub, where Unity's lossyScale is public.
	/// </summary>
	internal Vector3 lossyScale { get { return (object)_parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
	public Vector3 position {
		get { return (object)_parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
		set { _localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
	}
	public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }
	public void Rotate(Vector3 eulerAngles) { _localRotation = _localRotation * Quaternion.Euler(eulerAngles); }
	public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
	public Quaternion rotation {
		get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
		set { _localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
	}
	public Vector3 TransformPoint(Vector3 position) {
		Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, position);
		return (object)_parent == null ? p : _parent.TransformPoint(p);
	}
	public void Translate(Vector3 translation) { position = position + rotation * translation; }
	public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
}

}
