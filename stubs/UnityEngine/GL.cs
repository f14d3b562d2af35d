// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class GL {
	/// <summary>
	/// Every GL call here does nothing, unlike the engine, which draws or sets state.
	/// </summary>
	public static void Begin(int mode) { }
	public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	public static void Color(Color c) { }
	public static void End() { }
	public const int LINES = 1;
	public static void LoadPixelMatrix() { }
	public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
	public static void PopMatrix() { }
	public static void PushMatrix() { }
	public const int QUADS = 7;
	public static void TexCoord2(float x, float y) { }
	public const int TRIANGLE_STRIP = 5;
	public const int TRIANGLES = 4;
	public static void Vertex(Vector3 v) { }
	public static void Vertex3(float x, float y, float z) { }
	public static void Viewport(Rect pixelRect) { }
}

}
