using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Packs the rendered textures of all atlas labels into one texture shared by the static label
/// material.
/// </summary>
public class NanoLabelAtlas : NanoAtlas
{
	/// <summary>
	/// Guards against starting a second coroutine while one is still waiting for the end of the
	/// frame.
	/// </summary>
	private bool isBuilding = false;


	public NanoLabelAtlas()
	{
		var isMipMap = false;
		texture = new Texture2D( 8, 8, TextureFormat.ARGB32, isMipMap );
		texture.name = "Nano Atlas for labels";
		// The material is bound to this texture object once; PackTextures later refills the same
		// object, so the binding stays valid.
		Nano.mono.staticLabelMaterial.mainTexture = texture;
	} //constructor
	
	
	
	public void Rebuild()
	{
		// if we are building, just bail
		if( isBuilding )
			return;
		
		// start the Rebuild coroutine so we can wait to pack the textures until the WaitForEndOfFrame after all the labels are tripped
		Nano.mono.StartCoroutine( RebuildCoroutine() );
		
	} //Rebuild

	
	
	
	/// Coroutine method to Rebuild the atlas (pack all the textures). This is done after a WaitForEndOfFrame to give any dirty labels
	/// a chance to Rebuild before packing.
	IEnumerator RebuildCoroutine()
	{
		// Any Rebuild calls made until packing finishes are dropped, not queued.
		isBuilding = true;
		
		// always wait so that we atlas all the textures that were dirtied in the last frame
		yield return new WaitForEndOfFrame(); 

		// get a copy of all the labels so we can work out the atlas arrangement.
		var atlasLabels = new List<NanoAtlasLabel>();
		// Root bin labels come first, then each window bin in order; the index ties each label to
		// its packed rect.
		foreach( var label in Nano.rootRenderBin.atlasLabels )
			atlasLabels.Add( (NanoAtlasLabel)label );
		
		foreach( var bin in Nano.windowRenderBins )
			foreach( var label in bin.atlasLabels )
				atlasLabels.Add( (NanoAtlasLabel)label );
		
		var textures = new Texture2D[atlasLabels.Count];
		for( var i = 0; i < atlasLabels.Count; i++ )
			textures[i] = atlasLabels[i].nanoTexture.texture;
		
		var padding = 2;
		var uvRects = texture.PackTextures( textures, padding );
		
		var highQuality = true;
		// Compression happens after packing, because packing rewrites the texture contents.
		texture.Compress( highQuality );
		
		texture.wrapMode = TextureWrapMode.Clamp;
		Debug.Log( "Nano: label atlas (containing " + atlasLabels.Count + " labels) was created at: " + Time.time );
		
		// assign the uvRects back to the NanoAtlasLabels
		for( var i = 0; i < atlasLabels.Count; i++ )
		{
			// This assumes the label count has not changed since the list was copied.
			atlasLabels[i].nanoTexture.SetSimpleUVs( uvRects[i] );

		}
		
		isBuilding = false;
	}
	

} //class NanoLabelAtlas
