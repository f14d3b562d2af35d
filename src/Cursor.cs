using UnityEngine;

/// <summary>
/// The studio's mouse cursor: type picks which of the icons follows the mouse.
/// </summary>
public class Cursor : MonoBehaviour {
	public enum Type { NORMAL, DRAW, DRAG, ROTATE, MOVE_TO }

	/// <summary>
	/// One icon per Type, in the enum's order.
	/// </summary>
	public Texture2D[] icons;

	public Type type;

	public Texture2D icon {
		get { return icons[(int)type]; }
	}

	private void OnGUI() {
		Texture2D current = icon;
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// The arrow's tip is its top left corner; the other icons are centred on the mouse.
		Vector2 hotspot = type == Type.NORMAL ? Vector2.zero : new Vector2(current.width * 0.5f, current.height * 0.5f);
		GUI.DrawTexture(new Rect(mouse.x - hotspot.x, mouse.y - hotspot.y, current.width, current.height), current);
	}
}
