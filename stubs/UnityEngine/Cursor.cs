// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public sealed class Cursor {
	public static bool visible { get; set; } = true;
}

}
