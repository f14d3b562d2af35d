// Stand-in for the engine: a plain replacement that lets the project's code run.
// The player program feeds input through these (they are not part of the engine's API).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {

public sealed partial class Input {
	enum Kind { Move, Button, Key, Text, Scroll }

	struct Change {
		public Kind kind;
		public int id;
		public bool down;
		public float x, y;
		public string text;
	}

	static readonly List<Change> _queue = new List<Change>();
	static readonly HashSet<int> _held = new HashSet<int>();
	static readonly HashSet<int> _down = new HashSet<int>();
	static readonly HashSet<int> _up = new HashSet<int>();
	// The mouse from the top-left, as the driver gave it; starts at the middle of the screen.
	static float _mouseX = -1f, _mouseY = -1f;
	internal static Vector2 _mouseDelta;
	internal static float _scroll;
	internal static KeyCode _firstKeyDown;
	internal static bool _buttonWentDown, _buttonWentUp, _buttonHeld;

	// Mouse buttons share the key sets, past the key codes.
	static int MouseId(int button) { return 1000 + button; }

	// x, y in pixels from the top-left of the screen; Input.mousePosition reports them from the bottom-left.
	public static void SetMousePosition(float x, float yFromTop) { _queue.Add(new Change { kind = Kind.Move, x = x, y = yFromTop }); }
	public static void SetMouseButton(int button, bool down) { _queue.Add(new Change { kind = Kind.Button, id = MouseId(button), down = down }); }
	public static void SetKey(KeyCode key, bool down) { _queue.Add(new Change { kind = Kind.Key, id = (int)key, down = down }); }
	public static void AddText(string text) { _queue.Add(new Change { kind = Kind.Text, text = text }); }
	// Wheel notches, positive when scrolling up (away from the user).
	public static void AddScroll(float delta) { _queue.Add(new Change { kind = Kind.Scroll, x = delta }); }

	// Engine.Frame calls this at the start of each frame: what was pressed or released since the last frame becomes this frame's down/up.
	// A key or button that changes twice before a frame keeps its second change (and all that follows) for the next frame.
	internal static void BeginFrame() {
		_down.Clear();
		_up.Clear();
		_scroll = 0f;
		_firstKeyDown = KeyCode.None;
		if (_mouseX < 0f) {
			_mouseX = Screen.width / 2;
			_mouseY = Screen.height / 2;
		}
		float oldX = _mouseX, oldY = _mouseY;
		StringBuilder text = new StringBuilder();
		HashSet<int> changed = new HashSet<int>();
		int i = 0;
		for (; i < _queue.Count; i++) {
			Change c = _queue[i];
			if (c.kind == Kind.Move) {
				_mouseX = c.x;
				_mouseY = c.y;
			} else if (c.kind == Kind.Text) {
				text.Append(c.text);
			} else if (c.kind == Kind.Scroll) {
				_scroll += c.x;
			} else if (_held.Contains(c.id) != c.down) {
				if (!changed.Add(c.id)) break;
				if (c.down) {
					_held.Add(c.id);
					_down.Add(c.id);
					if (c.kind == Kind.Key && _firstKeyDown == KeyCode.None) _firstKeyDown = (KeyCode)c.id;
					if (c.id == (int)KeyCode.Backspace) text.Append('\b');
					if (c.id == (int)KeyCode.Return || c.id == (int)KeyCode.KeypadEnter) text.Append('\n');
				} else {
					_held.Remove(c.id);
					_up.Add(c.id);
				}
			}
		}
		_queue.RemoveRange(0, i);
		inputString = text.ToString();
		mousePosition = new Vector3(_mouseX, Screen.height - _mouseY, 0f);
		_mouseDelta = new Vector2(_mouseX - oldX, oldY - _mouseY);
		_buttonWentDown = _buttonWentUp = _buttonHeld = false;
		foreach (int id in _down) if (id >= 1000) _buttonWentDown = true;
		foreach (int id in _up) if (id >= 1000) _buttonWentUp = true;
		foreach (int id in _held) if (id >= 1000) _buttonHeld = true;
	}
}

}
