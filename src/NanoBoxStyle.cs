/*
 * Style for static boxes that keeps only idle, active and disabled textures; the constructor
 * creates the active and disabled ones on the shared image atlas.
 */
using UnityEngine;


public class NanoBoxStyle : NanoStyle 
{
	private NanoTexture _active;
	private NanoTexture _disabled;

	public NanoBoxStyle (bool includeInAtlas) : base (includeInAtlas) {
		_active = new NanoTexture (Nano.imageAtlas);
		_disabled = new NanoTexture (Nano.imageAtlas);
	}

	/// <summary>
	/// Boxes have no hover or press states. These getters return null, so
	/// NanoStyle.SetDefaultUVRect and Rebuild skip them, and the setters only log a warning.
	/// </summary>
	public override NanoTexture excited
	{
		get { return null; }

		set {
			Debug.LogWarning ("a box can't get exited");
		}
	}

	public override NanoTexture pressed
	{
		get { return null; }

		set {
			Debug.LogWarning ("a box can't be pressed");
		}
	}

	public override NanoTexture active
	{
		get { return _active; }

		set {
			_active = value;
		}
	}

	public override NanoTexture activeExcited
	{
		get { return null; }

		set {
			Debug.LogWarning ("a box can't get active AND exited");
		}
	}

	public override NanoTexture activePressed
	{
		get { return null; }

		set {
			Debug.LogWarning ("a box can't get active AND pressed");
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
