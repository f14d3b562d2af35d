/*
 * Central coordinator and singleton for the explorer scene. Its Start coroutine finds the
 * conductor, gardener, walker and GUI, records the scene's fog as menu fog, waits for the Database
 * to finish pulling, then populates the menu and hides the progress bar. Open decides whether a
 * chosen RemoteSoundfield can be entered directly or must first be downloaded through LoadProcess,
 * which ends in OnDoneLoading and Construct. EnterField and ExitField switch between the walkable
 * field and the box menu. Every static member reads through m, so they work only after Start has
 * assigned it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplorerManager : MonoBehaviour {
	
	//----------------------------------------
	// Singleton
	
	public static ExplorerManager m;
	
	//----------------------------------------
	// Properties		
	
	public Camera walkCamera;
	public GameObject menuObject;
	
	//----------------------------------------
	// Private properties
	
	private Database _database;
	private Gardener _gardener;
	private Conductor _conductor;
	
	private Walker _walker;
	private ExplorerGUI _gui;
	
	private bool _navigationLocked;
	
	private float _menuFogDensity;
	private Color _menuFogColor;
	
	//---------------------------------------
	// Managed properties
	
	public static Database database {
		get { return m._database; }
	}
	
	public static Gardener gardener {
		get { return m._gardener; }
	}
	
	public static Conductor conductor {
		get { return m._conductor; }
	}

	public static Walker walker {
		get { return m._walker; }
	}
	
	public static ExplorerGUI gui {
		get { return m._gui; }
	}
	
	public static bool navigationLocked {
		get { return m._navigationLocked; }
		// Locking makes the walker non-interactive and shows the apple cursor and help text;
		// unlocking does the reverse through ShowFieldCursor.
		set { m._navigationLocked = value; m._walker.interactive = !value; if ( value ) gui.HideFieldCursor(); else gui.ShowFieldCursor();   }
	}
	
	public static float menuFogDensity {
		get { return m._menuFogDensity; }
	}
	
	public static Color menuFogColor {
		get { return m._menuFogColor; }
	}

	[HideInInspector]
	public bool isLoading;
	
	//-------------------------------------------------------------------------
	// Init
	
	private IEnumerator Start () {
		
		// m is assigned first, because _gui.Init and the later steps may reach the static
		// accessors.
		m = this;
		
		_conductor = (Conductor) FindObjectOfType( typeof(Conductor) );
		_gardener = (Gardener) FindObjectOfType( typeof(Gardener) );
		_walker = (Walker) FindObjectOfType( typeof(Walker) );
		_gui = (ExplorerGUI) FindObjectOfType( typeof(ExplorerGUI) );

		// Other code reaches the walk camera through Global.walkCamera, which EnterField and
		// ExitField switch on and off.
		Global.walkCamera = walkCamera;

		// The system cursor is hidden; the AppleCursor and FieldCursor objects draw the cursor
		// instead.
		UnityEngine.Cursor.visible = false;
		
		_gui.Init();
		
		Global.isStudio = false;
		
		// The fog set in the scene at startup is kept as the menu fog, before EnterField changes
		// it.
		_menuFogDensity = RenderSettings.fogDensity;
		_menuFogColor = RenderSettings.fogColor;
		
		//----------------------------------------
		// get groups and soundfield information

		_database = new Database();		
		_database.Retrieve();
		
		// Polled once per frame until the database stops pulling, while the on-screen progress bar
		// stays visible.
		while ( _database.isPulling ) {
			yield return 0;
		}
		
		// The menu is built only now, since its content comes from the retrieved database.
		_gui.PopulateMenu();
		_gardener.Init( walkCamera );
		_conductor.Init();
		
		// The gardener stays inactive until EnterField.
		_gardener.gameObject.SetActive(false);
	
		_gui.HideProgressBar();
		
	}
	
	//-------------------------------------------------------------------------
	// Load and instantiate
	// the conductor opens the soundfield and the gardener takes care of the rest
	
	public static void Open ( RemoteSoundfield remoteSoundfield ) {
	
		// An already loaded soundfield is entered after a 1.5 second wait without downloading; the
		// active one is entered as it is, and any other one replaces the active field first.
		if ( remoteSoundfield.soundfield != null && remoteSoundfield.soundfield.isLoaded ) {
			if ( remoteSoundfield.soundfield == Global.activeSoundfield ) {
				
				// when the same soundfield is reloaded, close the window and enter the field
				
				m.StartCoroutine( m.WaitAndEnterActiveField(1.5f) );

			} else {
				m.StartCoroutine( m.WaitAndEnterLoadedField(1.5f, remoteSoundfield.soundfield) );
			}
			
		} else {
			Debug.Log("ExplorerManager: loading "+remoteSoundfield.title);
			// Nothing loaded yet, so it is fetched and built through LoadProcess.
			m.StartCoroutine( m.LoadProcess( remoteSoundfield ) );
		}
		
	}
	
	//-------------------------------------------------------------------------
	
	private IEnumerator WaitAndEnterActiveField ( float duration ) {
		yield return new WaitForSeconds( duration );
		EnterField();
	}
	
	private IEnumerator WaitAndEnterLoadedField ( float duration, Soundfield soundfield ) {
		yield return new WaitForSeconds( duration );
		CloseActiveSoundfield();
		// OnDoneLoading constructs the field and enters it, as after a fresh download.
		OnDoneLoading( soundfield );
	}
	
	//-------------------------------------------------------------------------
	
	public static void ExitField () {
		
		// Leaving a field turns off the walk camera, silences audible players and deactivates the
		// gardener before the menu returns.
		Global.walkCamera.enabled = false;
		
		conductor.ClearAudiblePlayers();
		gardener.gameObject.SetActive(false);
		gui.ShowMenu();
		
	}
	
	public static void EnterField () {
		
		//fog
		Debug.Log("Entering "+Global.activeSoundfield.title );
		// Field fog is a fixed density; SetMenuFog restores the menu value on return.
		RenderSettings.fogDensity = 0.03f;
		
		gardener.gameObject.SetActive(true);
		gui.HideMenu();
		
		Global.walkCamera.enabled = true;
	}
	
	//-------------------------------------------------------------------------
	// Loading
	
	private IEnumerator LoadProcess ( RemoteSoundfield remoteSoundfield ) {
		
		// isLoading stays true until Construct finishes or the download fails.
		isLoading = true;
		
		//-----------------------------------
		// Close current soundfield
		
		if ( Global.isSoundfieldLoaded ) {
			// Closing sets Global.activeSoundfield to null; the loop below waits for that before a
			// new download starts.
			m.CloseActiveSoundfield();
			
			while ( Global.activeSoundfield != null ) {
				yield return 0;
			}
		}
		
		//-----------------------------------
		// Request soundfield data
		
		WWW download = new WWW( remoteSoundfield.url + "/soundfield.xml" );
		
		while ( !download.isDone ) {
			// Progress for the XML download goes to the shared progress handler under the
			// "soundfield data" label.
			Global.UpdateLoadProgress( download.progress, "soundfield data" );
			yield return 0;
		}
		
		// A failed request ends the load, and the menu comes back without its progress bar.
		if ( !string.IsNullOrEmpty( download.error ) ) {
			Debug.Log("ExplorerManager: could not load "+remoteSoundfield.title+": "+download.error);
			download.Dispose();
			isLoading = false;
			gui.ShowMenu();
			yield break;
		}
		
		string xml = download.text;
		download.Dispose();
		
		// The new Soundfield takes its url and the preview textures already downloaded for the
		// box.
		remoteSoundfield.soundfield = Soundfield.LoadXml( xml );
		remoteSoundfield.soundfield.url = remoteSoundfield.url;
		remoteSoundfield.soundfield.heightmap = remoteSoundfield.heightmap;
		remoteSoundfield.soundfield.groundColormap = remoteSoundfield.colormap;

		// Soundfield.Load reports completion through OnDoneLoading.
		remoteSoundfield.soundfield.Load( this, OnDoneLoading );
		
		gui.ShowProgressBarOnScreen();
	}
	
	private void CloseActiveSoundfield () {
		if ( Global.activeSoundfield != null ) {
			Debug.Log("ExplorerManager: closing "+Global.activeSoundfield.title);
			_conductor.DismissPlayers();
			// Players are dismissed before the gardener tears down the terrain, and the active
			// soundfield is cleared only after both.
			gardener.Deconstruct();
			
			Global.activeSoundfield = null;
		}
	}
	
	public void OnDoneLoading ( Soundfield soundfield ) {
		Debug.Log("done loading!");
		// Construct already enters the field; this second EnterField call repeats the same steps.
		Construct( soundfield );
		EnterField();
	}
	
	private void Construct ( Soundfield soundfield ) {
		
		//------------------------------
		// construct
		
		Global.activeSoundfield = soundfield;
		gardener.Construct( soundfield );
		_conductor.PrepareForSoundfield( soundfield );
		
		MoveToStartPosition();
		// After being placed at the start position, the walker is moved 90 units further along its
		// Y axis.
		_walker.transform.Translate( 0, 90, 0 );
		
		//----------------
		// we're done
		
		isLoading = false;

		gui.HideMenu();
		EnterField();
		
		// Entering ends locked, so the user sees the help text and must click to start walking.
		navigationLocked = true;
	}
	
	public static void MoveToStartPosition () {
		// The start position is normalised and applied through the walker's normalizedPosition;
		// the rotation is given as Euler angles.
		walker.normalizedPosition = Global.activeSoundfield.startPosition;
		walker.transform.eulerAngles = Global.activeSoundfield.startRotation;
	}
}
