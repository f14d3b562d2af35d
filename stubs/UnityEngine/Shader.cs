// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine {

public sealed partial class Shader : Object {
	static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

	Shader(string name) { this.name = name; }

	// Any name is found: the same Shader each time.
	public static Shader Find(string name) {
		Shader shader;
		if (!_found.TryGetValue(name, out shader) || shader == null) {
			shader = new Shader(name);
			_found[name] = shader;
		}
		return shader;
	}

	// A new shader named as in the source's Shader "Name" { ... }.
	internal static Shader FromSource(string source) {
		Match m = Regex.Match(source ?? "", "Shader\\s*\"([^\"]*)\"");
		return new Shader(m.Success ? m.Groups[1].Value : "");
	}
}

}
