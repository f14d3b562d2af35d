/*
 * Drives a hover-sensitive 3D button and a screen back icon, fading the button's material alpha
 * and the icon's alpha together with one Timer. Init must run first, because it sets up the
 * material, the timer and the icon. Pointer enter, exit and down fire the matching handlers and
 * start a fade; down also disables the button. Each frame the icon tint is its own fade alpha
 * scaled by the camera's backButtonAlpha.
 */
using UnityEngine;
using System.Collections;

public class BoxMenu3DButton : MonoBehaviour {
	private Timer fadeTimer;
	private bool isFading;
	private float alphaStart;
	private float alphaTarget;
	private float iconAlphaStart;
	private float iconAlphaTarget;
	private Material material;
	private bool locked = false;
	public System.Action EnterHandler;
	public System.Action ExitHandler;
	public System.Action DownHandler;

	private bool isMouseEntered = false;

	private BoxCameraController cameraController;

	private NanoImage backIcon;
	private float iconAlpha;

	public void Init() {
		cameraController = FindObjectOfType(typeof(BoxCameraController)) as BoxCameraController;
		material = GetComponent<Renderer>().material;
		GetComponent<Renderer>().enabled = false;
		fadeTimer = new Timer();

		ExplorerStyles styles = FindObjectOfType(typeof(ExplorerStyles)) as ExplorerStyles;
		backIcon = Nano.Image(
			new PixelRect(
				Nano.width * 0.5f - styles.backIconStyle.width * 0.5f, 15f, 
				styles.backIconStyle.width, styles.backIconStyle.height),
			styles.backIconStyle
		);
		backIcon.Hide();
		backIcon.tint = Color.clear;
	}

	void Update() {
		if(isFading) {
			float value = fadeTimer.interpolator;
			float alpha = Mathf.Lerp(alphaStart, alphaTarget, value);
			material.color = new Color(material.color.r, material.color.g, material.color.b, alpha);
			iconAlpha = Mathf.Lerp(iconAlphaStart, iconAlphaTarget, value);

			// The fade ends only when the timer's interpolator reaches exactly 1, and a full
			// fade-out also hides the icon.
			if(value == 1) {
				isFading = false;
				if(alphaTarget == 0)
					backIcon.Hide();
			}
		}

		// The tint is recomputed even when no fade is running, so the icon follows the camera: an
		// icon alpha of 0.7 with backButtonAlpha 0.5 gives a tint alpha of 0.35.
		if(cameraController != null)
			backIcon.tint = new Color(1, 1, 1, iconAlpha * cameraController.backButtonAlpha);
	}

	public void OnApplicationResized() {
		backIcon.x = (int)(Nano.width * 0.5f - backIcon.width * 0.5f);
	}

	public void Enable() {
		StartCoroutine(DelayedEnableCoroutine());
	}

	public void Disable() {
		StartCoroutine(DisableCoroutine());
	}

	void OnMouseEnter() {
		// The rightmost 100 pixels of the screen count as outside the button.
		if(Input.mousePosition.x > Screen.width - 100)
			return;
		if(cameraController.isDragging)
			return;
		if(locked)
			return;

		if(EnterHandler != null)
			EnterHandler();

		FadeDown(0.2f);
		isMouseEntered = true;
	}

	void OnMouseExit() {
		if(cameraController.isDragging)
			return;
		if(locked)
			return;

		if(ExitHandler != null)
			ExitHandler();

		FadeIn(0.3f);
		isMouseEntered = false;
	}

	void OnMouseDown() {
		if(cameraController.isDragging)
			return;
		if(locked)
			return;

		if(DownHandler != null)
			DownHandler();
		
		Disable();
	}

	void OnMouseOver() {
		// Moves into or out of that right strip become exit or enter calls, and isMouseEntered
		// keeps either from repeating.
		if(Input.mousePosition.x > Screen.width - 100) {
			if(isMouseEntered == true)
				OnMouseExit();

			return;
		}
		else if(isMouseEntered == false)
			OnMouseEnter();
	}

	private void FadeIn(float duration) {
		isFading = true;

		alphaStart = material.color.a;
		iconAlphaStart = backIcon.tint.a;

		alphaTarget = 1;
		iconAlphaTarget = 0.2f;

		fadeTimer.duration = duration;
		fadeTimer.Start();

		backIcon.Show();
	}

	private void FadeDown(float duration) {
		isFading = true;

		alphaStart = material.color.a;
		iconAlphaStart = backIcon.tint.a;

		alphaTarget = 0.5f;
		iconAlphaTarget = 0.7f;

		fadeTimer.duration = duration;
		fadeTimer.Start();
	}
	
	private void FadeOut(float duration) {
		isFading = true;

		alphaStart = material.color.a;
		iconAlphaStart = backIcon.tint.a;
		alphaTarget = 0;
		iconAlphaTarget = 0;

		fadeTimer.duration = duration;
		fadeTimer.Start();
	}

	IEnumerator DisableCoroutine() {
		FadeOut(0.1f);
		isMouseEntered = false;
		// locked blocks pointer events until the 0.1 second fade-out ends and the renderer is
		// hidden.
		locked = true;
		GetComponent<Collider>().enabled = false;

		yield return new WaitForSeconds(0.1f);

		GetComponent<Renderer>().enabled = false;
		locked = false;

		backIcon.tint = Color.clear;
		backIcon.Hide();
	}

	IEnumerator DelayedEnableCoroutine() {
		// After a 0.4 second wait the material starts fully clear and fades to alpha 1 over 0.5
		// seconds.
		yield return new WaitForSeconds(0.4f);

		backIcon.tint = Color.clear;
		backIcon.Show();

		material.color = Color.clear;
		GetComponent<Renderer>().enabled = true;
		FadeIn(0.5f);
		GetComponent<Collider>().enabled = true;

		yield return new WaitForSeconds(0.5f);
	}
}
