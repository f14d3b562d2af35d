using UnityEngine;

public static class GUIXtras
{
	private const float HANDLE_SIZE = 10f;

	private static int _activeId;

	/// <summary>
	/// A two-axis slider: value x runs 0..1 from left to right, y 0..1 from top to bottom. Pressing
	/// inside rect grabs it (by id) and dragging moves the value until release.
	/// </summary>
	public static Vector2 Slider2D(Rect rect, Vector2 value, int id)
	{
		Vector3 mouse = Helpers.GUI.Screen2GUISpace(Input.mousePosition);

		if(Input.GetMouseButtonDown(0) && rect.Contains(mouse)) _activeId = id;
		else if(!Input.GetMouseButton(0) && _activeId == id) _activeId = 0;

		if(_activeId == id) {
			Vector2 newValue = new Vector2(Mathf.Clamp01((mouse.x - rect.x) / rect.width), Mathf.Clamp01((mouse.y - rect.y) / rect.height));
			if(newValue.x != value.x || newValue.y != value.y) {
				value = newValue;
				GUI.changed = true;
			}
		}

		GUI.Button(rect, string.Empty);
		GUI.Button(new Rect(rect.x + value.x * rect.width - HANDLE_SIZE * 0.5f, rect.y + value.y * rect.height - HANDLE_SIZE * 0.5f, HANDLE_SIZE, HANDLE_SIZE), string.Empty);

		return value;
	}
}
