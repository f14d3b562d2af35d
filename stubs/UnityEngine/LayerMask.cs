// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial struct LayerMask {
	int _mask;

	public static implicit operator int(LayerMask mask) { return mask._mask; }
	public static implicit operator LayerMask(int intVal) { LayerMask m; m._mask = intVal; return m; }
}

}
