// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public sealed partial class GameObject {
	// Calls the message of this name (private ones too) on every enabled behaviour of this object (not part of the engine's API).
	internal void Send(string message, object arg = null) { }
}

}
