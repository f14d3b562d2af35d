// Stand-in for the engine: a plain replacement that lets the project's code run.
// The player program feeds input through these (they are not part of the engine's API).
namespace UnityEngine {

public sealed partial class Input {
	// x, y in pixels from the top-left of the screen; Input.mousePosition reports them from the bottom-left.
	public static void SetMousePosition(float x, float yFromTop) { }
	public static void SetMouseButton(int button, bool down) { }
	public static void SetKey(KeyCode key, bool down) { }
	public static void AddText(string text) { }
	public static void AddScroll(float delta) { }
	// Engine.Frame calls this at the start of each frame: what was pressed or released since the last frame becomes this frame's down/up.
	internal static void BeginFrame() { }
}

}
