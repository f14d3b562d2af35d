/*
 * Keeps the in-memory list of soundfields in step with the workspace folder next to the
 * application. Construction starts a synchronization coroutine on the StudioManager. That
 * coroutine reconciles soundfield folders, texture files, photos and sounds in one frame, counting
 * the files marked for processing. It then runs a processing coroutine for sounds and then one for
 * photos, polling their busy flags, loads any unloaded media of the active soundfield, and reports
 * back to the manager. The progress and message fields are shared by these coroutines and read
 * through properties, while save, rename, backup and export work directly on disk.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class StudioWorkspace
{
	public const string DIRECTORY_NAME = "Lydfelter";
	public const string BACKUP_DIRECTORY_NAME = "Backup";
	public const string EXPORT_DIRECTORY_NAME = "Eksport";
	public const int MAX_PHOTO_COUNT = 3;
	/// <summary>
	/// Texture files smaller than this many bytes are treated as corrupt by IsTextureFileValid and
	/// replaced with the clean map.
	/// </summary>
	private const int CORRUPT_TEXTURE_SIZE_THRESHOLD = 1000;

	private bool _isSynchronizing = false;
	private bool _isProcessingSounds = false;
	private bool _isProcessingPhotos = false;
	private bool _isLoadingSounds = false;

	/// <summary>
	/// Restarts at 0 for each processing stage, so during one synchronization it can run from 0 to
	/// 1 more than once.
	/// </summary>
	private float _synchronizationProgress = 0.0f; // 0-1
	private string _processingMessage = "starter...";

	public List<Soundfield> soundfields;
	private StudioManager manager;

	public StudioWorkspace(StudioManager manager)
	{
		this.manager = manager;

		soundfields = new List<Soundfield>();
		// Synchronization starts at once, so the manager must already be able to run coroutines
		// when the workspace is built.
		Synchronize();
	}

	// parametre -------------------------------------------

	public static string directoryPath // end in name for  ~/directory folder
	{
		get { return StudioManager.applicationPath + "/" + DIRECTORY_NAME; }
	}

	// end in name for backup of ~/directory folder
	public static string backupDirectoryPath
	{
		get { return StudioManager.applicationPath + "/" + BACKUP_DIRECTORY_NAME; }
	}

	// end in name for export of for upload
	public static string exportDirectoryPath
	{
		get { return StudioManager.applicationPath + "/" + EXPORT_DIRECTORY_NAME; }
	}

	public bool isSynchronizing
	{
		get { return _isSynchronizing; }
	}

	public float synchronizationProgress
	{
		get { return _synchronizationProgress; }
	}

	public int synchronizationProgressPercentage
	{
		// The cast truncates: 0.999 gives 99, and only exactly 1.0 gives 100.
		get { return (int)(_synchronizationProgress * 100.0f); }
	}

	public string processingMessage
	{
		get { return _processingMessage; }
	}

	// metoder ---------------------------------------------

	public void SaveAll()
	{
		try
		{
			foreach(Soundfield soundfield in soundfields)
			{
				// Only soundfields that are loaded or dirty are written, and each texture is saved
				// only when it exists in memory.
				if(soundfield.isLoaded || soundfield.isDirty)
				{
					Debug.Log("Workspace: saving " + soundfield.title);
					soundfield.SaveXml();

					if(soundfield.heightmap != null)
						Helpers.Texture.Save(soundfield.heightmap, soundfield.heightmapFilePath);

					if(soundfield.groundColormap != null)
						Helpers.Texture.Save(soundfield.groundColormap, soundfield.groundColormapFilePath);

					if(soundfield.skyColormap != null)
						Helpers.Texture.Save(soundfield.skyColormap, soundfield.skyColormapFilePath);
				}
			}
		}
		catch (System.Exception e)
		{
			throw e;
		}
	}

	public void Synchronize()
	{
		// Set before the coroutine starts, and cleared only at the end of SynchronizationProcess.
		_isSynchronizing = true;
		manager.StartCoroutine(SynchronizationProcess());
	}

	private IEnumerator SynchronizationProcess()
	{
		// Snapshot of the active soundfield's sound count, so the number added can be reported at
		// the end; 0 when none is active.
		int soundsBefore = Global.isSoundfieldLoaded ? Global.activeSoundfield.sounds.Count : 0;
		_synchronizationProgress = 0.0f;

		// No yield occurs between these four scans, so all of them finish in one frame.
		// Soundfields must be listed first, because the texture, photo and sound scans iterate
		// that list.
		SynchSoundfields();
		_synchronizationProgress = 0.3f;
		SynchTextures();
		_synchronizationProgress = 0.4f;
		int dirtyPhotoCount = SyncPhotos();
		_synchronizationProgress = 0.6f;
		int dirtySoundCount = SynchSounds();
		_synchronizationProgress = 1.0f;

		if(dirtySoundCount > 0)
		{
			// Sounds are processed before photos. Each wait loop checks the busy flag once per
			// frame until the processing coroutine clears it.
			manager.StartCoroutine(ProcessSounds(dirtySoundCount));
			while(_isProcessingSounds)
				yield return 0;
		}

		if(dirtyPhotoCount > 0)
		{
			manager.StartCoroutine(ProcessPhotos(dirtyPhotoCount));
			while(_isProcessingPhotos)
				yield return 0;
		}

		// Only the active soundfield's sounds and photos are loaded here, one at a time, with each
		// load awaited before the next starts.
		if(Global.activeSoundfield)
		{
			for(int i=0; i<Global.activeSoundfield.sounds.Count; i++)
			{
				Sound sound = Global.activeSoundfield.sounds[i] as Sound;
				
				if(!sound.isLoaded)
				{
					sound.Load(manager, Global.activeSoundfield.dataDirectoryPath, new Progress("sound"));
					while(!sound.isLoaded)
						yield return 0;
					
					WaveRenderer renderer = new WaveRenderer(Studio.WAVEFORM_WIDTH,Studio.WAVEFORM_HEIGHT);
					// The waveform is rendered from the animation buffer before Normalize and
					// SlopeDown change it.
					Texture2D[] waves = renderer.Render (new FloatBuffer[]{sound.animation});
					sound.waveform = waves[0];
					sound.waveform.name = "wave " + sound.name;
					
					sound.animation.Normalize();
					sound.animation.SlopeDown();
					
					StudioManager.OnSoundAdded(sound);
				}
			}
		}

		if(Global.activeSoundfield)
		{
			for(int i=0; i<Global.activeSoundfield.photos.Count; i++)
			{
				Photo photo = Global.activeSoundfield.photos[i] as Photo;
				
				if(!photo.isLoaded)
				{
					// A photo that is not loaded but still holds a texture is unloaded and
					// announced as deleted, then loaded and announced as added again.
					bool reload = (photo.texture != null);
					
					if(reload)
					{	// if a photo is loaded, but the file is deleted...
						photo.Unload();
						StudioManager.OnPhotoDeleted(photo);
					}
					
					photo.Load(manager, Global.activeSoundfield.dataDirectoryPath, new Progress("photo"));
					while(!photo.isLoaded)
						yield return 0;
					
					StudioManager.OnPhotoAdded(photo);
				}
			}
		}

		yield return 0; // wait for photo delete or soundfield synch message before announcing done


		// For example, 4 sounds before and 6 after gives 2. If no soundfield is active by now, the
		// result is 0.
		int soundsAddedToActiveSoundfield = Global.isSoundfieldLoaded ? Global.activeSoundfield.sounds.Count - soundsBefore : 0;
		_isSynchronizing = false;
		bool didWeProcessAnySounds = dirtySoundCount > 0;
		manager.OnDoneSynchronizing(didWeProcessAnySounds, soundsAddedToActiveSoundfield);
	}

	/// <summary>
	/// Folder names are converted with UTF8ToASCII and the folders renamed to match. A valid
	/// soundfield.xml is loaded, and renames made outside the program or during this session are
	/// detected. A folder without valid xml gets a new soundfield, and registered soundfields whose
	/// folder is gone are removed.
	/// </summary>
	private void SynchSoundfields()
	{
		// Add soundfields from directories to internal list
		string[] soundfieldNames = RetrieveSoundfieldDirectoryNames();

		// A missing or empty workspace folder yields no names. A folder titled with the translated
		// "Untitled" is then created, and CreateDirectory also creates the missing workspace
		// folder along the way.
		if(soundfieldNames.Length == 0)
		{	// Workspace must always contain a soundfield
			string title = Translator.Get("Untitled");
			Directory.CreateDirectory(directoryPath + "/" + title);
			soundfieldNames = new string[]{ title };
		}
		
		for(int i = 0; i < soundfieldNames.Length; i++)
		{	// first make sure the file is ascii safe
			string newName = Helpers.Text.UTF8ToASCII(soundfieldNames[i]);
			if(newName != soundfieldNames[i])
			{	// with the risk of ending up with the same ascii safe name for two different folders, but let's hope not
				Helpers.Directory.Move(directoryPath+"/"+soundfieldNames[i], directoryPath+"/"+newName);
				soundfieldNames[i] = newName;
			}
			
			// then check
			Soundfield soundfield = null;
			// Each soundfield keeps its metadata in _data/soundfield.xml inside its own folder.
			string path = directoryPath+"/"+soundfieldNames[i]+"/_data";
			string xmlPath = path + "/soundfield.xml";
			bool isValidSoundfield = false;
			
			if( File.Exists(xmlPath) )
			{
				StreamReader stream = new StreamReader(xmlPath);
				string xml = stream.ReadToEnd();
				stream.Close();
				soundfield = Soundfield.LoadXml(xml);
				
				// A null result from LoadXml counts as invalid, so the folder is handled like a
				// new one below and its xml is written afresh.
				if(soundfield != null)
					isValidSoundfield = true;
			}
			
			if(isValidSoundfield)
			{	
				// detect if it was renamed by another program

				string oldTitle = soundfield.title;

				// The folder name wins over the title stored in the xml.
				if(oldTitle != soundfieldNames[i])
				{
					soundfield.title = soundfieldNames[i];
					Debug.Log("A soundfield titled '" + oldTitle + "' was renamed to '" + soundfield.title + "' since last session");
				}


				// check if we already know it from this session. That means it was probably renamed from the studio

				Soundfield registeredSoundfield = FindRegisteredSoundfield(oldTitle);

				// The lookup uses the title from the xml. If a registered soundfield matches it
				// but now has a different title, that registered object takes the folder name and
				// the studio is told. The freshly loaded object is then dropped.
				if(registeredSoundfield != null)
				{
					if(registeredSoundfield.title != soundfield.title)
					{	// then update the studio, as it was renamed from this program
						registeredSoundfield.title = soundfield.title;
						StudioManager.studio.OnSoundfieldRenamed(registeredSoundfield);
						Debug.Log("A soundfield titled '" + oldTitle + "' was renamed to '" + soundfield.title + "' during runtime");
					}
				}
				else
				{	// if not, then it is likely to be new
					// An unknown title adds the loaded object to the list. The studio is only told
					// when one exists.
					soundfields.Add(soundfield);
					
					if(StudioManager.studio != null)
						StudioManager.studio.OnSoundfieldAdded(soundfield);

					Debug.Log("Workspace: a saved soundfield titled '" + soundfield.title + "' was detected in the workspace folder");
				}
			}
			else
			{
				// A _data folder is created if needed and the new soundfield is saved at once, so
				// the next synchronization finds valid xml.
				if( ! Directory.Exists(path))
					Directory.CreateDirectory(path);

				soundfield = new Soundfield(soundfieldNames[i]);
				soundfield.SaveXml();
				soundfields.Add(soundfield);
				
				if(StudioManager.studio != null)
					StudioManager.studio.OnSoundfieldAdded(soundfield);
				
				Debug.Log("A soundfield titled '" + soundfield.title + "' was created in the workspace folder");
			}
		}


		// check if anything is missing

		List<Soundfield> deleted = new List<Soundfield>();

		// Any registered soundfield whose title matches no folder name is removed. Removals are
		// collected in a second list because the list cannot change while foreach walks it.
		foreach(Soundfield existingSoundfield in soundfields)
		{
			bool folderExists = false;

			foreach(string soundfieldName in soundfieldNames)
			{	
				if(existingSoundfield.title == soundfieldName)
				{
					folderExists = true;
					break;
				}
			}
			
			if( ! folderExists)
			{
				deleted.Add(existingSoundfield);
				StudioManager.OnSoundfieldDeleted(existingSoundfield);
				Debug.Log("A soundfield titled '" + existingSoundfield.title + "' was deleted or removed from the workspace");
			}
		}

		foreach(Soundfield soundfield in deleted)
		{
			soundfields.Remove(soundfield);
		}

		// in case the verified workspace loaded a new one, relink relations in the verified workspace
		foreach(Soundfield soundfield in soundfields)
		{
			foreach(Sound sound in soundfield.sounds)
			{
				sound.soundfield = soundfield;
			}
		}
	}

	private Soundfield FindRegisteredSoundfield(string title)
	{
		// Returns the first soundfield with that exact title, or null.
		return (soundfields.Find(delegate(Soundfield soundfield)
		{
			return soundfield.title == title;
		}));
	}

	/// <summary>
	/// Each missing or undersized heightmap, ground colormap or sky colormap file is overwritten
	/// with the clean map. The in-memory copy is replaced only for the soundfield whose title
	/// equals the recent title while no soundfield is active.
	/// </summary>
	private void SynchTextures()
	{
		foreach(Soundfield soundfield in soundfields)
		{
			if( ! Directory.Exists(soundfield.textureDirectoryPath))
				Directory.CreateDirectory(soundfield.textureDirectoryPath);
			
			if( ! IsTextureFileValid(soundfield.heightmapFilePath))
			{
				Helpers.Texture.Save(StudioManager.cleanMapTexture, soundfield.heightmapFilePath);

				if(soundfield.title == StudioManager.recentSoundfieldTitle && Global.activeSoundfield == null)
					soundfield.heightmap = Helpers.Texture.Copy(StudioManager.cleanMapTexture);
			}
			
			if( ! IsTextureFileValid(soundfield.groundColormapFilePath))
			{
				Helpers.Texture.Save(StudioManager.cleanMapTexture, soundfield.groundColormapFilePath);

				if(soundfield.title == StudioManager.recentSoundfieldTitle && Global.activeSoundfield == null)
					soundfield.groundColormap = Helpers.Texture.Copy(StudioManager.cleanMapTexture);
			}
			
			if( ! IsTextureFileValid(soundfield.skyColormapFilePath))
			{
				Helpers.Texture.Save(StudioManager.cleanMapTexture, soundfield.skyColormapFilePath);

				if(soundfield.title == StudioManager.recentSoundfieldTitle && Global.activeSoundfield == null)
					soundfield.skyColormap = Helpers.Texture.Copy(StudioManager.cleanMapTexture);
			}
		}
	}

	/// <summary>
	/// For example, a 999-byte file is invalid and a 1000-byte file is valid.
	/// </summary>
	private bool IsTextureFileValid(string filePath)
	{
		if( ! File.Exists(filePath))
			return false;

		FileInfo info = new FileInfo(filePath);
		
		if(info.Length < CORRUPT_TEXTURE_SIZE_THRESHOLD)
			return false;

		return true;
	}

	/// <summary>
	/// For each soundfield, sound files are listed from its folder and all subfolders, and their
	/// names are converted to ASCII. Sounds whose file is gone are dropped, and new or changed ones
	/// are marked for processing. Returns the number marked, which ProcessSounds uses as its
	/// divisor.
	/// </summary>
	private int SynchSounds()
	{
		int markedCount = 0;
		
		foreach(Soundfield soundfield in soundfields)
		{
			bool isActiveSoundfield = soundfield == Global.activeSoundfield;

			if( ! Directory.Exists(soundfield.soundDirectoryPath))
				Directory.CreateDirectory(soundfield.soundDirectoryPath);

			// Get sound filenames in directory
			bool searchSubdirectories = true;
			string[] paths = Helpers.Directory.GetFiles(soundfield.directoryPath, Sound.FORMATS, searchSubdirectories);
			// A copy, since the renamed paths are written back into the array given.
			string[] asciiSafePaths = EnsureASCIISafeFileNames((string[])paths.Clone());

			// Rename sounds if any file names were not ascii-safe
			for(int i=0; i<asciiSafePaths.Length; i++)
			{
				foreach(Sound sound in soundfield.sounds)
				{
					// paths and asciiSafePaths share indexes, so a sound stored under the old file
					// name is pointed at the renamed file. When a rename failed, both entries are
					// equal and the sound is left as is.
					if(paths[i] != asciiSafePaths[i] && sound.fileName == Path.GetFileName(paths[i]))
					{
						sound.SetFileName(Path.GetFileName(asciiSafePaths[i]));
					}
				}
			}

			paths = asciiSafePaths;

			// Look for sounds that have been deleted or given a new name
			for(int i=soundfield.sounds.Count-1; i>=0; i--)
			{
				Sound sound = soundfield.sounds[i] as Sound;
				// Matching uses the file name alone, so files with the same name in different
				// subfolders match the same sound.
				bool notFound = ! System.Array.Exists(paths, delegate(string element) { return Path.GetFileName(element) == sound.fileName; } );

				if(notFound)
				{
					sound.TrashProcessedFiles( soundfield.dataDirectoryPath );
					if(isActiveSoundfield) StudioManager.OnSoundDeleted(sound);

					Debug.Log("Workspace: " + sound.fileName + " is missing from " + soundfield.title + " and will be forgotten");
					sound.Unload();
					soundfield.sounds.Remove(soundfield.sounds[i]);
					soundfield.MakeDirty();
				}
			}

			// Look for new sounds
			for(int i=0; i<paths.Length; i++)
			{
				string fileName = Path.GetFileName(paths[i]);
				System.DateTime fileModifiedTime = new FileInfo(paths[i]).LastWriteTime;
				Sound newSound = null;

				foreach(Sound sound in soundfield.sounds)
				{
					if(sound.fileName == fileName)
					{
						newSound = sound;
						break;
					}
				}

				if(newSound != null)
				{	// a sound found with that name - check if it needs (re)processing
					// Times are compared as ToString text, so differences finer than that text are
					// ignored. A sound is also reprocessed when its ogg output is missing, but
					// only a changed time also calls MarkForReload.
					bool reconvert = (fileModifiedTime.ToString() != newSound.modifiedTime.ToString() || !newSound.OggFileExists(soundfield.dataDirectoryPath));

					if(reconvert)
					{
						if(fileModifiedTime.ToString() != newSound.modifiedTime.ToString())
						{
							Debug.Log("Workspace: " + newSound.fileName + " was modified and will be reloaded");
							newSound.MarkForReload();
						}

						newSound.MarkForProcessing(newModifiedTime:fileModifiedTime);
						markedCount ++;
					}
				}
				else
				{	// no sound with our name was found. Must be completely or other format file
					// A file name with no matching sound gets a new sound, and the soundfield is
					// marked dirty so the addition is saved.
					Sound sound = new Sound(fileName, soundfield);
					soundfield.sounds.Add(sound);
					sound.MarkForProcessing(newModifiedTime:fileModifiedTime);
					markedCount ++;

					soundfield.MakeDirty();
				}
			}
		}

		return markedCount;
	}

	/// <summary>
	/// Works like SynchSounds, except that the renamed paths are written back into the same array,
	/// and new photos are capped at MAX_PHOTO_COUNT per soundfield.
	/// </summary>
	public int SyncPhotos()
	{
		int markedCount = 0;

		foreach(Soundfield soundfield in soundfields)
		{
			bool isActiveSoundfield = soundfield == Global.activeSoundfield;

			if( ! Directory.Exists(soundfield.photoDirectoryPath))
				Directory.CreateDirectory(soundfield.photoDirectoryPath);

			// Get photo filenames in directory
			bool searchSubdirectories = true;
			string[] paths = Helpers.Directory.GetFiles(soundfield.directoryPath, Photo.FORMATS, searchSubdirectories);
			paths = EnsureASCIISafeFileNames(paths);

			// Look for photos that have been deleted or given a new name
			for(int i=soundfield.photos.Count-1; i>=0; i--)
			{
				Photo photo = soundfield.photos[i] as Photo;
				bool notFound = ! System.Array.Exists(paths, delegate(string element) { return Path.GetFileName(element)==photo.fileName; } );
				
				if(notFound)
				{
					photo.TrashProcessedFiles( soundfield.dataDirectoryPath );
					if(isActiveSoundfield) StudioManager.OnPhotoDeleted(photo);
					
					Debug.Log("Workspace: " + photo.fileName + " is missing from " + soundfield.title + " and will be forgotten");
					photo.Unload();
					soundfield.photos.Remove(soundfield.photos[i]);
					soundfield.MakeDirty();
				}
			}

			// Look for new photos
			for(int i=0; i<paths.Length; i++)
			{
				string fileName = Path.GetFileName(paths[i]);
				System.DateTime fileModifiedTime = new FileInfo(paths[i]).LastWriteTime;
				Photo newPhoto = null;
				
				foreach(Photo photo in soundfield.photos)
				{
					if(photo.fileName == fileName)
					{
						newPhoto = photo;
						break;
					}
				}
				
				if(newPhoto != null)
				{	// a photo was found with that name - check if it needs (re)processing
					bool reconvert = (fileModifiedTime.ToString() != newPhoto.modifiedTime.ToString() || !newPhoto.FileExists(soundfield.dataDirectoryPath));

					if(reconvert)
					{
						if(fileModifiedTime.ToString() != newPhoto.modifiedTime.ToString())
						{
							Debug.Log("Workspace: " + newPhoto.fileName + " was modified and will be reloaded");
							newPhoto.MarkForReload();
						}
						
						newPhoto.MarkForProcessing(newModifiedTime:fileModifiedTime);
						markedCount ++;
					}
				}
				else
				if(soundfield.photos.Count < MAX_PHOTO_COUNT)
				{	// no photo with our name was found. Must be completely or other format file
					// we also need to check how many photos already exist, since Soundfield sets a limit
					Photo photo = new Photo(fileName);
					soundfield.photos.Add(photo);
					photo.MarkForProcessing(newModifiedTime:fileModifiedTime);
					markedCount ++;
					
					soundfield.MakeDirty();
				}
			}
		}

		return markedCount;
	}

	/// <summary>
	/// The caller only starts this with a count above zero, so the division is defined. For
	/// example, with 4 marked sounds progressPart is 0.25, and while the second sound is half done
	/// progress reads 1/4 + 0.5 × 0.25 = 0.375.
	/// </summary>
	private IEnumerator ProcessSounds(int markedCount)
	{
		_isProcessingSounds = true;
		_synchronizationProgress = 0.0f;
		int processedCount = 0;
		float progressPart = 1.0f / (float)markedCount;
		
		foreach(Soundfield soundfield in soundfields)
		{
			for(int i=soundfield.sounds.Count-1; i>=0; i--)
			{
				Sound sound = soundfield.sounds[i] as Sound;
				
				if(sound.isMarkedForProcessing)
				{
					sound.Process(manager, soundfield.directoryPath);
					
					// Waits frame by frame until the sound's marked flag is cleared.
					while(sound.isMarkedForProcessing)
					{
						_synchronizationProgress = (float)processedCount / (float)markedCount + sound.processingProgress * progressPart;
						yield return 0;
					}
					
					processedCount ++;
					// The message names each sound after it finishes.
					_processingMessage = "konverterer " + sound.name;
					_synchronizationProgress = (float)processedCount / (float)markedCount;
				}
			}
		}

		_isProcessingSounds = false;
	}

	/// <summary>
	/// Uses the same progress scheme as ProcessSounds. Photos are walked with foreach, so a
	/// soundfield's photo list must not change while this runs.
	/// </summary>
	private IEnumerator ProcessPhotos(int markedCount)
	{
		_isProcessingPhotos = true;
		_synchronizationProgress = 0.0f;
		int processedCount = 0;
		float progressPart = 1.0f / (float)markedCount;

		foreach(Soundfield soundfield in soundfields)
		{
			foreach(Photo photo in soundfield.photos)
			{		
				if(photo.isMarkedForProcessing)
				{
					photo.Process(manager, soundfield.directoryPath);
					
					while(photo.isMarkedForProcessing)
					{
						_synchronizationProgress = (float)processedCount / (float)markedCount + photo.processingProgress * progressPart;
						yield return 0;
					}
					
					processedCount ++;
					_processingMessage = "henter " + photo.name;
					_synchronizationProgress = (float)processedCount / (float)markedCount;
				}
			}
		}
		
		_isProcessingPhotos = false;
	}

	/// <summary>
	/// Returns bare folder names, not full paths. A missing workspace folder gives an empty array,
	/// which makes SynchSoundfields create it.
	/// </summary>
	private string[] RetrieveSoundfieldDirectoryNames()
	{
		if( ! Directory.Exists(directoryPath))
		{
			Debug.Log("Workspace folder is missing at: " + directoryPath);
			return new string[0];
		}
		
		string[] directories = Directory.GetDirectories(directoryPath);
		
		for(int i=0; i<directories.Length; i++)
			directories[i] = Path.GetFileName(directories[i]);
		
		return directories;
	}

	/// <summary>
	/// The title is first converted to ASCII; if the result equals the current title, nothing
	/// happens. Directory.Move throws if the target exists, leaving the title unchanged. The xml is
	/// not rewritten here; the next synchronization takes the title from the folder name.
	/// </summary>
	public void RenameSoundfield(Soundfield soundfield, string newTitle)
	{
		newTitle = Helpers.Text.UTF8ToASCII(newTitle);
		
		if(newTitle != soundfield.title)
		{
			string from = directoryPath + "/" + soundfield.directoryName;
			string to = directoryPath + "/" + newTitle;
			Directory.Move(from, to);
			
			soundfield.title = newTitle;
		}
	}

	/// <summary>
	/// Everything is saved first, so the archive holds current data. The soundfield's data folder
	/// is zipped to the export folder under its title plus DateTimeCode. Failures become popups,
	/// with a dedicated message for access errors.
	/// </summary>
	public void ExportSoundfieldForUpload(Soundfield soundfield)
	{
		try
		{
			SaveAll();
			
			if( ! Directory.Exists(exportDirectoryPath))
				Directory.CreateDirectory(exportDirectoryPath);
			
			string destination = exportDirectoryPath + "/" + soundfield.title + " (" + DateTimeCode() + ")";
			Zip.Compress(soundfield.dataDirectoryPath, destination);
			
			StudioManager.studio.DisplayPopupNotification(Translator.Get("Soundfield exported"), Translator.Get("Find it in the 'Export' folder next to the application."));
		}
		catch (System.Exception e)
		{
			if(e is System.UnauthorizedAccessException)
				StudioManager.studio.DisplayPopupNotification(Translator.Get("Export failed"), Translator.Get("Ensure that you have read and write access to all SoundField files."));
			else
				StudioManager.studio.DisplayPopupNotification(Translator.Get("Export failed"), e.Message);
		}
	}

	/// <summary>
	/// Unlike export, this copies the whole soundfield folder uncompressed, under its title plus
	/// DateTimeCode.
	/// </summary>
	public void BackupSoundfield(Soundfield soundfield)
	{
		try
		{
			SaveAll();
			
			if( ! Directory.Exists(backupDirectoryPath))
				Directory.CreateDirectory(backupDirectoryPath);
			
			string destination = backupDirectoryPath + "/" + soundfield.title + " (" + DateTimeCode() + ")";
			Helpers.Directory.Copy(soundfield.directoryPath, destination);
			
			StudioManager.studio.DisplayPopupNotification(Translator.Get("Soundfield backed up"), Translator.Get("Find it in the 'Backup' folder next to the application."));
		}
		catch (System.Exception e)
		{
			if(e is System.UnauthorizedAccessException)
				StudioManager.studio.DisplayPopupNotification(Translator.Get("Backup failed"), Translator.Get("Ensure that you have read and write access to all SoundField files."));
			else
				StudioManager.studio.DisplayPopupNotification(Translator.Get("Backup failed"), e.Message);
		}
	}

	/// <summary>
	/// Gives yyMMdd_HHmmss from one Now read.
	/// </summary>
	public static string DateTimeCode()
	{
		// Year-first digits make backup and export names sort by time.
		return DateTime.Now.ToString("yyMMdd_HHmmss");
	}

	/// <summary>
	/// Each file whose name changes under UTF8ToASCII is moved, and its new path is written into
	/// the same array, which is returned. Callers that need the old paths must pass a copy. A
	/// failed move is logged and its original path kept.
	/// </summary>
	public static string[] EnsureASCIISafeFileNames(string[] filePaths)
	{
		string filesString = string.Empty;

		for(int i=0; i<filePaths.Length; i++)
		{
			// Backslashes are converted so that LastIndexOf('/') finds the folder part of Windows
			// paths as well.
			string slashPath = filePaths[i].Replace("\\","/");
			string directoryPath = slashPath.Substring(0, slashPath.LastIndexOf('/'));
			string name = Path.GetFileName(filePaths[i]);
			string asciiSafeName = Helpers.Text.UTF8ToASCII(name);
			string newPath = directoryPath + "/" + asciiSafeName;

			if(name != asciiSafeName)
			{
				try
				{
					File.Move(filePaths[i], newPath);
					filePaths[i] = newPath;
				}
				catch(System.Exception exception)
				{
					Debug.LogWarning("Workspace: failed to ensure ascii-safe file name:\n" + filePaths[i] + "\n" + exception);
				}
			}

			filesString = filesString + asciiSafeName + "\n";
		}

		return filePaths;
	}
}
