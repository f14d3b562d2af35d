// Stand-in for the engine: a plain replacement that lets the project's code run.
using System.Collections;

namespace UnityEngine {

public sealed partial class Coroutine : YieldInstruction {
	internal IEnumerator _routine;
	internal MonoBehaviour _owner;
	internal string _name;
	internal object _wait;
	internal float _resumeAt;
	internal int _lastFrame;
	internal bool _done;
}

}
