using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Describes one soundfield hosted at url: its metadata, its preview textures once downloaded, and
/// its deserialized Soundfield once ExplorerManager.LoadProcess has built it.
/// </summary>
public class RemoteSoundfield {
	
	/// <summary>
	/// Stays null until ExplorerManager.LoadProcess builds it from the downloaded XML.
	/// </summary>
	public Soundfield soundfield;
	public int groupIndex;

	public int id;
	public int groupId;
	public string title;
	public string artist;
	public string description;
	
	public string url;
	
	public Texture2D heightmap;
	public Texture2D colormap;
	
	private bool _isLoadingPreview;
	
	public bool isDeserialized { get { return soundfield != null; } }
	/// <summary>
	/// Both texture paths are built from url, so url must be set before a preview load.
	/// </summary>
	public string heightmapFilePath { get { return url +"/textures/heightmap.png"; } }
	public string groundColormapFilePath { get { return url +"/textures/groundColormap.png"; } }
	
	public bool isLoadingPreview { get { return _isLoadingPreview; } }
	/// <summary>
	/// The preview counts as loaded only when both textures are present.
	/// </summary>
	public bool isPreviewLoaded { get { return heightmap != null && colormap != null; } }
	
	public void LoadBoxPreview ( RemoteSoundfieldHandler callback ) {
		// The coroutine is hosted on the ExplorerManager singleton, not on this plain object.
		ExplorerManager.m.StartCoroutine( LoadBoxPreviewCoroutine( callback ) );
	}
	
	public IEnumerator LoadBoxPreviewCoroutine ( RemoteSoundfieldHandler callback ) {
		_isLoadingPreview = true;
		
		// The first half of the progress range covers the heightmap and the second half the colour
		// map; for example, a colour map at 40% reports 0.7.
		Global.UpdateLoadProgress( 0, "field preview" );
		
		// Textures already present are kept, so a repeated call only fetches what is missing.
		if ( heightmap == null ) {
			var download = new WWW( heightmapFilePath );
			while ( !download.isDone ) {
				Global.UpdateLoadProgress( download.progress * 0.5f, "field preview" );
				yield return 0;	
			}
			heightmap = download.texture;
			heightmap.name = "Soundfield height map";
		}
		
		if ( colormap == null ) {
			var download = new WWW( groundColormapFilePath );
			while ( !download.isDone ) {
				Global.UpdateLoadProgress( download.progress * 0.5f +0.5f, "field preview" );
				yield return 0;
			}
			colormap = download.texture;
			colormap.name = "Soundfield groundcolor map";
		}
		
		Global.UpdateLoadProgress( 1f, "field preview" );
		
		// The callback runs before the loading flag clears, so isLoadingPreview is still true
		// inside it.
		callback(this);
		_isLoadingPreview = false;
	}
}
