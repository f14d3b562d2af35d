using UnityEngine;

/// <summary>
/// The cursor shown over the walkable field, sized to the screen.
/// </summary>
public class FieldCursor : MonoBehaviour {
	/// <summary>
	/// Size as a part of the screen height.
	/// </summary>
	public const float SCREEN_FRACTION = 0.05f;

	public Texture2D texture;

	private bool _isShown;
	private float size;

	private void Start() {
		UpdateSize();
	}

	public void UpdateSize() {
		size = Mathf.Round(Screen.height * SCREEN_FRACTION);
	}

	public void Show() {
		_isShown = true;
	}

	public void Hide() {
		_isShown = false;
	}

	private void OnGUI() {
		if (!_isShown)
			return;
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		GUI.DrawTexture(new Rect(mouse.x - size * 0.5f, mouse.y - size * 0.5f, size, size), texture);
	}
}
