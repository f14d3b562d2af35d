// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Collections.Generic;

namespace UnityEngine {

public partial class Object {
	// Game objects and components, in creation order; destroyed ones are swept out at the end of the frame.
	static readonly List<Object> _live = new List<Object>();

	internal static void Register(Object obj) { _live.Add(obj); }
	internal static void Sweep() { _live.RemoveAll(o => o._destroyed); }

	// Every live (not destroyed) object of type T, in creation order (not part of the engine's API).
	internal static List<T> FindAll<T>() where T : Object {
		var list = new List<T>();
		foreach (Object o in _live)
			if (!o._destroyed && o is T t) list.Add(t);
		return list;
	}
}

}
