// Stand-in for the engine: a plain replacement that lets the project's code run.
namespace UnityEngine {

public sealed partial class WaitForSeconds : YieldInstruction {
	internal readonly float _seconds;

	public WaitForSeconds(float seconds) { _seconds = seconds; }
}

}
