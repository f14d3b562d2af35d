// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class PlayerPrefs {
	public static void DeleteKey(string key) { }
	public static string GetString(string key) { return default; }
	public static bool HasKey(string key) { return default; }
	public static void SetString(string key, string value) { }
}

}
