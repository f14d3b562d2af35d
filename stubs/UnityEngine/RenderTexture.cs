// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class RenderTexture : Texture {
	public RenderTexture(int width, int height, int depth) { }
	public static RenderTexture active { get; set; }
	public static RenderTexture GetTemporary(int width, int height) { return default; }
	public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return default; }
	public static void ReleaseTemporary(RenderTexture temp) { }
}

}
