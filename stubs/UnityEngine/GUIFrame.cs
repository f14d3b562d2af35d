// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

// Engine.Frame calls Begin() once a frame before the OnGUI calls: it sets Event.current from this frame's input (not part of the engine's API).
internal static class GUIFrame {
	internal static void Begin() { }
}

}
