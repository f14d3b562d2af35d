// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Material : Object {
	public Material(Shader shader) { }
	public Material(string contents) { }
	public Color color { get; set; }
	public Texture mainTexture { get; set; }
	public bool SetPass(int pass) { return default; }
	public Shader shader { get; set; }
}

}
