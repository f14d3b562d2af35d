/*
 * Style for a slider's background, with a handle button style and an indicator style that stay
 * null until assigned. The background keeps only idle and disabled textures. The other state
 * getters return null, so NanoStyle's UV code skips them, and their setters only log a warning.
 */
using UnityEngine;


public class NanoSliderStyle : NanoStyle 
{
	private NanoTexture _disabled;
	private NanoButtonStyle _handle;
	private NanoStyle _indicator;

	public NanoSliderStyle (bool includeInAtlas) : base (includeInAtlas) {
		_disabled = new NanoTexture (Nano.imageAtlas);
	}

	/// <summary>
	/// A single NanoButtonStyle, so the handle gets every button state and text color.
	/// </summary>
	public NanoButtonStyle handle
	{
		get { return _handle; }
		
		set {
			_handle = value;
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
