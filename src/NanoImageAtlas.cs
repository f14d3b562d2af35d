using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Packs every texture used by any atlas style into one shared texture and writes each packed rect
/// back to the styles.
/// </summary>
public class NanoImageAtlas : NanoAtlas
{

	public NanoImageAtlas ()
	{
		// create the blank texture
		texture = new Texture2D( 8, 8 );
		texture.name = "Nano Atlas for images";
	} //constructor
	
	
	
	/// Rebuild the atlas texture and the uv rects for each sprite. Remember that Nano always uses a vertical flip.
	public void Rebuild()
	{
		// collect a list of all the textures in the Nano.atlasStyles.
		var textures = new List<Texture2D>();
		// Textures are deduplicated by name, so two different textures sharing a name end up using
		// whichever was added first.
		foreach( var style in Nano.atlasStyles )
		{
			// always use each styles idle texture
			if( style.idle.hasTexture && !textures.Exists( t => t.name == style.idle.name ) )
				textures.Add( style.idle.texture );
				
			// even NanoStyles can have different states even if they can't be interacted with directly
			if( style.GetType() == typeof( NanoBoxStyle ) || style.GetType() == typeof( NanoButtonStyle ) )
			{
				if( style.active.hasTexture && !textures.Exists( t => t.name == style.active.name ) )
					textures.Add( style.active.texture );
				if( style.disabled.hasTexture && !textures.Exists( t => t.name == style.disabled.name ) )
					textures.Add( style.disabled.texture );
				
				// add the NanoButtonStyle ones
				if( style.GetType() == typeof( NanoButtonStyle ) )
				{
					if( style.excited.hasTexture && !textures.Exists( t => t.name == style.excited.name ) )
						textures.Add( style.excited.texture );
					if( style.pressed.hasTexture && !textures.Exists( t => t.name == style.pressed.name ) )
						textures.Add( style.pressed.texture );
					if( style.activeExcited.hasTexture && !textures.Exists( t => t.name == style.activeExcited.name ) )
						textures.Add( style.activeExcited.texture );
					if( style.activePressed.hasTexture && !textures.Exists( t => t.name == style.activePressed.name ) )
						textures.Add( style.activePressed.texture );
				}
			}
		}

		// The array order matters: PackTextures returns rects in the same order, so uvRects[i]
		// belongs to texturesArray[i].
		var texturesArray = textures.ToArray();
		var padding = 2;
		// PackTextures resizes and overwrites this texture, so the 8x8 placeholder from the
		// constructor is replaced here.
		var uvRects = texture.PackTextures( texturesArray, padding );

		texture.wrapMode = TextureWrapMode.Clamp;
		Debug.Log( "Nano: image atlas (containing " + Nano.atlasStyles.Count + " styles and " + texturesArray.Length + " textures) was created at: " + Time.time );
		
		// assign the atlased uvRects to the right NanoStyles
		for( int i = 0; i < texturesArray.Length; i++ )
		{
			// Matching is by name, so every style whose state shares a texture name gets the same
			// packed rect.
			var stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.idle.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.idle.uvRect = uvRects[i];
			}
		
			// The remaining states may be null on plain styles, so each lookup checks for null
			// before comparing names.
			stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.excited == null ? false : s.excited.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.excited.uvRect = uvRects[i];
			}
			
			stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.pressed == null ? false : s.pressed.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.pressed.uvRect = uvRects[i];
			}
			
			stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.active == null ? false : s.active.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.active.uvRect = uvRects[i];
			}
			
			stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.activeExcited == null ? false : s.activeExcited.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.activeExcited.uvRect = uvRects[i];
			}
			
			stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.activePressed == null ? false : s.activePressed.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.activePressed.uvRect = uvRects[i];
			}
			
			stylesUsingTexture = Nano.atlasStyles.FindAll( s => s.disabled == null ? false : s.disabled.name == texturesArray[i].name );
			foreach( var style in stylesUsingTexture )
			{
				style.disabled.uvRect = uvRects[i];
			}
		}
		
		// force an immediate Rebuild on all atlas styles
		foreach( var style in Nano.atlasStyles )
			style.Rebuild();
	}

} //class NanoImageAtlas
