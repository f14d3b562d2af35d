// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public partial class Material : Object {
	public Material(Shader shader) { this.shader = shader; }
	// The engine's old constructor from shader source; the shader takes the source's name.
	public Material(string contents) { shader = Shader.FromSource(contents); }
	internal Material(Material source) {
		name = source.name + " (Instance)";
		shader = source.shader;
		color = source.color;
		mainTexture = source.mainTexture;
	}
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	public Texture mainTexture { get; set; }
	public bool SetPass(int pass) { return true; }
	public Shader shader { get; set; }
}

}
