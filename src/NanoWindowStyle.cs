/*
 * Window style that adds a disabled texture on the shared image atlas and holds a slider style for
 * scrolling, null until assigned.
 */
using UnityEngine;


public class NanoWindowStyle : NanoStyle 
{
	private NanoTexture _disabled;
	private NanoSliderStyle _scroll;

	public NanoWindowStyle (bool includeInAtlas) : base (includeInAtlas) {
		_disabled = new NanoTexture (Nano.imageAtlas);
	}
	public override NanoTexture disabled
	{
		get { return _disabled; }
		
		set {
			_disabled = value;
		}
	}

	public NanoSliderStyle scroll
	{
		get { return _scroll; }
		
		set {
			_scroll = value;
		}
	}
}
