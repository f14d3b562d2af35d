// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public sealed partial class WaitForEndOfFrame : YieldInstruction {
	public WaitForEndOfFrame() { }
}

}
