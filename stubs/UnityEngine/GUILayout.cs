// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Lays the controls out in one pass, in the current area (BeginArea, else the screen), by the rule the README gives:
// a vertical group stacks its items and a horizontal one puts them side by side, LINE pixels high unless a Height is given,
// GAP pixels between two controls or groups that follow each other. FlexibleSpace, and a group that holds one, share out
// the room that their group's content left over, as it was measured on the previous frame.
public partial class GUILayout {
	const float LINE = 20f, GAP = 4f;

	// What a group's content needs: its size without shared room, whether it stretches each way, how many of its items share room.
	struct Measure {
		public float width, height;
		public bool stretchWidth, stretchHeight;
		public int sharing;
	}

	class Group {
		public bool vertical, area;
		public Rect rect;
		public float used;	// along the group's direction
		public bool gap;	// the next control or group keeps GAP from the one before
		public Measure last, now;
	}

	static readonly Dictionary<(object, int), Group> _known = new Dictionary<(object, int), Group>();
	static readonly List<Group> _stack = new List<Group>();
	static object _owner;
	static int _count;

	// Engine.Frame calls this before each OnGUI: that script's layout starts on the whole screen.
	internal static void BeginOnGUI(object owner) {
		// The script before, whose OnGUI left a layout group open, is told so, as the engine does.
		if (_stack.Count > 1) Debug.LogError("GUI Error: " + _owner + " began more layout groups than it ended");
		_owner = owner;
		_count = 0;
		_stack.Clear();
		Open(Next(), true, new Rect(0f, 0f, Screen.width, Screen.height), true);
	}

	// The group begun in this place on the previous frame: it still holds that frame's measure.
	static Group Next() {
		var key = (_owner, _count++);
		if (!_known.TryGetValue(key, out Group g)) _known[key] = g = new Group();
		return g;
	}

	static void Open(Group g, bool vertical, Rect rect, bool area) {
		g.vertical = vertical;
		g.area = area;
		g.rect = rect;
		g.used = 0f;
		g.gap = false;
		g.last = g.now;
		g.now = new Measure();
		_stack.Add(g);
	}

	static Group Current() { return _stack[_stack.Count - 1]; }

	// The room each sharing item of the group gets.
	static float Share(Group g) {
		if (g.last.sharing == 0) return 0f;
		float room = g.vertical ? g.rect.height - g.last.height : g.rect.width - g.last.width;
		return Math.Max(0f, room / g.last.sharing);
	}

	// Takes room along the group and returns where it starts.
	static float Advance(Group g, float length, bool spaced) {
		if (spaced && g.gap) {
			g.used += GAP;
			Along(g, GAP);
		}
		float start = g.used;
		g.used += length;
		g.gap = spaced;
		return start;
	}

	static void Along(Group g, float length) { Include(g, g.vertical ? 0f : length, g.vertical ? length : 0f, false, false); }

	static void Include(Group g, float width, float height, bool stretchWidth, bool stretchHeight) {
		if (g.vertical) {
			g.now.height += height;
			g.now.width = Math.Max(g.now.width, width);
		} else {
			g.now.width += width;
			g.now.height = Math.Max(g.now.height, height);
		}
		g.now.stretchWidth |= stretchWidth;
		g.now.stretchHeight |= stretchHeight;
		if (g.vertical ? stretchHeight : stretchWidth) g.now.sharing++;
	}

	// A control: its Width or content width, its Height or a line; in a vertical group as wide as the group unless a Width is given.
	static Rect Control(float contentWidth, float contentHeight, GUILayoutOption[] options) {
		float width = contentWidth, height = contentHeight;
		bool fixedWidth = false;
		foreach (GUILayoutOption option in options) {
			if (option.width >= 0f) {
				width = option.width;
				fixedWidth = true;
			}
			if (option.height >= 0f) height = option.height;
		}
		Group g = Current();
		float start = Advance(g, g.vertical ? height : width, true);
		Include(g, width, height, false, false);
		if (g.vertical) return new Rect(g.rect.x, g.rect.y + start, fixedWidth ? width : g.rect.width, height);
		return new Rect(g.rect.x + start, g.rect.y, width, height);
	}

	static Rect Control(string text, GUILayoutOption[] options) {
		return Control(new GUIStyle { font = GUI.skin.font }.CalcSize(new GUIContent(text)).x, LINE, options);
	}

	// A group takes its parent's width in a vertical parent (its height in a horizontal one) and its measured size the other way, with its share.
	static void BeginGroup(bool vertical) {
		Group parent = Current(), g = Next();
		Rect rect;
		if (parent.vertical) {
			float height = g.now.height + (g.now.stretchHeight ? Share(parent) : 0f);
			rect = new Rect(parent.rect.x, parent.rect.y + Advance(parent, height, true), parent.rect.width, height);
		} else {
			float width = g.now.width + (g.now.stretchWidth ? Share(parent) : 0f);
			rect = new Rect(parent.rect.x + Advance(parent, width, true), parent.rect.y, width, parent.rect.height);
		}
		Open(g, vertical, rect, false);
	}

	static void EndGroup() {
		Group g = Current();
		_stack.RemoveAt(_stack.Count - 1);
		if (!g.area) Include(Current(), g.now.width, g.now.height, g.now.stretchWidth, g.now.stretchHeight);
	}

	public static void BeginArea(Rect screenRect) {
		GUI.PushGroup(screenRect);
		Open(Next(), true, new Rect(0f, 0f, screenRect.width, screenRect.height), true);
	}
	public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(false); }
	public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(true); }
	public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(Control(text, options), text); }
	public static void EndArea() {
		EndGroup();
		GUI.PopGroup();
	}
	public static void EndHorizontal() { EndGroup(); }
	public static void EndVertical() { EndGroup(); }
	public static void FlexibleSpace() {
		Group g = Current();
		Advance(g, Share(g), false);
		Include(g, 0f, 0f, !g.vertical, g.vertical);
	}
	public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }
	public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.HorizontalSlider(Control("", options), value, leftValue, rightValue); }
	public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Label(Control(image.width, image.height, options), image, null); }
	public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(Control(text, options), text); }
	public static void Space(float pixels) {
		Group g = Current();
		Advance(g, pixels, false);
		Along(g, pixels);
	}
	public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.TextField(Control(text, options), text, maxLength); }
	public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(Control(text, options), value, text); }
	public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
}

}
