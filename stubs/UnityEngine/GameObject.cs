// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class GameObject : Object {
	public GameObject(string name) { }
	public bool activeSelf { get; set; }
	public Component AddComponent(Type componentType) { return default; }
	public T AddComponent<T>() where T : Component { return default; }
	public T GetComponent<T>() { return default; }
	public int layer { get; set; }
	public void SetActive(bool value) { }
	public Transform transform { get; set; }
}

}
