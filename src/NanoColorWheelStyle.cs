/*
 * Color wheel style with a disabled texture on the image atlas and a separate locator style, which
 * stays null until assigned.
 */
using UnityEngine;


public class NanoColorWheelStyle : NanoStyle 
{
	private NanoTexture _disabled;
	private NanoStyle _locator;

	public NanoColorWheelStyle (bool includeInAtlas) : base (includeInAtlas) {
		_disabled = new NanoTexture (Nano.imageAtlas);
	}

	public override NanoTexture disabled
	{
		get { return _disabled; }
		
		set {
			_disabled = value;
		}
	}

	public NanoStyle locator
	{
		get { return _locator; }
		
		set {
			_locator = value;
		}
	}
}
