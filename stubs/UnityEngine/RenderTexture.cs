// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// A render target that nothing draws into: reading it back gives transparent pixels.
public sealed partial class RenderTexture : Texture {
	public RenderTexture(int width, int height, int depth) {
		this.width = width;
		this.height = height;
	}
	public static RenderTexture active { get; set; }
	public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
	public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
	public static void ReleaseTemporary(RenderTexture temp) { }
}

}
