// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Object {
	public static bool operator !=(Object x, Object y) { return default; }
	public static bool operator ==(Object x, Object y) { return default; }
	public static implicit operator bool(Object exists) { return default; }
	public static void Destroy(Object obj) { }
	public static Object FindObjectOfType(Type type) { return default; }
	public HideFlags hideFlags { get; set; }
	public string name { get; set; }
}

}
