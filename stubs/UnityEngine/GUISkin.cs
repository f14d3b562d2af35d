// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class GUISkin : ScriptableObject {
	readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

	// The skin has no asset behind it: each style name gets a plain style of its own.
	public GUIStyle FindStyle(string styleName) {
		if (!_styles.TryGetValue(styleName, out GUIStyle style)) {
			style = new GUIStyle { font = font };
			_styles[styleName] = style;
		}
		return style;
	}
	public Font font { get; set; }
}

}
