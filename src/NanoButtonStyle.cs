/*
 * Button style holding a texture and a text color for each interaction state. The idle texture
 * comes from the base style, and the constructor creates the other six NanoTextures on the shared
 * image atlas. Because these state getters return real objects, NanoStyle.Rebuild computes sliced
 * UVs for every state that has a texture. SetTextures fills the states from one array in a fixed
 * order, and Copy builds a new style with the same textures and tints.
 */
using UnityEngine;


public class NanoButtonStyle : NanoStyle // holds NanoTextures for all possible states a button can have
{
	// holds several texture states of a button
	public Color textColorIdle = Color.white;
	public Color textColorExcited = Color.white;
	public Color textColorPressed = Color.white;
	public Color textColorActive = Color.white;
	public Color textColorActiveExcited = Color.white;
	public Color textColorActivePressed = Color.white;
	public Color textColorDisabled = Color.white;

	private NanoTexture _excited;
	private NanoTexture _pressed;
	private NanoTexture _active;
	private NanoTexture _activeExcited;
	private NanoTexture _activePressed;
	private NanoTexture _disabled;

	public NanoButtonStyle (bool includeInAtlas) : base (includeInAtlas) {
		_excited = new NanoTexture (Nano.imageAtlas);
		_pressed = new NanoTexture (Nano.imageAtlas);
		_active = new NanoTexture (Nano.imageAtlas);
		_activeExcited = new NanoTexture (Nano.imageAtlas);
		_activePressed = new NanoTexture (Nano.imageAtlas);
		_disabled = new NanoTexture (Nano.imageAtlas);
	}

	public override NanoTexture excited
	{
		get { return _excited; }
		
		set {
			_excited = value;
		}
	}

	public override NanoTexture pressed
	{
		get { return _pressed; }
		
		set {
			_pressed = value;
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
		get { return _activeExcited; }
		
		set {
			_activeExcited = value;
		}
	}

	public override NanoTexture activePressed
	{
		get { return _activePressed; }
		
		set {
			_activePressed = value;
		}
	}

	public override NanoTexture disabled
	{
		get { return _disabled; }
		
		set {
			_disabled = value;
		}
	}

	/// <summary>
	/// The order is idle, excited, pressed, active, activeExcited and activePressed, then an
	/// optional disabled texture. Any other length logs a warning and changes nothing. With 6
	/// textures, the disabled state keeps its previous texture.
	/// </summary>
	public void SetTextures (Texture2D[] textures) {
		if (textures.Length != 6 && textures.Length != 7) {
			Debug.LogWarning ("NanoUI: SetTextures() only takes precisely 6 or " + 
			                  "7 textures");
			return;
		}
		mainTexture = textures [0];
		_excited.texture = textures [1];
		_pressed.texture = textures [2];
		_active.texture = textures [3];
		_activeExcited.texture = textures [4];
		_activePressed.texture = textures [5];
		if (textures.Length == 7) {
			_disabled.texture = textures [6];
		}
	}

	/// <summary>
	/// Each state's texture and tint are written into the new style's own NanoTextures, so
	/// assigning a texture on one style leaves the other unchanged, though both point at the same
	/// Texture2D objects. Text colors, borders and offset are not copied.
	/// </summary>
	public NanoButtonStyle Copy () {
		NanoButtonStyle copy = new NanoButtonStyle (includedInAtlas);
		copy.idle.texture = idle.texture;
		copy.excited.texture = _excited.texture;
		copy.pressed.texture = _pressed.texture;
		copy.active.texture = _active.texture;
		copy.activeExcited.texture = _activeExcited.texture;
		copy.activePressed.texture = _activePressed.texture;
		copy.disabled.texture = _disabled.texture;
		
		copy.idle.tint = idle.tint;
		copy.excited.tint = _excited.tint;
		copy.pressed.tint = _pressed.tint;
		copy.active.tint = _active.tint;
		copy.activeExcited.tint = _activeExcited.tint;
		copy.activePressed.tint = _activePressed.tint;
		copy.disabled.tint = _disabled.tint;

		return copy;
	}
}
