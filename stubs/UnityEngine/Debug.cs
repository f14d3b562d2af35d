// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Debug {
	public static void Log(object message) { }
	public static void LogError(object message) { }
	public static void LogWarning(object message) { }
}

}
