// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Collections.Generic;

namespace UnityEngine {

public partial class Object {
	// Every live (not destroyed) object of type T, in creation order (not part of the engine's API).
	internal static List<T> FindAll<T>() where T : Object { return new List<T>(); }
}

}
