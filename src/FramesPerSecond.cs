using UnityEngine;

/// <summary>
/// Counts the frames of each second and shows the count while enabled.
/// </summary>
public class FramesPerSecond : MonoBehaviour {
	private int frames;
	private float elapsed;
	private float _framesPerSecond;

	private void Update() {
		frames++;
		elapsed += Time.deltaTime;
		if (elapsed >= 1f) {
			_framesPerSecond = frames / elapsed;
			frames = 0;
			elapsed = 0f;
		}
	}

	private void OnGUI() {
		GUI.Label(new Rect(10, 10, 100, 20), Mathf.RoundToInt(_framesPerSecond) + " fps");
	}
}
