// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;

namespace UnityEngine {

public partial class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Component GetComponent(Type type) { return gameObject.GetComponentOfType(type); }
	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	public Transform transform { get { return gameObject.transform; } }
}

}
