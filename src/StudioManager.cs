/*
 * Acts as the scene-wide hub of the studio. Awake stores the single instance in the static field
 * m, and every static property forwards to it. Awake sets the window size, switches to fallback
 * effects on weak hardware, checks for the external encoder, then creates the terminal,
 * translator, map texture, workspace, map drawing, conductor, gardener and finally the Studio GUI.
 * Opening a soundfield runs as coroutines: OpenProcess saves and closes the current one, waits
 * until Global.activeSoundfield is null, loads the new one, and OnDoneLoading renders waveforms
 * before Construct builds the world. The workspace, the GUI and the application lifecycle call
 * back in to report synchronization, deletions, added or removed sounds and photos, pause and
 * quit.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class StudioManager : MonoBehaviour
{
    public const int MAP_TEX_RESOLUTION = 256; // Must be power of 2
    public const int MAP_GUI_LAYER = 8;

    public const float MIN_SCREEN_ASPECT = 1.33f;
    public const float MAX_SCREEN_ASPECT = 2.0f;

    public const int MIN_SCREEN_WIDTH = 1160;
    public const int MIN_SCREEN_HEIGHT = 580;

    public Camera walkCamera;
    public GameObject effectParticleObject;
    public Material effectParticleFallbackMaterial;

    public Camera _mapCamera;
    public Studio _studio;
    private Conductor _conductor;
    public StudioWorkspace _workspace;
    [HideInInspector]
    public Gardener gardener;
    private Walker _walker;

    public static SoundPlayer selectedPlayer;

    private Texture2D _cleanMapTexture;

    /// <summary>
    /// Set in Awake. Every static accessor dereferences it, so using any of them before Awake
    /// throws NullReferenceException.
    /// </summary>
    private static StudioManager m;

    /// <summary>
    /// Set by the first OnApplicationQuit; CloseActiveSoundfieldProcess checks it to quit once
    /// closing is done.
    /// </summary>
    private bool quitRequested;

    private Terminal _terminal;

    // Prefs
    private string _recentSoundfieldTitlePref = "_recentSoundfieldTitlePref";

    public static Camera mapCamera { get { return m._mapCamera; } }

    public static Studio studio { get { return m._studio; } }

    public static Conductor conductor { get { return m._conductor; } }

    public static StudioWorkspace workspace { get { return m._workspace; } }

    public static List<Soundfield> soundfields { get { return m._workspace.soundfields; } }

    public static Walker walker { get { return m._walker; } }

    public static string externalsDirectoryPath
    {
        get
        {
            // In the editor dataPath is the project's Assets folder. On a Windows player it is the
            // <name>_Data folder. In the remaining case the path is taken under Resources inside
            // dataPath.
            if (Application.isEditor)
            {
                return Application.dataPath + "/ApplicationResources/Externals";
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return Application.dataPath + "/Externals";
            }
            else
            {
                return Application.dataPath + "/Resources/Externals";
            }
        }
    }
    public static string applicationPath
    {
        get
        {
            if (Application.isEditor)
            {
                // Removes the trailing "/Assets" (7 characters) from dataPath, leaving the project
                // folder.
                return Application.dataPath.Substring(0, Application.dataPath.Length - 7);
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // The parent of the _Data folder is the folder that holds the executable.
                return Path.GetDirectoryName(Application.dataPath);
            }
            else
            {
                // Goes two folders up from dataPath.
                return Path.GetDirectoryName(Path.GetDirectoryName(Application.dataPath));
            }
        }
    }

    public static bool isSynchronizingWorkspace
    {
        // Reports false before the workspace exists instead of throwing.
        get { return m._workspace == null ? false : m._workspace.isSynchronizing; }
    }

    public static Texture2D cleanMapTexture { get { return m._cleanMapTexture; } }

    public static string recentSoundfieldTitle
    {
        get 
        {
            // Returns an empty string when no title has been stored.
            if(!PlayerPrefs.HasKey(m._recentSoundfieldTitlePref))
            {
                return string.Empty;
            }
            return PlayerPrefs.GetString(m._recentSoundfieldTitlePref);
        }
        set
        {
            PlayerPrefs.SetString(m._recentSoundfieldTitlePref, value);
        }
    }

    /// <summary>
    /// The singleton in-app terminal.
    /// </summary>
    public static Terminal terminal { get { return m._terminal; } }

    public static bool isSoundfieldLoaded { get { return Global.isSoundfieldLoaded; } }

    private void Awake()
    {
        Global.isStudio = true;

        int screenWidth = Screen.currentResolution.width;
        int screenHeight = Screen.currentResolution.height;

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // Shrinks the usable height by a fixed platform amount before switching to a window.
            // On Windows a 1080-pixel screen becomes 1027.
            screenHeight -= 53;
        }
        else
        {
            screenHeight -= 44;
        }

        // The false argument makes the window non-fullscreen.
        Screen.SetResolution(screenWidth, screenHeight, false);

        if (!Application.isEditor)
        {
            Debug.Log("StudioManager: application path: \n\tapplicationPath: " + applicationPath + "\n\texternalsDirectoryPath: " + externalsDirectoryPath);
        }

        m = this;

        _conductor = FindObjectOfType(typeof(Conductor)) as Conductor;
        _walker = FindObjectOfType(typeof(Walker)) as Walker;

        Global.walkCamera = this.walkCamera;

        bool isSupportingImageEffects = SystemInfo.supportsImageEffects;

        if (!Application.isEditor)
        {
            Debug.Log("StudioManager: support checks: " +
                "\n\trender textures supported: " + SystemInfo.supportsRenderTextures +
                "\n\timage effects supported: " + isSupportingImageEffects + "\n");
        }

        // A graphicsShaderLevel below 20 means no shader model 2.0. Any one of these three gaps
        // switches on the fallbacks.
        if (SystemInfo.graphicsShaderLevel < 20 || 
            !SystemInfo.supportsRenderTextures || 
            !isSupportingImageEffects)
        {
            Debug.LogWarning("StudioManager: shader model 2, render textures or image effects are not supported\nswitching to fallback effects.");

            RefractionDistortion refractionDistortion = FindObjectOfType(typeof(RefractionDistortion)) as RefractionDistortion;
            Destroy(refractionDistortion);

            // Moves the emitter to layer 0, the default layer.
            conductor.soundParticleEmitter.gameObject.layer = 0;
            effectParticleObject.GetComponent<Renderer>().material = effectParticleFallbackMaterial;
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // A missing encoder is only logged; startup continues.
            if (!File.Exists(externalsDirectoryPath + "/oggenc2.exe"))
            {
                Debug.LogWarning("StudioManager: MISSING external: " + externalsDirectoryPath + "/oggenc2.exe");
            }
        }
        else
        {
            if (!File.Exists(externalsDirectoryPath + "/oggenc"))
            {
                Debug.LogWarning("StudioManager: MISSING external: " + externalsDirectoryPath + "/oggenc");
            }
        }

        _terminal = new Terminal();

        // The instance is not kept. The panels built later call Translator.Get while they
        // construct their labels.
        new Translator();
        CreateCleanMapTexture();

        // Created before the Studio, because soundfields reads m._workspace and the main menu
        // constructor reads soundfields.
        _workspace = new StudioWorkspace(this);

        Draw.Init(_mapCamera);
        conductor.Init();

        gardener = FindObjectOfType(typeof(Gardener)) as Gardener;
        gardener.Init(this.walkCamera);

        // Built last. Until this assignment StudioManager.studio returns null, which
        // StudioProgressbar.Hide checks for.
        this._studio = new Studio();
    }

    private void Update()
    {
        studio.Update();

        if (_workspace.isSynchronizing)
        {
            // Copies the workspace's progress into the bar every frame while syncing.
            studio.progressbar.progress = _workspace.synchronizationProgress;
        }
    }

    /// <summary>
    /// Opens the first soundfield whose title equals the stored one. Returns false when no title is
    /// stored or none matches.
    /// </summary>
    private bool OpenRecentSoundfield()
    {
        if (PlayerPrefs.HasKey(_recentSoundfieldTitlePref))
        {
            string recentTitle = recentSoundfieldTitle;

            foreach (Soundfield soundfield in _workspace.soundfields)
            {
                if (soundfield.title == recentTitle)
                {
                    Open(soundfield);
                    studio.mainMenu.SetAsOpened(soundfield);
                    return true;
                }
            }
        }

        return false;
    }

    private void CloseActiveSoundfield()
    {
        if(Global.activeSoundfield != null)
        {
            StartCoroutine(CloseActiveSoundfieldProcess());
        }
    }
    /// <summary>
    /// Returns the walker to the start and takes a screenshot with vignetting switched off, waiting
    /// frames until the shot is done. It then tears down the players, terrain and GUI and unloads
    /// the soundfield. Clearing Global.activeSoundfield comes last because OpenProcess polls it to
    /// know that closing has finished.
    /// </summary>
    private System.Collections.IEnumerator CloseActiveSoundfieldProcess()
    {
        Debug.Log("StudioManager: closing " + Global.activeSoundfield.title);

        MoveToStartPosition();

        Vignetting vignettingEffect = Global.walkCamera.GetComponent<Vignetting>();
        vignettingEffect.enabled = false;

        Photographer photographer = Global.walkCamera.GetComponent<Photographer>();
        photographer.Shoot(OnScreenshotTaken);
        while(photographer.shooting)
        {
            yield return 0;
        }

        vignettingEffect.enabled = true;

        _conductor.DismissPlayers();
        gardener.Deconstruct();

        _studio.CloseActiveSoundfield();
        Global.activeSoundfield.Unload();
        Global.activeSoundfield = null;

        if(quitRequested)
        {
            Debug.Log("StudioManger: quiting...");
            Application.Quit();
        }
    }

    public static void Open(Soundfield soundfield)
    {
        m.StartCoroutine(m.OpenProcess(soundfield));
    }
    private System.Collections.IEnumerator OpenProcess(Soundfield soundfield)
    {
        // Saves everything and closes the current soundfield, then yields one frame at a time
        // until the close coroutine has cleared activeSoundfield.
        if(Global.isSoundfieldLoaded)
        {
            m._workspace.SaveAll();
            m.CloseActiveSoundfield();

            while(Global.activeSoundfield != null)
            {
                yield return 0;
            }
        }

        // Loading ends in OnDoneLoading, which builds the world.
        soundfield.Load(m, m.OnDoneLoading);
    }

    /// <summary>
    /// Sets the active soundfield first, because MoveToStartPosition reads Global.activeSoundfield.
    /// The title is stored in PlayerPrefs so the next session can reopen it.
    /// </summary>
    private void Construct(Soundfield soundfield)
    {
        Global.activeSoundfield = soundfield;
        recentSoundfieldTitle = Global.activeSoundfield.title;

        gardener.Construct(soundfield);
        _conductor.PrepareForSoundfield(soundfield);
        _studio.OpenActiveSoundfield();
        MoveToStartPosition();
    }

    public static void MoveToStartPosition()
    {
        walker.normalizedPosition = Global.activeSoundfield.startPosition;
        walker.transform.eulerAngles = Global.activeSoundfield.startRotation;
    }

    public static void RenameActiveSoundfield(string newTitle)
    {
        workspace.RenameSoundfield(Global.activeSoundfield, newTitle);
        studio.OnSoundfieldRenamed(Global.activeSoundfield);

        // Read back from the soundfield after renaming, so the stored title matches what the
        // workspace now holds.
        recentSoundfieldTitle = Global.activeSoundfield.title;
    }

    public static void RenameActiveArtist(string newName)
    {
        Global.activeSoundfield.artistName = newName;
        studio.OnArtistRenamed(newName);
    }

    /// <summary>
    /// When nothing is loaded, this opens the remembered soundfield or falls back to the main menu.
    /// If there are no soundfields it only logs a warning. When a soundfield is loaded, it may
    /// switch to the map and sound inspector and show a popup built from the signed count: 0 gives
    /// "Sounds were updated", 1 "A sound was added", 5 "5 sounds were added", -1 "A sound was
    /// removed" and -3 "3 sounds were removed".
    /// </summary>
    public void OnDoneSynchronizing(bool soundsWereProcessed, int soundsAddedToActiveSoundfield)
    {
        studio.progressbar.Hide();

        if (!Global.isSoundfieldLoaded)
        {
            if (_workspace.soundfields.Count > 0)
            {
                bool success = OpenRecentSoundfield();
                if(!success)
                {
                    studio.SetFocus(Studio.Focus.MAIN_MENU);
                }
            }
            else
            {
                Debug.LogWarning("No soundfield directories were found!");
            }
        }
        else
        {
            if (studio.focus != Studio.Focus.MAIN_MENU && soundsWereProcessed)
            {
                studio.SetFocus(Studio.Focus.MAP);
                studio.ActivateSoundInspector();
            }

            if (soundsWereProcessed || soundsAddedToActiveSoundfield != 0)
            {
                string soundString = string.Empty;
                if (soundsAddedToActiveSoundfield == 0)
                {
                    soundString = Translator.Get("Sounds were updated");
                }
                else if (soundsAddedToActiveSoundfield > 0)
                {
                    if (soundsAddedToActiveSoundfield == 1)
                    {
                        soundString = Translator.Get("A sound was added");
                    }
                    else
                    {
                        soundString = soundsAddedToActiveSoundfield + " " + Translator.Get("sounds were added");
                    }
                }
                else if (soundsAddedToActiveSoundfield < 0)
                {
                    if (soundsAddedToActiveSoundfield == -1)
                    {
                        soundString = Translator.Get("A sound was removed");
                    }
                    else
                    {
                        soundString = Mathf.Abs(soundsAddedToActiveSoundfield) + " " + Translator.Get("sounds were removed");
                    }
                }

                string workspaceString = Translator.Get("Changes were registred.");

                studio.DisplayPopupNotification(soundString, workspaceString);
            }
        }
    }
    public static void OnSoundfieldDeleted(Soundfield soundfield)
    {
        if(soundfield == Global.activeSoundfield)
        {
            // Closing runs as a coroutine, so the terrain is reset to its defaults while that
            // close is still under way.
            m.CloseActiveSoundfield();

            m.gardener.terrain.SetDefaultHeightmap();
            m.gardener.terrain.SetDefaultTexture();
        }

        studio.OnSoundfieldDeleted(soundfield);

        // Clears the remembered title if it names the deleted soundfield, so OpenRecentSoundfield
        // will not look for it.
        if (PlayerPrefs.HasKey(m._recentSoundfieldTitlePref) && recentSoundfieldTitle == soundfield.title)
        {
            PlayerPrefs.DeleteKey(m._recentSoundfieldTitlePref);
        }
    }

    /// <summary>
    /// Gathers every sound's animation buffer and renders all waveforms in one call, then assigns
    /// them by matching index. Normalize and SlopeDown are called on the same buffers only after
    /// rendering, so the waveforms are drawn from the buffers as loaded.
    /// </summary>
    public void OnDoneLoading(Soundfield soundfield)
    {
        // Create waveforms and process animations:
        FloatBuffer[] animations = new FloatBuffer[soundfield.soundCount];
        for(int i = 0; i < soundfield.soundCount; i++)
        {
            animations[i] = (soundfield.sounds[i] as Sound).animation;
        }

        WaveRenderer waveRenderer = new WaveRenderer(Studio.WAVEFORM_WIDTH, Studio.WAVEFORM_HEIGHT);
        Texture2D[] waveforms = waveRenderer.Render(animations);

        for(int i = 0; i < soundfield.soundCount; i++)
        {
            Sound sound = (soundfield.sounds[i] as Sound);
            sound.waveform = waveforms[i];
            sound.waveform.name = "wave " + sound.name;

            sound.animation.Normalize();
            sound.animation.SlopeDown();
        }

        // Construct wilderness:
        Construct(soundfield);
    }

    public void OnApplicationPause(bool isPaused)
    {
        // Pausing saves only when a soundfield is open. Resuming leaves fullscreen and starts a
        // resync unless one is already running; showing the progress bar locks the studio.
        if (isPaused)
        {
            if (Global.activeSoundfield != null)
            {
                _workspace.SaveAll();
            }
        }
        else
        {
            if (studio.fullscreen)
            {
                studio.ToggleFullscreen();
            }

            if (!_workspace.isSynchronizing)
            {
                _workspace.Synchronize();

                if (studio != null)
                {
                    studio.progressbar.Show();
                }
            }
        }
    }

    /// <summary>
    /// The first quit is cancelled while a soundfield is open, so saving and the closing screenshot
    /// can finish. CloseActiveSoundfieldProcess then quits for real, and the second call skips this block.
    /// </summary>
    public void OnApplicationQuit()
    {
        // With an open soundfield, the quit is cancelled until the close coroutine has finished
        // and calls Application.Quit.
        if(!quitRequested)
        {
            if(Global.activeSoundfield != null)
            {
                Application.CancelQuit();
            }
            quitRequested = true;

            try
            {
                // A failed save is logged, and closing goes ahead anyway.
                _workspace.SaveAll();
            }
            catch(System.Exception e)
            {
                Debug.LogError("SAVE FAILED!" + System.Environment.NewLine + e);
            }

            // With no active soundfield this starts nothing; that quit was not cancelled.
            CloseActiveSoundfield();
        }
    }

    /// <summary>
    /// The conductor creates a player for the new sound, and the GUI is then told about it.
    /// </summary>
    public static void OnSoundAdded(Sound sound)
    {
        // Add new player:
        SoundPlayer player = conductor.SummonPlayerDynamically(sound);
        studio.OnPlayerAdded(player);

        // Debug:
        Debug.Log("StudioManger: " + sound.fileName + " was added to active soundfield");
    }

    public static void OnSoundDeleted(Sound sound)
    {
        // Remove player:
        SoundPlayer player = conductor.GetPlayer(sound);
        // The GUI drops the player before the conductor dismisses it.
        studio.OnPlayerRemoved(player);
        conductor.DismissPlayer(player);

        // Debug:
        Debug.Log("StudioManger: " + sound.fileName + " was deleted from active soundfield");
    }

    public static void OnPhotoAdded(Photo photo)
    {
        // Update gui:
        studio.OnPhotoAdded();

        // Debug:
        Debug.Log("StudioManger: " + photo.fileName + " was added to active soundfield");
    }

    public static void OnPhotoDeleted(Photo photo)
    {
        // Update gui:
        studio.OnPhotoRemoved(photo);

        // Debug:
        Debug.Log("StudioManger: " + photo.fileName + " was deleted from active soundfield");
    }

    private void OnScreenshotTaken(Texture2D shot)
    {
        Debug.Log("SHOT TAKEN");
        Helpers.Texture.Save(shot, Global.activeSoundfield.dataDirectoryPath + "/screenshot.png");
        // The texture is destroyed once it has been saved.
        Destroy(shot);
    }

    private void OnDebugModeKeyPressed(bool onOff)
    {
        // Acts only on the press (true). Each press flips Global.debug, and the frame counter
        // follows it.
        if(onOff)
        {
            Global.debug = !Global.debug;
            FramesPerSecond fps = FindObjectOfType(typeof(FramesPerSecond)) as FramesPerSecond;
            fps.enabled = Global.debug;
        }
    }

    /// <summary>
    /// Fills a 256 × 256 texture (65,536 pixels) with gray; Apply uploads the pixels.
    /// </summary>
    private void CreateCleanMapTexture()
    {
        _cleanMapTexture = new Texture2D(MAP_TEX_RESOLUTION, MAP_TEX_RESOLUTION);
        Color[] fillColors = new Color[MAP_TEX_RESOLUTION * MAP_TEX_RESOLUTION];

        for(int i = 0; i < fillColors.Length; i++)
        {
            fillColors[i] = Color.gray;
        }

        _cleanMapTexture.SetPixels(fillColors);
        _cleanMapTexture.Apply();
        _cleanMapTexture.name = "Clean Map Texture";
    }
}
