/*
 * Style for a range slider's background, with two handle button styles and an indicator style that
 * stay null until assigned. The background has only idle and disabled textures. The other state
 * getters return null, so NanoStyle's UV code skips them, and their setters only log a warning.
 */
using UnityEngine;


public class NanoRangeSliderStyle : NanoStyle 
{
	private NanoTexture _disabled;
	private NanoButtonStyle _handleLeft; // left handle if looked at from up above
	private NanoButtonStyle _handleRight;
	private NanoStyle _indicator;

	public NanoRangeSliderStyle (bool includeInAtlas) : base (includeInAtlas) {
		_disabled = new NanoTexture (Nano.imageAtlas);
	}

	/// <summary>
	/// The left and right handles are set separately, so they can look different; neither is
	/// created here.
	/// </summary>
	public NanoButtonStyle handleLeft
	{
		get { return _handleLeft; }
		
		set {
			_handleLeft = value;
		}
	}
	public NanoButtonStyle handleRight
	{
		get { return _handleRight; }
		
		set {
			_handleRight = value;
		}
	}

	public NanoStyle indicator
	{
		get { return _indicator; }
		
		set {
			_indicator = value;
		}
	}


	public override NanoTexture excited
	{
		get { return null; }
		
		set {
			Debug.LogWarning ("a slider background can't get excited");
		}
	}

	public override NanoTexture pressed
	{
		get { return null; }
		
		set {
			Debug.LogWarning ("a slider background can't be pressed");
		}
	}

	public override NanoTexture active
	{
		get { return null; }
		
		set {
			Debug.LogWarning ("a slider background can't be active");
		}
	}

	public override NanoTexture activeExcited
	{
		get { return null; }
		
		set {
			Debug.LogWarning ("a slider background can't get active and exited");
		}
	}

	public override NanoTexture activePressed
	{
		get { return null; }
		
		set {
			Debug.LogWarning ("a slider background can't get active AND pressed");
		}
	}

	public override NanoTexture disabled
	{
		get { return _disabled; }
		
		set {
			_disabled = value;
		}
	}
}
