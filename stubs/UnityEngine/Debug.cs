// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;

namespace UnityEngine {

public partial class Debug {
	public static void Log(object message) { Console.WriteLine(Text(message)); }
	public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
	public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }

	static string Text(object message) { return message == null ? "Null" : message.ToString(); }
}

}
