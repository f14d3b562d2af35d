// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;

namespace UnityEngine {

public partial class Object {
	string _name;
	internal bool _destroyed, _destroyQueued;

	public static bool operator !=(Object x, Object y) { return !(x == y); }
	public static bool operator ==(Object x, Object y) {
		bool xNull = (object)x == null || x._destroyed, yNull = (object)y == null || y._destroyed;
		return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
	}
	public static implicit operator bool(Object exists) { return (object)exists != null && !exists._destroyed; }
	// Takes effect at the end of the frame.
	public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }
	public static Object FindObjectOfType(Type type) {
		foreach (Object o in FindAll<Object>())
			if (type.IsInstanceOfType(o) && (!(o is Component c) || c.gameObject.activeInHierarchy)) return o;
		return null;
	}
	public HideFlags hideFlags { get; set; }
	public string name {
		get { return this is Component c ? c.gameObject.name : _name; }
		set { if (this is Component c) c.gameObject.name = value; else _name = value; }
	}
}

}
