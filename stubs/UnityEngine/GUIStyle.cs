// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Sizes text at 0.6 * font size a character and 1.2 * font size a line.
public sealed partial class GUIStyle {
	public GUIStyle() { }
	public GUIStyleState active { get; set; } = new GUIStyleState();
	public float CalcHeight(GUIContent content, float width) {
		float size = FontSize();
		string[] lines = Lines(content);
		if (!wordWrap) return (float)Math.Ceiling(lines.Length * size * 1.2f);
		int perLine = Math.Max(1, (int)(width / (size * 0.6f)));
		int count = 0;
		foreach (string line in lines) {
			int used = 0;
			count++;
			foreach (string word in line.Split(' ')) {
				int need = used == 0 ? word.Length : used + 1 + word.Length;
				if (used > 0 && need > perLine) {
					count++;
					used = word.Length;
				} else {
					used = need;
				}
				while (used > perLine) {
					count++;
					used -= perLine;
				}
			}
		}
		return (float)Math.Ceiling(count * size * 1.2f);
	}
	/// <summary>
	/// Text is sized from character counts rather than from the font's glyphs, as the engine does;
	/// "abc" at size 13 gives 24 by 16.
	/// </summary>
	public Vector2 CalcSize(GUIContent content) {
		float size = FontSize();
		string[] lines = Lines(content);
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		return new Vector2((float)Math.Ceiling(longest * size * 0.6f), (float)Math.Ceiling(lines.Length * size * 1.2f));
	}
	public Font font { get; set; }
	public GUIStyleState hover { get; set; } = new GUIStyleState();
	public GUIStyleState normal { get; set; } = new GUIStyleState();
	public bool wordWrap { get; set; }

	float FontSize() { return (object)font != null ? font.size : Font.defaultSize; }

	static string[] Lines(GUIContent content) {
		return (content.text ?? "").Replace("\r", "").Split('\n');
	}
}

}
