using UnityEngine;

/// <summary>
/// Lays a colour over the whole view; FadeTo blends it to another colour over time.
/// </summary>
public class CameraCurtain : MonoBehaviour
{
	public Color color = Color.clear;

	Color fadeStart;
	Color fadeTarget;
	float fadeDuration;
	float fadeTime;
	bool isFading;
	Texture2D texture;

	/// <summary>
	/// Starts from the colour shown now, so set color first to fade from another one.
	/// </summary>
	public void FadeTo (Color target, float time)
	{
		fadeStart = color;
		fadeTarget = target;
		fadeDuration = time;
		fadeTime = 0f;
		isFading = true;
	}

	void Update ()
	{
		if (!isFading)
			return;

		fadeTime += Time.deltaTime;
		float t = fadeDuration > 0f ? fadeTime / fadeDuration : 1f;
		color = Color.Lerp(fadeStart, fadeTarget, t);
		if (t >= 1f)
			isFading = false;
	}

	void OnGUI ()
	{
		if (color.a <= 0f)
			return;

		if (texture == null)
		{
			texture = new Texture2D(1, 1);
			texture.SetPixel(0, 0, Color.white);
			texture.Apply();
		}
		GUI.color = color;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
		GUI.color = Color.white;
	}
}
