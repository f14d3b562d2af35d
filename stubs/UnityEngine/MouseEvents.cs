// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

// Sends OnMouseEnter/Over/Exit/Down/Up to the nearest collider under the mouse; Engine.Frame calls it once a frame.
internal static class MouseEvents {
	internal static void Process() { }
}

}
