// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Component : Object {
	public GameObject gameObject { get; set; }
	public Component GetComponent(Type type) { return default; }
	public T GetComponent<T>() { return default; }
	public T GetComponentInChildren<T>() { return default; }
	public Transform transform { get; set; }
}

}
