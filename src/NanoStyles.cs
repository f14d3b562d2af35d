/*
 * MonoBehaviour holding lists of image, box, button and slider styles; Start only logs the button
 * list.
 */
using UnityEngine;

using System.Collections.Generic;

public class NanoStyles : MonoBehaviour {

	public List<NanoStyle> imageStyles;
	public List<NanoBoxStyle> boxStyles;
	public List<NanoButtonStyle> buttonStyles;
	public List<NanoSliderStyle> sliderStyles;

	public NanoStyles () {
		
	}

	void Start () 
	{
		Debug.Log ("MONO: " + buttonStyles);
		
	}
}
