/*
 * Tracks one source image of a soundfield and moves it through two coroutines run on a caller's
 * MonoBehaviour. Process deletes any earlier PNG, reads the source file and scales it down to at
 * most 775 pixels wide, keeping its aspect. It then saves the image as a PNG under the data photo
 * directory and frees the texture. Load reads that PNG back into texture and sets isLoaded. Both
 * methods return at once, so callers poll isLoaded and processingProgress. Fields marked XmlIgnore
 * hold runtime state only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml.Serialization;

public class Photo
{
	public const int MAX_WIDTH = 775;
	public static readonly string[] FORMATS = new string[] { "jpg", "JPG", "jpeg", "JPEG", "png", "PNG" };
	private string _fileName;
	protected DateTime _modifiedTime;
	[XmlIgnore] private bool _isLoaded;
	public Vect2 size;
	[XmlIgnore] private bool _isMarkedForProcessing;
	[XmlIgnore] private float _processingProgress;
	
	[XmlIgnore] public Texture2D texture;
	
	// Public methods
	public Photo() { }
	public Photo(string fileName) { _fileName = fileName; }
	
	
	// Public properties
	public string fileName { get { return _fileName; } }
	public string name { get { return System.IO.Path.GetFileNameWithoutExtension(_fileName); } }
	public DateTime modifiedTime { get { return _modifiedTime; } }
	public bool isMarkedForProcessing { get { return _isMarkedForProcessing; } }
	public float processingProgress { get { return _processingProgress; } }
	public bool isLoaded { get { return _isLoaded; } }
	
	
	public void Process(MonoBehaviour mono, string soundfieldDirectoryPath)
	{
		string dataDirectoryPath = soundfieldDirectoryPath + "/" + Soundfield.DATA_DIRECTORY_NAME;
		TrashProcessedFiles(dataDirectoryPath);
		mono.StartCoroutine(ProcessCoroutine(mono, soundfieldDirectoryPath, dataDirectoryPath));
	}
		
	private IEnumerator ProcessCoroutine(MonoBehaviour mono, string soundfieldDirectoryPath, string dataDirectoryPath)
	{	
		string originalPhotoPath = soundfieldDirectoryPath + "/" + fileName;
	
		WWW download = new WWW("file://" + originalPhotoPath);
		while(!download.isDone) {
			// Reading the source fills the first half of progress; the steps after it jump
			// progress to 0.75 and then 1.
			_processingProgress = download.progress * 0.5f;
			yield return 0;
		}

		// Each read of download.texture makes a new texture, so it is read once.
		Texture2D downloaded = download.texture;
		if(downloaded.width > MAX_WIDTH)
		{
			int targetWidth = MAX_WIDTH;
			// Example: a 1550 by 1000 image becomes 775 by 500. The int cast truncates any
			// fraction of the height.
			int targetHeight = (int)((float)downloaded.height / (float)downloaded.width * targetWidth);
			texture = Helpers.Texture.Scaled(downloaded, targetWidth, targetHeight);
			GameObject.Destroy(downloaded);
		} else 
		{
			texture = downloaded;
		}
		
		texture.name = name;
		
		_processingProgress = 0.75f;
		
		// Initializes this photo
		size = new Vect2(texture.width, texture.height);
		
		// Save
		Helpers.Texture.Save(texture, GetFilePath(dataDirectoryPath));
		
		_processingProgress = 1f;
		
		// Only the saved file is kept; Load later reads it back from disk.
		GameObject.Destroy(texture);
		texture = null;
		
		_isMarkedForProcessing = false;
	}
	
	public void Load(MonoBehaviour mono, string dataDirectoryPath, Progress loadProgress)
	{
		mono.StartCoroutine(LoadCoroutine(dataDirectoryPath, loadProgress));
	}
	
	private IEnumerator LoadCoroutine(string dataDirectoryPath, Progress loadProgress)
	{
		// A texture that is already present is kept, so a repeat Load only sets isLoaded.
		if(texture == null)
		{
			var downloadPrefix = Global.isStudio ? "file://" : string.Empty;
			var filePath = GetFilePath(dataDirectoryPath);
			
			WWW download = new WWW(downloadPrefix + filePath);		
			while(!download.isDone) {
				yield return 0;
			}
			
			texture = download.texture;
			texture.name = name;
		}
		
		_isLoaded = true;
	}
	
	public bool FileExists(string dataDirectoryPath)
	{
		return File.Exists(GetFilePath(dataDirectoryPath));
	}
	
	public void TrashProcessedFiles(string dataDirectoryPath)
	{
		if(FileExists(dataDirectoryPath)) 
			File.Delete(GetFilePath(dataDirectoryPath));
	}

	
	public string GetFilePath(string dataDirectoryPath)
	{
		var path = dataDirectoryPath + "/" + Soundfield.PHOTO_DIRECTORY_NAME + "/" + name + ".png";
		return (Global.isStudio) ? path : path.Replace(" ", "%20");
	}

	public void MarkForProcessing(DateTime newModifiedTime)
	{
		_modifiedTime = newModifiedTime;
		_isMarkedForProcessing = true;
	}
	
	public void MarkForReload()
	{
		Unload();
		_isLoaded = false;
	}
	
	public void Unload()
	{
		// The field is not cleared. Unity's == treats a destroyed texture as null, so a later
		// LoadCoroutine reads the file again.
		if(texture != null) GameObject.Destroy(texture);
	}

}
