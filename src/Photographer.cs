using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Hands back a Texture2D of its camera's view, read at the end of the frame.
/// </summary>
[RequireComponent(typeof(Camera))]
public class Photographer : MonoBehaviour {
	public bool shooting;

	public void Shoot(Action<Texture2D> onShot) {
		shooting = true;
		StartCoroutine(ShootProcess(onShot));
	}

	private IEnumerator ShootProcess(Action<Texture2D> onShot) {
		yield return new WaitForEndOfFrame();

		Rect view = GetComponent<Camera>().pixelRect;
		Texture2D shot = new Texture2D((int)view.width, (int)view.height, TextureFormat.ARGB32, false);
		shot.ReadPixels(view, 0, 0);
		shot.Apply();
		shot.name = "Photographer shot";

		shooting = false;
		onShot(shot);
	}
}
