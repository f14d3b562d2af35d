// Stand-in for the engine: a plain replacement that lets the project's code run.
// Engine drives the frame loop for the player program (it is not part of the engine's API).
using System;

namespace UnityEngine {

public static class Engine {
	// Runs one frame: time, mouse messages, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, cameras' OnPreRender/OnPostRender, end-of-frame coroutines, destruction.
	public static void Frame() { }
	// True once Application.Quit was called and not cancelled, or Quit() below went through.
	public static bool hasQuit { get { return false; } }
	// Sends OnApplicationQuit; returns false when a behaviour called Application.CancelQuit.
	public static bool Quit() { return true; }
	// Sends OnApplicationPause(paused) to every behaviour.
	public static void Pause(bool paused) { }
	// Every live behaviour that has a message of this name gets it (private ones too).
	internal static void SendToAll(string message, object arg = null) { }
}

}
