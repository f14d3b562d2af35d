// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum RenderTextureFormat { ARGB1555, ARGB32, ARGB4444, ARGBHalf, Default, Depth, RGB565 }

}
