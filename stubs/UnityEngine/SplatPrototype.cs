// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class SplatPrototype {
	public SplatPrototype() { }
	public Texture2D texture { get; set; }
	public Vector2 tileSize { get; set; } = new Vector2(15, 15);
}

}
