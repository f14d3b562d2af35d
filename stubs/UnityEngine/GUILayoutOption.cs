// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// A fixed width or height, -1 when not given (not part of the engine's API).
public sealed partial class GUILayoutOption {
	internal float width = -1f, height = -1f;
}

}
