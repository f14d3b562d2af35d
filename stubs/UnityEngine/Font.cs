// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class Font : Object {
	// The font's pixel size, for measuring text (not part of the engine's API).
	internal const int defaultSize = 13;
	internal int size = defaultSize;

	public Material material { get; set; }
}

}
