/*
 * Holds the inspector-assigned textures for the overlay and turns them into Nano styles when Init
 * runs. ExplorerGUI.Init calls it before PopulateMenu reads any style size. The big and small
 * button styles take three textures each, for idle, excited and active states, and the icon styles
 * wrap single textures.
 */
using UnityEngine;

public class ExplorerStyles : MonoBehaviour {

	public Texture2D[] buttonBigTextures;
	public NanoButtonStyle buttonBigStyle;
	
	public Texture2D[] buttonSmallTextures;
	public NanoButtonStyle buttonSmallStyle;
	
	public Texture2D buttonBigIconFullscreenTexture;
	public NanoStyle buttonBigIconFullscreenStyle;
	
	public Texture2D buttonBigIconWindowedTexture;
	public NanoStyle buttonBigIconWindowedStyle;
	
	public Texture2D buttonBigIconExitTexture;
	public NanoStyle buttonBigIconExitStyle;
	
	public Texture2D backIconTexture;
	public NanoStyle backIconStyle;
	
	public void Init () {
		
		buttonBigStyle = Nano.AtlasButtonStyle();
		// Index 0, 1 and 2 map to idle, excited and active, so each button texture array needs at
		// least three entries.
		buttonBigStyle.idle.texture = buttonBigTextures[0];
		buttonBigStyle.excited.texture = buttonBigTextures[1];
		buttonBigStyle.active.texture = buttonBigTextures[2];
		
		buttonSmallStyle = Nano.AtlasButtonStyle();
		buttonSmallStyle.idle.texture = buttonSmallTextures[0];
		buttonSmallStyle.excited.texture = buttonSmallTextures[1];
		buttonSmallStyle.active.texture = buttonSmallTextures[2];
		// These are border values for the small button style (0, 11, 0, 11).
		buttonSmallStyle.borders = new int[]{0, 11, 0, 11};
		
		// The small button text is black in every state.
		buttonSmallStyle.textColorIdle = Color.black;
		buttonSmallStyle.textColorExcited = Color.black;
		buttonSmallStyle.textColorPressed = Color.black;
		buttonSmallStyle.textColorActive = Color.black;

		buttonBigIconExitStyle = Nano.AtlasStyle(buttonBigIconExitTexture);
		buttonBigIconFullscreenStyle = Nano.AtlasStyle(buttonBigIconFullscreenTexture);
		buttonBigIconWindowedStyle = Nano.AtlasStyle(buttonBigIconWindowedTexture);
		
		backIconStyle = Nano.AtlasStyle( backIconTexture );
	}
}
