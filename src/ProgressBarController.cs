/*
 * Animated progress bar whose displayed value eases toward each new target in Update and drives a
 * FilmstripPlayer frame, while an AlphaPulse fades the bar in and out. The renderer is switched
 * off when a fade to zero ends and switched back on by FadeIn. SetParent and SetColor let
 * ExplorerGUI place the bar in front of a camera or on a box.
 */
using UnityEngine;

[RequireComponent( typeof(FilmstripPlayer) )]
[RequireComponent( typeof(AlphaPulse) )]

public class ProgressBarController : MonoBehaviour {
	
	private const float FADE_IN_DURATION = 0.5f;
	private const float FADE_OUT_DURATION = 0.7f;
	
	private FilmstripPlayer player;
	private AlphaPulse pulse;
	private Timer progressAnimator;
	
	private bool isAnimatingProgress;
	
	private float _progress;
	public float progress { get { return _progress; } }
	
	
	private float startProgress;
	private float targetProgress;
	
	//--------------------------------------------
	// init
	
	void Start () {
		
		progressAnimator = new Timer();
		// Each forward step of the bar eases over 0.6 seconds.
		progressAnimator.duration = 0.6f;
		
		player = GetComponent<FilmstripPlayer>();
		pulse = GetComponent<AlphaPulse>();
		
		// The callback lets the bar disable its renderer once a fade-out completes.
		pulse.OnFadeEndCallback += OnFadeEnd;
	}
	
	private void Update () {
		if ( isAnimatingProgress ) {
			
			// Eases from the value shown when the step began to the target; the final lines below
			// snap to the exact target.
			_progress = Ease.OutQuad( startProgress, targetProgress, progressAnimator.interpolator );
			player.Interpolate( _progress );
			
			if ( progressAnimator.isFinished ) {
				_progress = targetProgress;
				player.Interpolate( _progress );
				isAnimatingProgress = false;
			}
		}
	}
	
	//--------------------------------------------
	
	public void UpdateProgress ( float interpolator, string source ) {

		interpolator = Mathf.Clamp01( interpolator );

		// A repeated value is ignored, so a steady stream of the same progress does not restart
		// the animation.
		if ( interpolator == targetProgress ) {
			return;
		}
		
		// Going backwards, for example from 0.8 to 0 when a new load starts, jumps immediately
		// with no easing.
		if ( interpolator < _progress ) {
			_progress = interpolator;
			targetProgress = interpolator;
			isAnimatingProgress = false;
			player.Interpolate( _progress );
			return;
		}
		
		// Going forwards, for example from 0.2 to 0.5, animates from the currently shown value,
		// even mid-animation.
		startProgress = _progress;
		targetProgress = interpolator;
		progressAnimator.Start();
		isAnimatingProgress = true;
	}
	
	public void FadeIn () {
		pulse.FadeIn( FADE_IN_DURATION );
		// The renderer may have been disabled by a previous fade-out ending.
		if ( GetComponent<Renderer>().enabled == false ) {
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	public void FadeOut () {
		pulse.FadeOut( FADE_OUT_DURATION );
	}
	
	public void OnFadeEnd ( float target ) {
		// Only a fade that ends at zero hides the renderer; other targets leave it on.
		if ( target == 0 ) {
			GetComponent<Renderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// The local values are applied after reparenting, so they are relative to the new parent.
	/// </summary>
	public void SetParent( Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale ) {
		
		transform.parent = parent;
		transform.localPosition = localPosition;
		transform.localRotation = localRotation;
		transform.localScale = localScale;
	}
	
	public void SetColor( Color color ) {
		GetComponent<Renderer>().material.color = color;
	}
}
