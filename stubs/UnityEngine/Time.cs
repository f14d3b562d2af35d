// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

// Advances by a fixed 1/60 s a frame.
public partial class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }
}

}
