// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class GameObject : Object {
	internal readonly List<Component> _components = new List<Component>();
	bool _activeSelf = true;

	public GameObject(string name) {
		this.name = name;
		Register(this);
		transform = AddComponent<Transform>();
	}
	public bool activeSelf { get { return _activeSelf; } }
	internal bool activeInHierarchy {
		get {
			for (Transform t = transform; (object)t != null; t = t.parent)
				if (!t.gameObject._activeSelf) return false;
			return true;
		}
	}
	public Component AddComponent(Type componentType) {
		foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			if (GetComponentOfType(r._type) == null) AddComponent(r._type);
		var c = (Component)Activator.CreateInstance(componentType, true);
		c.gameObject = this;
		_components.Add(c);
		Register(c);
		if (c is MonoBehaviour b) Engine.Added(b);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public T GetComponent<T>() {
		foreach (Component c in _components)
			if (c is T t) return t;
		return default;
	}
	internal Component GetComponentOfType(Type type) {
		foreach (Component c in _components)
			if (type.IsInstanceOfType(c)) return c;
		return null;
	}
	// Depth first over this object and its active children.
	internal T GetComponentInChildren<T>() {
		if (!activeInHierarchy) return default;
		T found = GetComponent<T>();
		if (found != null) return found;
		foreach (Transform child in transform._children) {
			found = child.gameObject.GetComponentInChildren<T>();
			if (found != null) return found;
		}
		return default;
	}
	/// <summary>
	/// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
	/// anything else.
	/// </summary>
	public int layer { get; set; }
	public void SetActive(bool value) {
		if (value == _activeSelf) return;
		_activeSelf = value;
		Engine.ActiveChanged();
	}
	public Transform transform { get; private set; }
}

}
