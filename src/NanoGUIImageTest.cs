/*
 * Places two Nano images side by side. The first is sized to its atlas texture, and the second
 * starts as a 100×100 image with a plain style. Each left-button press inside the second image
 * swaps its texture between the two assigned textures and resizes it to match.
 */
using UnityEngine;

public class NanoGUIImageTest : MonoBehaviour {
	public Texture2D imageTexture1;
	public Texture2D imageTexture2;
	public Texture2D[] buttonTextures;
	
	private NanoImage image2;
	
	private void Start()
	{
		NanoStyle imageStyle1 = Nano.AtlasStyle(imageTexture1);
		Nano.Image(new PixelRect(50, 50, imageStyle1.width, imageStyle1.height), imageStyle1);
		
		NanoStyle imageStyle2 = Nano.Style();
		image2 = Nano.Image(new PixelRect(50 + imageStyle1.width, 50, 100, 100), imageStyle2);
		
		Nano.BindMouseLeftEvent(new NanoSwitch(OnMouseLeft));
	}
	
	private void OnMouseLeft(bool down)
	{
		if (down && image2.ContainsAbsolute(Nano.mouse.position)) {
			Debug.Log("SWAP!  " + Time.time);
			// Any other texture, including the one the plain style starts with, is replaced by
			// imageTexture1 first.
			if (image2.style.mainTexture == imageTexture1) {
				image2.style.mainTexture = imageTexture2;
				image2.SetSize(imageTexture2.width, imageTexture2.height);
			} else {
				image2.style.mainTexture = imageTexture1;
				image2.SetSize(imageTexture1.width, imageTexture1.height);
			}
		}
	}
}
