/*
 * Describes one soundfield: its title, which also names its workspace folder, plus artist,
 * description, the Sound and Photo lists, a start pose, and terrain and sky textures. Its paths
 * are built under a _data folder or a remote url. LoadXml deserializes the data and upgrades older
 * entries. Load then runs one coroutine that loads each sound in turn, then the photos (in the
 * studio only), then any missing maps, updating Global.loadingProgress and finally calling the
 * handler. The setters and MakeDirty raise a dirty flag that SaveXml clears after writing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Soundfield
{
	public const string FILE_NAME = "soundfield.xml";
	public const string DATA_DIRECTORY_NAME = "_data";
	public const string SOUND_DIRECTORY_NAME = "sounds";
	public const string TEXTURE_DIRECTORY_NAME = "textures";
	public const string PHOTO_DIRECTORY_NAME = "photos";
	public const string HEIGHTMAP_FILE_NAME = "heightmap.png";
	public const string SURFACE_COLORMAP_FILE_NAME = "groundColormap.png";
	public const string SKY_COLORMAP_FILE_NAME = "skyColormap.png";
	
	[XmlIgnore] private bool _isLoaded;
	[XmlIgnore] private bool _isDirty;
	
	public ArrayList sounds;
	public ArrayList photos;
	public Vect2 startPosition;
	public Vector3 startRotation;
	
	private string _title;
	private string _artistName = Translator.Get("Anonymous");
	private string _description = string.Empty;
	
	
	[XmlIgnore] public Texture2D heightmap;
	[XmlIgnore] public Texture2D groundColormap;
	[XmlIgnore] public Texture2D skyColormap;
	
	[XmlIgnore] public string url;
	
	// Public methods
	public Soundfield(string directoryName)
	{
		// A new soundfield starts with empty lists, a start position of 0.5, 0.5, and the dirty
		// flag set so that it gets saved.
		_title = directoryName;
		sounds = new ArrayList();
		photos = new ArrayList();
		startPosition = new Vect2(0.5f, 0.5f);
		_isDirty = true;
	}
	
	/// <summary>
	/// This constructor leaves the lists null; soundCount handles that case.
	/// </summary>
	public Soundfield() { }
	
	// Public properties
	public string artistName
	{
		get { return _artistName; }
		set 
		{ 
			_artistName = value; 
			_isDirty = true; 
		}
	}
	
	public string description
	{
		get { return _description; }
		set 
		{ 
			_description = value; 
			_isDirty = true; 
		}
	}
	
	public string title
	{
		get { return _title; }
		set 
		{ 
			_title = value; 
			_isDirty = true; 
		}
	}
	
	/// <summary>
	/// Changing the title also changes directoryName, and with it every path built below.
	/// </summary>
	public string directoryName { get { return _title; } }
	public bool isLoaded { get { return _isLoaded; } }
	public bool isDirty { get { return _isDirty; } }
	
	// Public paths
	public string filePath { get { return dataDirectoryPath + "/" + FILE_NAME; } }
	public string soundDirectoryPath { get { return dataDirectoryPath + "/" + SOUND_DIRECTORY_NAME; } }
	public string textureDirectoryPath { get { return dataDirectoryPath + "/" + TEXTURE_DIRECTORY_NAME; } }
	public string photoDirectoryPath { get { return dataDirectoryPath + "/" + PHOTO_DIRECTORY_NAME; } }
	public string heightmapFilePath { get { return dataDirectoryPath + "/" + TEXTURE_DIRECTORY_NAME + "/" + HEIGHTMAP_FILE_NAME; } }
	public string groundColormapFilePath { get { return dataDirectoryPath + "/" + TEXTURE_DIRECTORY_NAME + "/" + SURFACE_COLORMAP_FILE_NAME; } }
	public string skyColormapFilePath { get { return dataDirectoryPath + "/" + TEXTURE_DIRECTORY_NAME + "/" + SKY_COLORMAP_FILE_NAME; } }
	
	public int soundCount { get { return sounds == null ? 0 : sounds.Count; } }
	
	public string directoryPath { get { return StudioWorkspace.directoryPath + "/" + directoryName; } }
	
	// A remote soundfield loads from its url, a studio one from the workspace.
	public string dataDirectoryPath { get { return url != null ? url : directoryPath + "/" + DATA_DIRECTORY_NAME; } }

	public void Load(MonoBehaviour mono, SoundfieldHandler CallbackHandler)
	{
		mono.StartCoroutine(LoadCoroutine(mono, CallbackHandler));
	}
	
	private IEnumerator LoadCoroutine(MonoBehaviour mono, SoundfieldHandler CallbackHandler)
	{
		Debug.Log("Soundfield: " + title + " is loading...");
		
		Global.loadingProgress = 0f;
		
		var downloadPrefix = Global.isStudio ? "file://" : string.Empty;
		
		// Each sound owns an equal share of the load bar. For example, with 4 sounds, the third (i
		// = 2) with interpolator 0.25 reports 0.5 + 0.0625.
		float countFragment = 1f / sounds.Count;
		
		int i = 0;
	
		Progress soundProgress = new Progress("Sound");

		// Load sounds through Coroutine CallStack
		foreach(Sound sound in sounds)
		{							
			sound.Load(mono, dataDirectoryPath, soundProgress);
			
			// Waits for each sound to finish before starting the next, so only one sound load runs
			// at a time.
			while(!sound.isLoaded)
			{
				Global.UpdateLoadProgress(countFragment * i + (soundProgress.interpolator / sounds.Count), "soundfield");
				yield return 0;
			}
			
			
			i ++;
		}
		
		foreach(Photo photo in photos)
		{
			// Outside the studio, photos are not loaded. The photos share soundProgress, which
			// Photo's load never updates.
			if(Global.isStudio) {
				photo.Load(mono, dataDirectoryPath, soundProgress);
			
				while(!photo.isLoaded)
				{
					Debug.Log("downloading photo");
					yield return 0;
				}
			}
		}
		
		WWW download;

		// Only maps that are not already set get read. Each read overwrites loadingProgress with
		// that download's own progress.
		if(heightmap == null) 
		{
			download = new WWW(downloadPrefix + heightmapFilePath);
			while(!download.isDone)
			{
				Global.loadingProgress = download.progress;
				yield return 0;
			}
			heightmap = download.texture; 
			heightmap.name = "Soundfield height";
		}
		if(groundColormap == null) 
		{
			download = new WWW(downloadPrefix + groundColormapFilePath);
			while(!download.isDone) 
			{
				Global.loadingProgress = download.progress;
				yield return 0;
			}
			groundColormap = download.texture; 
			groundColormap.name = "Soundfield groundcolor";
		}
		if(skyColormap == null)
		{
			download = new WWW(downloadPrefix + skyColormapFilePath);
			while(!download.isDone)
			{
				Global.loadingProgress = download.progress;
				yield return 0;
			}
			skyColormap = download.texture; 
			skyColormap.name = "Soundfield skycolor";
		}
		
		Global.loadingProgress = 1f;
		
		_isLoaded = true;
		
		// The handler runs after isLoaded is set, as the coroutine's last step.
		CallbackHandler(this);
		
		Debug.Log("Soundfield: " + title + " was loaded.");
	}
	
	public void Upgrade()
	{
		for(int i = 0; i < sounds.Count; i++) ((Sound)sounds[i]).Upgrade();
	}
	
	public static Soundfield LoadXml(string xml)
	{
		GreedyXmlSerializer s = new GreedyXmlSerializer();
		Soundfield soundfield = (Soundfield)s.Deserialize(xml);
		// Sounds saved before pitch existed have pitch 0, and Upgrade resets them to 1.
		soundfield.Upgrade();
		return soundfield;
	}
	
	public void Unload()
	{
		foreach(Sound sound in sounds) { sound.Unload(); }
		foreach(Photo photo in photos) { photo.Unload(); }
		
		// The map fields are not cleared. Unity's == treats destroyed textures as null, so a later
		// Load reads them again.
		GameObject.Destroy(heightmap);
		GameObject.Destroy(groundColormap);
		GameObject.Destroy(skyColormap);
	}
	
	public void MakeDirty() { _isDirty = true; }
	
	public void Open()
	{
		StudioManager.Open(this);
	}
	
	public void SaveXml()
	{
		try
		{
			GreedyXmlSerializer s = new GreedyXmlSerializer();
			
			// Always writes to the workspace copy, even when url is set. For a soundfield without
			// a url this is the same file as filePath. The dirty flag is cleared only after
			// Serialize returns.
			string soundfieldPath = StudioWorkspace.directoryPath + "/" + directoryName + "/" + DATA_DIRECTORY_NAME + "/" + "soundfield.xml";
			
			s.Serialize(this, soundfieldPath);
			
			_isDirty = false;
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}
	
	public static implicit operator bool(Soundfield s)
	{
		// Lets a Soundfield be tested like a bool: the result is true when the reference is not
		// null.
		return s != null;
	}
}
