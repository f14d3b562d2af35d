// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {

// Draws nothing; answers the left mouse button at the controls' rects (one pass a frame, see GUIFrame).
public partial class GUI {
	public delegate void WindowFunction(int id);

	// A clip group (scroll view, window, layout area): its origin and clip rect in screen GUI coordinates.
	struct Group {
		public float ox, oy, x0, y0, x1, y1;
	}

	static readonly List<Group> _groups = new List<Group>();
	static GUISkin _skin;
	static GUISkin _defaultSkin;
	static int _control;
	static int _hot = -1;
	static string _nextName;
	static string _focusName;
	static int _focusControl = -1;
	static Vector2 _grab, _windowMove;

	// GUIFrame.Begin: a new pass over the controls.
	internal static void BeginFrame() {
		_control = 0;
		_nextName = null;
		_groups.Clear();
		changed = false;
		if (Input.GetMouseButtonDown(0) || !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)) _hot = -1;
	}

	static string TakeName() {
		string name = _nextName;
		_nextName = null;
		return name;
	}

	static void PushGroup(Rect position, float scrollX, float scrollY) {
		Group p = _groups.Count > 0 ? _groups[_groups.Count - 1] : new Group { x0 = float.MinValue, y0 = float.MinValue, x1 = float.MaxValue, y1 = float.MaxValue };
		Group g = new Group();
		g.ox = p.ox + position.x - scrollX;
		g.oy = p.oy + position.y - scrollY;
		g.x0 = Math.Max(p.x0, p.ox + position.x);
		g.y0 = Math.Max(p.y0, p.oy + position.y);
		g.x1 = Math.Min(p.x1, p.ox + position.x + position.width);
		g.y1 = Math.Min(p.y1, p.oy + position.y + position.height);
		_groups.Add(g);
	}

	internal static void PushGroup(Rect position) { PushGroup(position, 0f, 0f); }

	internal static void PopGroup() {
		if (_groups.Count > 0) _groups.RemoveAt(_groups.Count - 1);
	}

	// The mouse in the current group's coordinates, clipped away or not.
	static Vector2 GroupMouse() {
		Vector2 m = GUIFrame.mouse;
		if (_groups.Count == 0) return m;
		Group g = _groups[_groups.Count - 1];
		return new Vector2(m.x - g.ox, m.y - g.oy);
	}

	// The mouse in the current group's coordinates, or null when the group clips it away.
	static Vector2? LocalMouse() {
		Vector2 m = GUIFrame.mouse;
		if (_groups.Count > 0) {
			Group g = _groups[_groups.Count - 1];
			if (m.x < g.x0 || m.x >= g.x1 || m.y < g.y0 || m.y >= g.y1) return null;
		}
		return GroupMouse();
	}

	static bool Over(Rect r) {
		Vector2? m = LocalMouse();
		return m.HasValue && m.Value.x >= r.x && m.Value.x < r.x + r.width && m.Value.y >= r.y && m.Value.y < r.y + r.height;
	}

	// A control that the left button pressed inside it: held on each frame until the button is up.
	static bool Held(Rect r) {
		int id = _control++;
		TakeName();
		if (Input.GetMouseButtonDown(0) && _hot < 0 && Over(r)) _hot = id;
		return _hot == id && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0));
	}

	// A click: the left button pressed inside the control, then released inside it.
	static bool Click(Rect r) {
		return Held(r) && Input.GetMouseButtonUp(0) && Over(r);
	}

	// While held, the value follows the mouse across the rect: start at the left (top), end at the right (bottom).
	static float Slide(Rect r, float value, float start, float end, bool vertical) {
		if (!Held(r)) return value;
		Vector2 m = GroupMouse();
		float t = Math.Clamp(vertical ? (m.y - r.y) / r.height : (m.x - r.x) / r.width, 0f, 1f);
		float slid = start + t * (end - start);
		if (slid != value) changed = true;
		return slid;
	}

	static float Scroll(float position, float delta, float room) {
		return Math.Clamp(position + delta * 20f, 0f, Math.Max(0f, room));
	}

	static int ClickedCell(Rect position, int selected, int count, int xCount) {
		if (count == 0 || !Click(position)) return selected;
		int rows = (count + xCount - 1) / xCount;
		Vector2 m = LocalMouse().Value;
		int col = Math.Min(xCount - 1, (int)((m.x - position.x) * xCount / position.width));
		int row = Math.Min(rows - 1, (int)((m.y - position.y) * rows / position.height));
		int cell = row * xCount + col;
		if (cell >= count || cell == selected) return selected;
		changed = true;
		return cell;
	}

	// A text control takes the keyboard focus when pressed, then edits its text from the typed characters.
	static string Text(Rect position, string text, int maxLength, bool multiline) {
		int id = _control++;
		string name = TakeName();
		text = text ?? "";
		if (Input.GetMouseButtonDown(0) && Over(position)) {
			_focusName = name;
			_focusControl = name == null ? id : -1;
		}
		bool focused = name != null ? name == _focusName : _focusName == null && _focusControl == id;
		if (!focused || Input.inputString.Length == 0) return text;
		StringBuilder b = new StringBuilder(text);
		foreach (char c in Input.inputString) {
			if (c == '\b') {
				if (b.Length > 0) b.Length--;
			} else if (maxLength >= 0 && b.Length >= maxLength) {
				continue;
			} else if (c == '\n' || c == '\r') {
				if (multiline) b.Append('\n');
			} else if (!char.IsControl(c)) {
				b.Append(c);
			}
		}
		string edited = b.ToString();
		if (edited != text) changed = true;
		return edited;
	}

	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
		TakeName();
		// The wheel over the view scrolls it 20 pixels a line, within viewRect.
		if (Event.current.type == EventType.ScrollWheel && Over(position)) {
			scrollPosition.x = Scroll(scrollPosition.x, Event.current.delta.x, viewRect.width - position.width);
			scrollPosition.y = Scroll(scrollPosition.y, Event.current.delta.y, viewRect.height - position.height);
		}
		PushGroup(position, scrollPosition.x, scrollPosition.y);
		return scrollPosition;
	}
	public static bool Button(Rect position, string text) { return Click(position); }
	public static bool Button(Rect position, string text, GUIStyle style) { return Click(position); }
	public static bool changed { get; set; }
	public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	// Held, the window follows the mouse from where it was pressed.
	public static void DragWindow(Rect position) {
		bool pressed = Input.GetMouseButtonDown(0);
		if (!Held(position)) return;
		if (pressed) _grab = GroupMouse();
		_windowMove = GroupMouse() - _grab;
	}
	public static void DrawTexture(Rect position, Texture image) { TakeName(); }
	public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { TakeName(); }
	public static void EndScrollView() { PopGroup(); }
	public static void FocusControl(string name) {
		_focusName = name;
		_focusControl = -1;
	}
	public static string GetNameOfFocusedControl() { return _focusName ?? ""; }
	public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return Slide(position, value, leftValue, rightValue - (rightValue >= leftValue ? size : -size), false); }
	public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return Slide(position, value, leftValue, rightValue, false); }
	public static void Label(Rect position, Texture image, GUIStyle style) { TakeName(); }
	public static void Label(Rect position, string text) { TakeName(); }
	public static void Label(Rect position, string text, GUIStyle style) { TakeName(); }
	public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Text(position, password, maxLength, false); }
	public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return ClickedCell(position, selected, texts.Length, Math.Max(1, xCount)); }
	public static void SetNextControlName(string name) { _nextName = name; }
	public static GUISkin skin {
		get {
			if (_skin != null) return _skin;
			if ((object)_defaultSkin == null) _defaultSkin = new GUISkin { font = new Font { name = "Arial" } };
			return _defaultSkin;
		}
		// null puts back the default skin, as the engine does.
		set { _skin = value; }
	}
	public static string TextArea(Rect position, string text, int maxLength) { return Text(position, text, maxLength, true); }
	public static string TextField(Rect position, string text, int maxLength) { return Text(position, text, maxLength, false); }
	public static bool Toggle(Rect position, bool value, string text) {
		if (!Click(position)) return value;
		changed = true;
		return !value;
	}
	public static int Toolbar(Rect position, int selected, string[] texts) { return ClickedCell(position, selected, texts.Length, texts.Length); }
	public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return Slide(position, value, topValue, bottomValue - (bottomValue >= topValue ? size : -size), true); }
	public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return Slide(position, value, topValue, bottomValue, true); }
	public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text) {
		TakeName();
		_windowMove = Vector2.zero;
		PushGroup(clientRect);
		func(id);
		PopGroup();
		return new Rect(clientRect.x + _windowMove.x, clientRect.y + _windowMove.y, clientRect.width, clientRect.height);
	}
}

}
