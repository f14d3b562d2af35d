/*
 * Models one sound placed in a soundfield: its source file, a random normalized position and
 * radius, volume, pitch and pause settings, plus runtime audio data. Process deletes any earlier
 * Ogg file, then runs an external encoder through StudioManager.terminal and polls until the
 * process ends. Load reads the Ogg clip back and waits for its audio data. It then averages
 * absolute sample values into an amplitude envelope that GetAmplitudeAtTime reads by playback
 * position. Both coroutines run on the caller's MonoBehaviour and report through isLoaded,
 * processingProgress and the passed Progress.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class Sound
{
	/// <summary>
	/// Sets the envelope rate: Load bins samples by the clip frequency divided by this value.
	/// </summary>
	public const int ANIMATION_SAMPLERATE = 60;
	// We need a minimum value (greater than zero, as zero is used as a flag for existing sounds before the use of pitch was introduced).
	public const float MIN_PITCH = 0.1f;
	public const float MAX_PITCH = 2f;
	
	public const float MIN_NORMALIZED_RADIUS = 0.08f;
	
	public const float MAX_PAUSE = 10f;
	
	private const float DEFAULT_NORMALIZED_RADIUS = 0.5f;
		
	public static readonly string[] FORMATS = new string[] { "wav", "Wav", "WAV", "wave", "Wave", "WAVE", "aif", "Aif", "AIF", "aiff", "Aiff", "AIFF" };
	
	private string _fileName;
	protected DateTime _modifiedTime;
	[XmlIgnore] private bool _isLoaded;
	private float _volume = 1f;
	private Vect2 _position;
	private float _pitch = 1f;
	private float _radius;
	
	[XmlIgnore] public Soundfield soundfield;
	
	[XmlIgnore] private AudioClip _clip;
	[XmlIgnore] public FloatBuffer animation;
	[XmlIgnore] public Texture2D waveform;
	[XmlIgnore] private string _durationString;
	
	[XmlIgnore] private bool _isMarkedForProcessing;
	[XmlIgnore] private float _processingProgress;
	
	public bool usingPause = false;

	public float minPause = 0f;

	public float maxPause = 0f;
	
	// Public methods
	public Sound(string fileName) 
	{ 
		Debug.Log(fileName);
		_fileName = fileName;
		Init();
	}
	
	public Sound(string fileName, Soundfield soundfield) 
	{
		_fileName = fileName;
		this.soundfield = soundfield;
		Init();
	}
	
	/// <summary>
	/// This parameterless constructor skips Init, so the radius stays 0 and pitch keeps its
	/// initializer value of 1 until the fields are filled in.
	/// </summary>
	public Sound() { }
	
	private void Init()
	{
		_position = new Vect2(UnityEngine.Random.insideUnitCircle);
		
		// Maps each axis of the unit-circle point from -1..1 into 0.1..0.9, which keeps new sounds
		// away from the field's edges. For example, x = 0 becomes 0.5.
		_position.x = InterpolationHelper.Map(-1f, 1f, 0.1f, 0.9f, _position.x);
		_position.y = InterpolationHelper.Map(-1f, 1f, 0.1f, 0.9f, _position.y);
		
		_radius = DEFAULT_NORMALIZED_RADIUS;
	}
	
	public void Upgrade()
	{
		if(_pitch == 0f) _pitch = 1f;
	}
	
	public float GetAmplitudeAtTime(float time)
	{
		// Example: at 1.5 s into a 3 s clip the interpolator is 0.5, the envelope's midpoint. This
		// needs a loaded clip, since duration is 0 without one.
		float interpolator = time / duration;
		return animation.GetInterpolated(interpolator);
	}
	
	public string GetTruncatedName(int charLength)
	{
		return Helpers.Text.Truncate(Helpers.Text.ASCIIToUTF8(name), charLength);
	}
	
	// Public properties
	public bool isLoaded { get { return _isLoaded; } }
	public bool isValid { get { return (clip == null) ? false : (clip.loadState == AudioDataLoadState.Loaded); } }
	
	public string fileName { get { return _fileName; } }
	public string name { get { return System.IO.Path.GetFileNameWithoutExtension(_fileName); } }
	
	public float volume
	{
		get { return _volume; }
		set { _volume = value; }
	}
		
	public string suffix { get { return System.IO.Path.GetExtension(_fileName); } }
	
	public DateTime modifiedTime { get { return _modifiedTime; } }
	public bool isMarkedForProcessing { get { return _isMarkedForProcessing; } }
	public float processingProgress { get { return _processingProgress; } }
	
	public AudioClip clip { get { return _clip; } }
	public float duration { get { return (clip == null) ? 0 : _clip.length; } }
	public string durationString { get { return _durationString; } }
	/// <summary>
	/// Returns 0 before Load has built the envelope, because the default struct has null values.
	/// </summary>
	public int animationSampleCount { get { return !animation.isSet ? 0 : animation.Length; } }
	
	public float pitch 
	{
		get{return _pitch;}
		set{_pitch = value;}
	}
	
	public Vect2 normalizedPosition 
	{
		get { return _position; }
		set { _position = value; }
	}
	
	public float normalizedRadius
	{
		get { return _radius; }
		set { _radius = value; }
	}

	public float normalizedDiameter
	{
		get { return _radius * 2; }
		set { _radius = value * 0.5f; }
	}
	
	public int channelCount
	{
		get
		{
			if(_clip == null) return 0;
			return _clip.channels;
		}
	}
	

	
	public void Load(MonoBehaviour mono, string dataDirectoryPath, Progress loadProgress)
	{
		mono.StartCoroutine(LoadCoroutine(dataDirectoryPath, loadProgress));
	}
	
	private IEnumerator LoadCoroutine(string dataDirectoryPath, Progress loadProgress)
	{
		string downloadPrefix = Global.isStudio ? "file://" : string.Empty;
		string url = downloadPrefix + GetOggFilePath(dataDirectoryPath);
		
		WWW download = new WWW(url);
				
		while(!download.isDone) 
		{
			// The download fills only the first half of the Progress; this method never raises it
			// past 0.5.
			loadProgress.interpolator = download.progress * 0.5f;
			
			yield return 0;
		}
		
		// Asks for a non-3D, non-streaming Ogg Vorbis clip. Its data may still be loading, so
		// loadState is polled below.
		_clip = download.GetAudioClip(false, false, AudioType.OGGVORBIS);
		download.Dispose();
		_clip.name = name;
		
		// Formats the duration with one decimal; for example, 12.34 s becomes "12.3".
		_durationString = string.Format("{0:F1}", _clip.length);

		while(_clip.loadState != AudioDataLoadState.Loaded)
		{
			// A clip that failed to load has no samples; its animation is one silent value.
			if(_clip.loadState == AudioDataLoadState.Failed)
			{
				animation = new FloatBuffer(new float[1], ANIMATION_SAMPLERATE);
				_isLoaded = true;
				yield break;
			}
			yield return 0;
		}
		
		// The samples of all channels are interleaved, so each bin mixes the channels.
		float[] audiodata = new float[clip.samples * clip.channels];
		clip.GetData(audiodata, 0);
		
		// Example: a 44100 Hz clip gives bins of 735 samples, and 10 s of stereo audio (882000
		// floats) gives 1200 values. GetAmplitudeAtTime maps by fraction of duration, so the count
		// need not equal 60 per second. Samples left over after the last full bin are dropped.
		int sampleBinSize = Mathf.FloorToInt(clip.frequency / (float)ANIMATION_SAMPLERATE);
		int floatListSize = Mathf.FloorToInt((float)audiodata.Length / (float)sampleBinSize);
		float[] floatArray = new float[floatListSize];
			
		int sampleIndex = 0;
		
		for(int i = 0; i < floatArray.Length; i++)
		{
			for(int j = 0; j < sampleBinSize; j++)
			{
				// Summing absolute values and dividing by the bin size gives a non-negative mean
				// amplitude per bin.
				floatArray[i] += Mathf.Abs(audiodata[sampleIndex++]);
			}
			floatArray[i] /= (float)sampleBinSize;
		}
		
		animation = new FloatBuffer(floatArray, ANIMATION_SAMPLERATE);
		
		_isLoaded = true;
		
		yield return 0;
	}
	
	public bool OggFileExists(string dataDirectoryPath)
	{
		return File.Exists(GetOggFilePath(dataDirectoryPath));
	}
			
	public string GetOggFilePath(string dataDirectoryPath)
	{
		var path = dataDirectoryPath + "/" + Soundfield.SOUND_DIRECTORY_NAME + "/" + name + ".ogg";
		// Outside the studio the path is used as a URL, so spaces are escaped as %20.
		return (Global.isStudio) ? path : path.Replace(" ", "%20");
	}
	
	public void Unload()
	{
		if(_clip != null) GameObject.Destroy(_clip);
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

	public void Process(MonoBehaviour mono, string soundfieldDirectoryPath)
	{
		string dataDirectoryPath = soundfieldDirectoryPath + "/" + Soundfield.DATA_DIRECTORY_NAME;
	
		TrashProcessedFiles(dataDirectoryPath);
		mono.StartCoroutine(ProcessCoroutine(mono, soundfieldDirectoryPath, dataDirectoryPath));
	}
	
	public void TrashProcessedFiles(string dataDirectoryPath)
	{
		if(OggFileExists(dataDirectoryPath)) 
			File.Delete(GetOggFilePath(dataDirectoryPath));
	}
	
	private IEnumerator ProcessCoroutine(MonoBehaviour mono, string soundfieldDirectoryPath, string dataDirectoryPath)
	{
		//IN THIS METHOD:
		// New/updated sounds are oggenc'd
		
		Debug.Log("Sound: starting oggenc: " + name);
		
		_processingProgress = 0;
		
		// Name of the executable program that we want to run
		string appPath = StudioManager.externalsDirectoryPath;
		
		// On Windows the encoder path is wrapped in quotes so that spaces in it survive the
		// command line.
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			appPath += "/oggenc2.exe";
			appPath = "\"" + appPath + "\"";
		}
		else
		{
			appPath += "/oggenc";
		}
		
		string originalFilePath = soundfieldDirectoryPath + "/" + fileName;
		string targetFilePath = GetOggFilePath(dataDirectoryPath);
		
		
		// Passes the quoted input path, a 128 kbit/s bitrate, quality 5, resampling to 44100 Hz,
		// and the quoted output path.
		string arguments = "\"" + originalFilePath + "\" -b 128 -q 5 --resample 44100 -o \"" + targetFilePath + "\"";
		
		Debug.Log("TERMINAL. APPPATH: " + appPath + ", ARGUMENTS: " + arguments);
		
		StudioManager.terminal.Run(string.Empty, appPath, arguments);
		
		// Progress stays at 0 while the process runs; the coroutine only polls the shared terminal
		// once per frame.
		while(StudioManager.terminal.isRunningProcess)
		{
			yield return 0;
		}

		// A missing output file only logs a warning. The sound is still unmarked, and its progress
		// is still set to 1.
		if(!File.Exists(targetFilePath)) Debug.LogWarning("Failed encoding and saving sound file: " + targetFilePath);
		
		_processingProgress = 1f;
		
		_isMarkedForProcessing = false;
	}
	
	public void Rename(string newName)
	{
		// Replace strange characters because iPad don't like unicode
		newName = Helpers.Text.UTF8ToASCII(newName);
		
		// Renames both the source file and its encoded Ogg, keeping the original extension, then
		// marks the soundfield dirty. The soundfield field must be set for this to work.
		File.Move(soundfield.directoryPath + "/" + _fileName, soundfield.directoryPath + "/" + newName + suffix);
		File.Move(soundfield.soundDirectoryPath + "/" + name + ".ogg", soundfield.soundDirectoryPath + "/" + newName + ".ogg");
		_fileName = newName + suffix;
		soundfield.MakeDirty();
	}
	
	public void SetFileName(string newName)
	{
		_fileName = newName;
	}
	
	public static implicit operator bool(Sound s)
	{
		// Lets a Sound be tested like a bool: the result is true when the reference is not null.
		return s != null;
	}
}
