/*
 * Holds app-wide constants and static state: the walk camera, the active soundfield, the loading
 * progress, and an optional callback that UpdateLoadProgress forwards progress reports to.
 */
using UnityEngine;
using System;

public class Global
{
	public const int VERSION_NUMBER = 36;
	static public readonly DateTime VERSION_DATE = new DateTime(2015,2,6);
	public const float SOUNDSCAPE_SIZE = 200.0f;
	public const float SOUNDSCAPE_HEIGHT = 30.0f;
	public const float FIELD_FOG_DENSITY = 0.03f;

	public static bool debug;
	public static Camera walkCamera;
	public static Soundfield activeSoundfield;
	
	public static bool isStudio = false;
	public static float loadingProgress = 0.0f;
	public static Action<float, string> progressHandler;
	
	/// <summary>
	/// True exactly when an active soundfield is set.
	/// </summary>
	public static bool isSoundfieldLoaded { get { return activeSoundfield != null;} }

	public static void UpdateLoadProgress(float interpolator, string thing)
	{
		// With no handler assigned, progress reports are dropped.
		if(progressHandler != null) progressHandler(interpolator, thing);
	}
}
