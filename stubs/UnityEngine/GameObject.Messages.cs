// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public sealed partial class GameObject {
	// Calls the message of this name (private ones too) on every enabled behaviour of this object (not part of the engine's API).
	internal void Send(string message, object arg = null) {
		if (_destroyed || !activeInHierarchy) return;
		int n = _components.Count;
		for (int i = 0; i < n; i++)
			if (_components[i] is MonoBehaviour b && b.enabled && b._awoken && !b._destroyed) Engine.Invoke(b, message, arg);
	}
}

}
