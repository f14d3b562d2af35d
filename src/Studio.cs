/*
 * Builds and runs the studio screen: a square map viewport on the left, the walk-through world
 * viewport to its right, a header row above, and a bottom strip holding one of five map
 * inspectors. The constructor finds scene objects, builds the Nano widget tree and binds buttons,
 * keys and mouse. It then lays everything out through Reposition, which also runs on every window
 * resize. Input handlers route through SetFocus, which moves interactivity between map, field and
 * main menu, while Lock and Unlock freeze the whole studio on top of that focus. Map buttons
 * switch the active inspector, and cursor buttons switch the map tool between EDIT, ROTATE and
 * MOVE_TO.
 */
using System;
using UnityEngine;

public class Studio {
	public const int PANEL_SPACING         = 10;
	public const int PANEL_PADDING         = 14;
	public const int SCREEN_PADDING        = 10;
	public const int BUTTON_SMALL_SIZE     = 24;
	public const int BUTTON_MEDIUM_SIZE    = 40;
	public const int BUTTON_LARGE_SIZE     = 50;
	public const int BUTTON_SMALL_SPACING  = 3;
	public const int BUTTON_MEDIUM_SPACING = 4;
	public const int BUTTON_LARGE_SPACING  = 5;
	public const int SLIDER_LENGTH         = 220;
	public const int BUTTON_FONT_SIZE      = 12;
	public const int LABEL_FONT_SIZE       = 16;
	public const int TITLE_FONT_SIZE       = 20;
	public const int WAVEFORM_WIDTH        = 300;
	public const int WAVEFORM_HEIGHT       = 180;
	public const int VIEWPORT_MARGIN_TOP   = 5;
	public const int BOTTOM_BIN_HEIGHT     = 203;

	public enum Focus {
		MAP,
		FIELD,
		MAIN_MENU
	}
	
	public enum Area {
		MAP,
		FIELD,
		MAIN_MENU,
		NON
	}
	
	/// <summary>
	/// Last focus passed to SetFocus; it is stored even while locked, so Unlock can apply it later.
	/// </summary>
	private Focus     _focus;
	private bool      _isLocked;
	/// <summary>
	/// Changed only by the move-to and rotate button handlers, whose deactivation sets it back to
	/// EDIT.
	/// </summary>
	private StudioMapTool _mapTool;
	private StudioMap _map;

	
	private NanoBin topBin;
	private NanoBin mapHeaderBin;
	private NanoBin mapHeaderDimmer;
	private NanoBin mapTabBin;
	private NanoRadioButton[] mapButtons;
	private NanoImage normalCursorIcon;
	private NanoImage drawCursorIcon;
	private NanoBin mapCursorBin;
	private NanoRadioButton[] cursorButtons;
	
	private NanoBin worldHeaderBin;
	private NanoLabel titleLabel;
	private NanoLabel artistLabel;
	private NanoToggleButton menuButton;
	private NanoImage menuButtonDimmer;
	
	private NanoBin middleBin;
	private NanoImage mapInnerShadow;
	private NanoImage mapDimmer;
	private NanoImage worldInnerShadow;
	private NanoAtlasLabel imageEffectsNotSupportedLabel;
	
	private NanoBin bottomBin;
	
	private MapInspector[] inspectors;
	private SoundMapInspector soundInspector;
	private InfoInspector     infoInspector;
	private MapInspector activeInspector;
	public StudioMainMenu       mainMenu;
	public StudioProgressbar    progressbar;
	public WorldInfoPanel       worldPanel;
	public StudioFeedbackDialog feedbackDialog;
	public StudioNotificationPopup notificationPopup;
	
	public WalkerGUI walker;
	public Cursor cursor;
	public FieldCursor fieldCursor;

	/// <summary>
	/// Absolute rect of the map viewport, refreshed by each Reposition.
	/// </summary>
	private PixelRect _mapRect;
	
	public Studio.Area activeArea;

	private bool _fullscreen;

	public Studio () {
		// Each object looked up here must exist in the scene, since FindObjectOfType yields null
		// otherwise and the Init calls that follow would fail. The map and Nano are initialised
		// before any widget is built.
		_map = UnityEngine.Object.FindObjectOfType(typeof(StudioMap)) as StudioMap;
		_map.Init();
		Nano.Init();
		
		StudioStyles styles    = UnityEngine.Object.FindObjectOfType(typeof(StudioStyles)) as StudioStyles;
		// Styles must be initialised before their fonts, sizes and icon styles are read below.
		styles.Init();
		
		walker  = UnityEngine.Object.FindObjectOfType(typeof(WalkerGUI)) as WalkerGUI;
		cursor     = UnityEngine.Object.FindObjectOfType(typeof(Cursor)) as Cursor;
		fieldCursor    = UnityEngine.Object.FindObjectOfType(typeof(FieldCursor)) as FieldCursor;

		Nano.defaultFont = styles.tinyFont;
		Nano.BindResizeEvent(new NanoAction(OnWindowResized));
		

		// BUILDING NANO TREE
		// ------------------
		PixelRect mapButtonRect    = new PixelRect(0, 0, styles.buttonLargeStyle.width, styles.buttonLargeStyle.height);
		PixelRect cursorButtonRect = new PixelRect(0, 0, styles.buttonSmallStyle.width,  styles.buttonSmallStyle.height);
		PixelRect iconRect         = new PixelRect(0, 0, styles.mapIcons[0].width,       styles.mapIcons[0].height);
		
		// -- top bin
		topBin = Nano.Bin(new PixelRect(SCREEN_PADDING, SCREEN_PADDING, 0, BUTTON_LARGE_SIZE));
	
		// MAP TAB BIN --
		// ---------------
		mapHeaderBin    = Nano.Bin(topBin, new PixelRect(0, 0, 0, BUTTON_LARGE_SIZE));
		// Shown by Lock and by SetFocus when the map loses focus; Reposition widens it along with
		// the header.
		mapHeaderDimmer = Nano.Image(mapHeaderBin, new PixelRect(0, 0, mapHeaderBin.width, mapHeaderBin.height), styles.greyOverlayStyle);
		mapHeaderDimmer.depth += 10;
		
		mapTabBin  = Nano.Bin(mapHeaderBin);
		// One tab per map icon. The event-binding loop below indexes one button per inspector, so
		// the icon list needs at least five entries.
		mapButtons = new NanoRadioButton[ styles.mapIcons.Length ];
		for (int i = 0; i < mapButtons.Length; i++) {
			mapButtons[i]    = Nano.RadioButton(mapTabBin, mapButtonRect, styles.buttonLargeStyle);
			NanoImage mapButtonIcon = Nano.Image(mapButtons[i], iconRect, styles.mapIconStyles[i]);
			mapButtonIcon.AlignCenterMiddle();
		}
		
		mapTabBin.LayoutHorizontally(new int[4], BUTTON_LARGE_SPACING);
		mapTabBin.FitToContent();
		
		// MAP CURSOR BIN --
		// -------------------
		mapCursorBin = Nano.Bin(mapHeaderBin);
		// Button 0 is the normal edit tool, 1 is move-to and 2 is rotate, matching the icons and
		// events assigned further down.
		cursorButtons = new NanoRadioButton[3]; 
		for (int i = 0; i < cursorButtons.Length; i++) {
			cursorButtons[i] = Nano.RadioButton(mapCursorBin, cursorButtonRect, styles.buttonSmallStyle);
		}

		mapCursorBin.LayoutHorizontally(new int[4], BUTTON_SMALL_SPACING);
		mapCursorBin.FitToContent();

		
		// WORLD HEADER BIN ---
		// --------------------
		worldHeaderBin = Nano.Bin(topBin);
		titleLabel     = Nano.Label(worldHeaderBin, "Soundfield Title", styles.headerFont);	
		
		artistLabel    = Nano.Label(worldHeaderBin, new PixelVect2(0, 23), "Artist Name", styles.labelFont);
		
		menuButton     = Nano.ToggleButton(worldHeaderBin, mapButtonRect, styles.buttonLargeStyle);
		menuButtonDimmer = Nano.Image(worldHeaderBin, mapButtonRect, styles.greyOverlayStyle);
		menuButtonDimmer.depth += 2;

		NanoImage openMenuIcon = Nano.Image(menuButton, iconRect, styles.mainIconStyle);
		openMenuIcon.AlignCenterMiddle();
		
		// -- middle bin
		middleBin        = Nano.Bin();
		// This image's rect stands for the map viewport: Reposition sizes it to a square, and
		// mapRect, mapSize and mouseInsideMap all read it. worldInnerShadow plays the same part
		// for the world viewport.
		mapInnerShadow   = Nano.Image(middleBin,      styles.innerShadowStyle);
		mapDimmer        = Nano.Image(middleBin,      styles.greyOverlayStyle);
		worldInnerShadow = Nano.Image(middleBin,      styles.innerShadowStyle);
		imageEffectsNotSupportedLabel = Nano.AtlasLabel(worldInnerShadow, new PixelVect2(PANEL_PADDING, PANEL_PADDING), Helpers.Text.ASCIIToUTF8("Grafikkortet understoetter ikke fuldskaermseffeker"));
		imageEffectsNotSupportedLabel.nanoTexture.tint = new Color(1f, 1f, 1f, 0.5f);
		

		// -- bottom bin
		bottomBin          = Nano.Bin(new PixelRect(SCREEN_PADDING, 0, 0, BOTTOM_BIN_HEIGHT));
		
		// FEEDBACK DIALOG
		// ---------------
		feedbackDialog = new StudioFeedbackDialog();
		notificationPopup = new StudioNotificationPopup();
		
		PixelRect cursorIconRect = new PixelRect(0, 0, styles.cursorIcons[0].width,       styles.cursorIcons[0].height);
		normalCursorIcon = Nano.Image(cursorButtons[0],     cursorIconRect, styles.cursorIconStyles[0] );
		// Both icons sit on the first cursor button, and SwapMapToolIcons shows one at a time. The
		// draw icon starts hidden because the sound inspector starts active.
		drawCursorIcon   = Nano.Image(cursorButtons[0],     cursorIconRect, styles.cursorIconStyles[1]);
		
		NanoImage moveToCursorIcon = Nano.Image(cursorButtons[1],  cursorIconRect, styles.cursorIconStyles[2]);
		NanoImage rotateCursorIcon = Nano.Image(cursorButtons[2],  cursorIconRect, styles.cursorIconStyles[3]);
		
		normalCursorIcon.AlignCenterMiddle();
		drawCursorIcon.AlignCenterMiddle();
		
		moveToCursorIcon.AlignCenterMiddle();
		rotateCursorIcon.AlignCenterMiddle();
		
		drawCursorIcon.Hide();
		
		// Map inspectors
		inspectors = new MapInspector[5];
		inspectors[0] = new SoundMapInspector(this, bottomBin, new PixelRect(0, 0, 0, BOTTOM_BIN_HEIGHT), styles);
		inspectors[1] = new HeightMapInspector(this, bottomBin, new PixelRect(0, 0, 0, BOTTOM_BIN_HEIGHT), styles);
		inspectors[2] = new GroundMapInspector(this, bottomBin, new PixelRect(0, 0, 0, BOTTOM_BIN_HEIGHT), styles);
		inspectors[3] = new SkyMapInspector(this, bottomBin, new PixelRect(0, 0, 0, BOTTOM_BIN_HEIGHT), styles);
		inspectors[4] = new InfoInspector(this, bottomBin, new PixelRect(0, 0, 0, BOTTOM_BIN_HEIGHT), styles);
		
		// -- specific inspectors
		soundInspector = inspectors[0] as SoundMapInspector;
		infoInspector  = inspectors[4] as InfoInspector;
		
		// -- binding button events;
		for (int i = 0; i < inspectors.Length; i++) {
			mapButtons[i].BindActivationEvent(new NanoAction(inspectors[i].OnActivation));
			mapButtons[i].BindDeactivationEvent(new NanoAction(inspectors[i].OnDeactivation));
		}
		
		// Button 0 gets no events, so leaving move-to or rotate is what restores the EDIT tool.
		cursorButtons[1].BindActivationEvent(new NanoAction(OnActivateMoveToTool));
	    cursorButtons[1].BindDeactivationEvent(new NanoAction(OnDeactivateMoveToTool));

		cursorButtons[2].BindActivationEvent(new NanoAction(OnActivateRotateTool));
	    cursorButtons[2].BindDeactivationEvent(new NanoAction(OnDeactivateRotateTool));
		
		
		menuButton.BindActivationEvent(new NanoAction(OnActivateMainMenu));
		menuButton.BindDeactivationEvent(new NanoAction(OnDeactivateMainMenu));
		
		
		// Holding either modifier switches the cursor tool only while it is held; see the two
		// mod-key handlers.
		Nano.BindKeyEvent(KeyCode.LeftAlt, new NanoSwitch(OnRotateModKeyPressed));
		Nano.BindKeyEvent(KeyCode.LeftApple, new NanoSwitch(OnMoveToModKeyPressed));
		
		Nano.BindKeyEvent(KeyCode.Alpha1, new NanoSwitch(OnSoundMapShortcutKeyPressed));
		Nano.BindKeyEvent(KeyCode.Alpha2, new NanoSwitch(OnHeightMapShortcutKeyPressed));
		Nano.BindKeyEvent(KeyCode.Alpha3, new NanoSwitch(OnGroundColorMapShortcutKeyPressed));
		Nano.BindKeyEvent(KeyCode.Alpha4, new NanoSwitch(OnSkyColorMapShortcutKeyPressed));
		Nano.BindKeyEvent(KeyCode.Alpha5, new NanoSwitch(OnDescriptionMapShortcutKeyPressed));
		
		// Both keys toggle fullscreen only while the world has focus.
		Nano.BindKeyEvent(KeyCode.Escape, new NanoSwitch(OnFullscreenKeyPressed));
		Nano.BindKeyEvent(KeyCode.Space,  new NanoSwitch(OnFullscreenKeyPressed));
		Nano.mouse.BindDownEvent(new NanoAction(OnMouseDown));
		Nano.mouse.BindUpEvent(new NanoAction(OnMouseUp));
		
		// -- Main Menu
		mainMenu = new StudioMainMenu(middleBin, styles);
		
		// -- Progressbar
		progressbar = new StudioProgressbar(Nano.root, new PixelRect(0, 0, 400, 70), styles);
		
		// -- World Panel
		worldPanel = new WorldInfoPanel(worldInnerShadow, new PixelRect(0, 0, 140, 30), styles);
		
		// -- HIDES --
		mapHeaderBin.interactive = false;
		
		// All inspectors start hidden. The sound inspector then shows its bare layout and becomes
		// active, so Update and SwapMapToolIcons have an inspector before any soundfield is
		// opened.
		foreach (MapInspector inspector in inspectors) {
			inspector.Hide();
		}
		titleLabel.Hide();
		artistLabel.Hide();
		
		// The label stays visible only when image effects are not supported.
		if (SystemInfo.supportsImageEffects) {
			imageEffectsNotSupportedLabel.Hide();
		}

		soundInspector.ShowBareLayout();
		activeInspector = soundInspector;
		
		// Reposition touches the whole tree, the inspectors, main menu, progress bar and dialogs,
		// so it runs last.
		Reposition();
	}
	
	public Focus focus {
		get { return _focus; }
	}
	
	public bool isWorldInFocus {
		get { return _focus == Focus.FIELD; }
	}
	
	public bool isLocked {
		get { return _isLocked; }
	}
	
	public StudioMapTool mapTool {
		get { return _mapTool; }
	}
	
	public StudioMap map {
		get { return _map; }
	}
	
	public bool mouseInsideMap {
		get { return mapInnerShadow.ContainsAbsolute(Nano.mouse.position); }
	}
	
	public PixelRect mapRect {
		get { return _mapRect; }
	}
	
	public int mapSize {
		get { return mapInnerShadow.width; }
	}
	
	public bool fullscreen {
		get { return _fullscreen; }
	}
	
	/// <summary>
	/// Nothing updates while locked, and only the active inspector is ticked.
	/// </summary>
	public void Update () {
		if (_isLocked)
			return;
		activeInspector.Update();
	}
	
	/// <summary>
	/// The middle bin gets whatever height the top bar, margins, bottom bin and a title-size
	/// allowance leave, and the map is a square of that height. For a 1024 by 768 screen, the width
	/// is 1024 - 20 = 1004 and the height is 768 - 50 - 5 - 8 - 203 - 20 = 482. The map is then 482
	/// by 482, and with the map at the bin's left edge the world viewport starts at 492 and is 1004
	/// - 482 - 10 = 512 wide.
	/// </summary>
	private void Reposition () {
		topBin.width = Screen.width - TITLE_FONT_SIZE;
		
		int middleBinHeight = Screen.height 
		- topBin.height 
		- VIEWPORT_MARGIN_TOP 
		- MapInspector.MARGIN_TOP
		- BOTTOM_BIN_HEIGHT 
		- TITLE_FONT_SIZE;
		
		middleBin.SetRect(SCREEN_PADDING, topBin.yMax + VIEWPORT_MARGIN_TOP, topBin.width, middleBinHeight);

		bottomBin.width  = topBin.width;
		// Placed from the middle bin's bottom edge, so the middle bin must be sized first.
		bottomBin.absoluteY  = middleBin.yMax + MapInspector.MARGIN_TOP;
		
		mapInnerShadow.SetSize(middleBin.height, middleBin.height);
		mapDimmer.SetSize(middleBin.height, middleBin.height);
		
		worldInnerShadow.SetRect(mapInnerShadow.xMax + SCREEN_PADDING, 0, middleBin.width - mapInnerShadow.xMax - SCREEN_PADDING, middleBin.height);
		
		// Both cameras render into the viewport rects, converted from Nano to screen coordinates.
		// ToggleFullscreen overrides the walk camera's rect while fullscreen.
		StudioManager.mapCamera.pixelRect = Nano.Nano2Screen(mapInnerShadow.absoluteRect);
		Global.walkCamera.pixelRect = Nano.Nano2Screen(worldInnerShadow.absoluteRect);
		
		_mapRect = mapInnerShadow.absoluteRect;
		
		mapHeaderBin.width = mapInnerShadow.width;
		mapHeaderDimmer.width = mapHeaderBin.width;
		
		mapCursorBin.AlignRightBottom();

		
		// Placed right of the map header, which must already have its new width.
		worldHeaderBin.SetRect(mapHeaderBin.xMax + SCREEN_PADDING, 0, worldInnerShadow.width, BUTTON_LARGE_SIZE);
		menuButton.AlignRight();
		menuButtonDimmer.AlignRight();
		
		RepositionTitle();
		mainMenu.rect = worldInnerShadow.rect;
		
		// Centres the 400 by 70 progress bar on the world viewport. For a viewport at absolute x
		// 502 and 512 wide, x = 502 + 256 - 200 = 558.
		int progressbarX = (int) (worldInnerShadow.absoluteX + worldInnerShadow.width  * 0.5f - progressbar.width * 0.5f);
		int progressbarY = (int) (worldInnerShadow.absoluteY + worldInnerShadow.height * 0.5f - progressbar.height * 0.5f);
		progressbar.SetPosition(progressbarX, progressbarY);
		
		// Every inspector, not only the active one, gets the new bottom rect, so a later switch
		// shows the right size.
		foreach (MapInspector inspector in inspectors) {
			inspector.UpdateRect(bottomBin.absoluteRect);
		}
		
		feedbackDialog.Reposition(_mapRect);
		notificationPopup.Reposition(_mapRect);
	}
	
	private void RepositionTitle () {
		titleLabel.AlignCenter();
		artistLabel.AlignCenter();
	}
	
	/// <summary>
	/// The cursor icons, and under the EDIT tool the cursor itself, follow the new inspector's
	/// kind.
	/// </summary>
	public void OnInspectorActivated (MapInspector inspector) {
		activeInspector = inspector;
		SwapMapToolIcons();
	}
	
	public void DisplayPopupNotification (string titleText, string bodyText) {
		notificationPopup.Display(titleText, bodyText);
	}	
	public void DisplayFeedbackDialog (string titleText, string bodyText) {
		feedbackDialog.Display(titleText, bodyText);
	}
	
	public void DisplayFeedbackDialog (string titleText, string bodyText, bool unlockOnPressed) {
		feedbackDialog.Display(titleText, bodyText, unlockOnPressed);
	}
	
	/// <summary>
	/// Sound and info inspectors use the normal pointer, and the other three use the draw cursor.
	/// The cursor type changes only under the EDIT tool, so an active rotate or move-to cursor is
	/// kept while the icons still switch.
	/// </summary>
	private void SwapMapToolIcons () {
		if (activeInspector.GetType() == typeof(SoundMapInspector) || activeInspector.GetType() == typeof(InfoInspector)) {
			if (_mapTool == StudioMapTool.EDIT)
				cursor.type = Cursor.Type.NORMAL;
			drawCursorIcon.Hide();
			normalCursorIcon.Show();
		} else {
			if ( _mapTool == StudioMapTool.EDIT )
				cursor.type = Cursor.Type.DRAW;
			drawCursorIcon.Show();
			normalCursorIcon.Hide();
		}
	}
	
	public void ActivateSoundInspector () {
		// Goes through the map button so its activation events switch inspectors as a click would.
		if ( activeInspector != soundInspector ) {
			mapButtons[0].Activate();
		}
	}
	
	/// <summary>
	/// Freezes the menu button, the map and the world whatever the focus, without changing _focus;
	/// a second call does nothing.
	/// </summary>
	public void Lock () {
		if (_isLocked)
			return;
		
		// -- menu button
		menuButtonDimmer.Show();
		menuButton.interactive = false;

		// -- map
		_map.interactive = false;
		mapDimmer.Show();
		mapHeaderDimmer.Show();
		mapHeaderBin.interactive = false;
		activeInspector.Disable();

		// -- world
		StudioManager.walker.interactive = false;
		worldPanel.OnDefocus();
		worldPanel.Hide();
		
		_isLocked = true;
	}
	
	public void Unlock () {
		if (!_isLocked)
			return;
		
		// Stays locked while the feedback dialog is displayed or the progress bar is visible, so a
		// caller must call again once both are gone.
		if (feedbackDialog.isDisplaying || !progressbar.isHidden)
			return;
		
		menuButtonDimmer.Hide();
		menuButton.interactive = true;
		// The world panel that Lock hid comes back, unless fullscreen keeps everything hidden.
		if (!_fullscreen)
			worldPanel.Show();
		
		_isLocked = false;
		
		// The stored focus equals the current one, so SetFocus skips teardown and only restores
		// that area's interactivity; the other areas stay as Lock left them.
		SetFocus(_focus);
		
		notificationPopup.OnStudioUnlock();
	}
	
	/// <summary>
	/// Tears down the old focus only when it differs from the new one, and sets up the new focus
	/// only while unlocked; _focus is stored either way. A focus change during a lock therefore
	/// takes effect at Unlock, and calling with the current focus only re-enables it.
	/// </summary>
	public void SetFocus (Focus newFocus) {
		bool firstTimeFocus = _focus == newFocus;
		
		if ( !firstTimeFocus ) {
			switch (_focus) {
				case Studio.Focus.MAP: 
					_map.interactive = false;
					mapDimmer.Show();
					mapHeaderDimmer.Show();
					mapHeaderBin.interactive = false;
					activeInspector.Disable();
					break;
				case Studio.Focus.FIELD:
					StudioManager.walker.interactive = false;
					worldPanel.OnDefocus();
					break;
				case Studio.Focus.MAIN_MENU:
					// Leaving the main menu re-enables the walk camera that entering it disabled.
					mainMenu.Hide();
					menuButton.SetAsDeactivated();
					Global.walkCamera.enabled = true;
					break;
			}
		}
		
		if (!_isLocked) {
			switch (newFocus) {
				case Studio.Focus.MAP:
					_map.interactive = true;
					mapDimmer.Hide();
					mapHeaderDimmer.Hide();
					mapHeaderBin.interactive = true;
					activeInspector.Enable();
					break;
				case Studio.Focus.FIELD:
					StudioManager.walker.interactive = true;
					worldPanel.OnFocus();
					break;
				case Studio.Focus.MAIN_MENU:
					Global.walkCamera.enabled = false;
					mainMenu.Show();
					menuButton.SetAsActivated();
					break;
			}
		}
		
		_focus = newFocus;
	}
	
	public void OpenMainMenu () {
		SetFocus(Studio.Focus.MAIN_MENU);
	}
	
	/// <summary>
	/// Entering fullscreen gives the walk camera the whole window and hides every Nano widget.
	/// Leaving shows everything again, then re-hides what should stay hidden in the steps below.
	/// </summary>
	public void ToggleFullscreen () {
		if (!_fullscreen) {
			Global.walkCamera.pixelRect = Helpers.GUI.GUI2ScreenSpace(new Rect(0f, 0f, Nano.width, Nano.height));
			StudioManager.mapCamera.enabled = false;
			
			_fullscreen = true;
			
			Nano.HideAll();
		} else {
			Global.walkCamera.pixelRect = Helpers.GUI.GUI2ScreenSpace(worldInnerShadow.absoluteRect.unityRect);
			StudioManager.mapCamera.enabled = true;
			
			_fullscreen = false;
			
			Nano.ShowAll();
			mainMenu.Hide();
			progressbar.Hide();
			// ShowAll revealed both cursor icons, so this keeps only the one matching the active
			// inspector.
			SwapMapToolIcons();
			// Hidden only where effects are supported, as the constructor does.
			if (SystemInfo.supportsImageEffects)
				imageEffectsNotSupportedLabel.Hide();
			// Dialogs are re-hidden only when not displaying, so one that was open before
			// fullscreen stays visible.
			if (!feedbackDialog.isDisplaying) {
				feedbackDialog.Hide();
			}
			if (!notificationPopup.isDisplaying) {
				notificationPopup.HideImmediately();
			}
			worldPanel.Show();
			
			// Inactive inspectors get OnDeactivation again so their widgets are put away. The
			// active one restores its own state through RefocusStudio.
			foreach (MapInspector inspector in inspectors) {
				if (inspector == activeInspector)
					inspector.RefocusStudio();
				else
					inspector.OnDeactivation();
			}
		}
	}
	
	public void OnMapRotated () {
		soundInspector.spriteManager.Fit2DSpritesToPerspective();
	}
	
	public void UpdateHeights () {
		map.UpdateHeights();
		soundInspector.spriteManager.UpdatePositions();
	}
	
	public void OpenActiveSoundfield () {
		// The title is converted and truncated to 44 characters, as OnSoundfieldRenamed also does.
		titleLabel.text = Helpers.Text.Truncate(Helpers.Text.ASCIIToUTF8(Global.activeSoundfield.title), 44);
		artistLabel.text = Global.activeSoundfield.artistName;
		titleLabel.Show();
		artistLabel.Show();
		RepositionTitle();
		
		// Every inspector loads the soundfield before the map gains focus and the sound inspector
		// is selected.
		foreach (MapInspector inspector in inspectors) {
			inspector.OpenActiveSoundfield();
		}
		
		SetFocus(Studio.Focus.MAP);
		mapButtons[0].Activate();
		map.UpdateStartMarker();
	}
	
	public void CloseActiveSoundfield () {
		titleLabel.Hide();
		artistLabel.Hide();
		
		foreach (MapInspector inspector in inspectors) {
			inspector.CloseActiveSoundfield();
		}
		
		// Returns to the sound inspector, the state the constructor sets up.
		if (activeInspector != soundInspector)
			mapButtons[0].Activate();
	}
	
	public void UpdateSoundRadiusSlider (float value) {
		soundInspector.UpdateRadiusSlider(value);
	}
	
	public void FocusPlayer (SoundPlayer player) {
		soundInspector.FocusPlayer(player);
	}
	
	public void OnPlayerAdded (SoundPlayer player) {
		soundInspector.AddPlayer(player);
	}
	
	public void OnPlayerRemoved (SoundPlayer player) {
		soundInspector.RemovePlayer(player);
	}

	public void OnPhotoAdded () {
		infoInspector.OnPhotoAdded();
	}
	
	public void OnPhotoRemoved (Photo photo) {
		infoInspector.OnPhotoRemoved(photo);
	}
	
	public void OnSoundfieldAdded (Soundfield soundfield) {
		mainMenu.OnSoundfieldAdded(soundfield);
	}
	
	public void OnSoundfieldDeleted (Soundfield soundfield) {
		mainMenu.OnSoundfieldDeleted(soundfield);
		
		// If the currently opened soundfield is deleted, then 
		// throw focus back to the soundfield picker
		if ( soundfield == Global.activeSoundfield && focus != Studio.Focus.MAIN_MENU ) {
			SetFocus(Studio.Focus.MAIN_MENU);	
		}
	}
	
	public void OnSoundfieldRenamed (Soundfield soundfield) {
		if (soundfield == Global.activeSoundfield)
			titleLabel.text = Helpers.Text.Truncate(Helpers.Text.ASCIIToUTF8(soundfield.title), 44);
		mainMenu.OnSoundfieldRenamed(soundfield);
		infoInspector.OnSoundfieldRenamed(soundfield.title);
	}

	public void OnArtistRenamed (string newName) {
		artistLabel.text = newName;
	}

	/// <summary>
	/// While the map has focus, pressing the key selects the rotate tool and releasing it selects
	/// the first cursor button. No switch is made while a sound is being dragged in the sound
	/// inspector.
	/// </summary>
	private void OnRotateModKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (_focus == Studio.Focus.MAP) {
			if (activeInspector != soundInspector || !soundInspector.spriteManager.isDraggingSound) {
				if (down)
					cursorButtons[2].Activate();
				else 
					cursorButtons[0].Activate();
			}
		}
	}
	
	/// <summary>
	/// Same as the rotate modifier, using the move-to button.
	/// </summary>
	private void OnMoveToModKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (_focus == Studio.Focus.MAP) {
			if (activeInspector != soundInspector || !soundInspector.spriteManager.isDraggingSound) {
				if (down)
					cursorButtons[1].Activate();
				else 
					cursorButtons[0].Activate();
			}
		}
	}
	
	/// <summary>
	/// Each shortcut acts on key-down only, while unlocked and with the map in focus, and presses
	/// the matching map button.
	/// </summary>
	private void OnSoundMapShortcutKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (down)
			mapButtons[0].Activate();
	}
	
	private void OnHeightMapShortcutKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (down)
			mapButtons[1].Activate();
	}
	
	private void OnGroundColorMapShortcutKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (down)
			mapButtons[2].Activate();
	}
	
	private void OnSkyColorMapShortcutKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (down)
			mapButtons[3].Activate();
	}
	
	private void OnDescriptionMapShortcutKeyPressed (bool down) {
		if (isLocked)
			return;
		if (focus != Studio.Focus.MAP)
			return;
		
		if (down)
			mapButtons[4].Activate();
	}
	
	/// <summary>
	/// Clicks are ignored in fullscreen or while locked. With the map in focus, a click in the
	/// world viewport hands focus to the world, and a click in the map under the EDIT tool starts
	/// manipulation by the active inspector; only the sound inspector shows the drag cursor. With
	/// the world in focus, any click outside the menu button returns focus to the map.
	/// </summary>
	private void OnMouseDown () {
		if (!_fullscreen && !_isLocked) {
			switch (_focus) {
				case Studio.Focus.MAP: 
					if (worldInnerShadow.ContainsAbsolute(Nano.mouse.position)) {
						SetFocus(Studio.Focus.FIELD);
					} else if (mapInnerShadow.ContainsAbsolute(Nano.mouse.position) && _mapTool == StudioMapTool.EDIT) {
						activeInspector.isManipulating = true;
						if (activeInspector.GetType() == typeof(SoundMapInspector)) {
							cursor.type = Cursor.Type.DRAG;
						}
					}
					break;
				case Studio.Focus.FIELD:
					if (!menuButton.ContainsAbsolute(Nano.mouse.position)) {
						SetFocus(Studio.Focus.MAP);
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Ends a manipulation started in OnMouseDown and puts the sound inspector's drag cursor back
	/// to normal.
	/// </summary>
	private void OnMouseUp () {
		if (!_fullscreen && _focus == Studio.Focus.MAP && activeInspector.isManipulating) {
			activeInspector.isManipulating = false;
			
			if (StudioManager.studio.activeInspector.GetType() == typeof(SoundMapInspector)) {
				cursor.type = Cursor.Type.NORMAL;
			}
		}
	}
	
	private void OnFullscreenKeyPressed (bool down) {
		if ( down && _focus == Studio.Focus.FIELD ) {
			ToggleFullscreen();
		}
	}
	
	public void OnActivateMainMenu () {
		SetFocus(Studio.Focus.MAIN_MENU);
	}
	
	/// <summary>
	/// Closing the menu with its toggle always returns focus to the map.
	/// </summary>
	private void OnDeactivateMainMenu () {
		SetFocus(Studio.Focus.MAP);
	}
	/// <summary>
	/// Rotate mode hands map input to the orbiter until the button is deactivated.
	/// </summary>
	private void OnActivateRotateTool () {
		_mapTool = StudioMapTool.ROTATE;
		map.OnActivateOrbiter();
		cursor.type = Cursor.Type.ROTATE;
	}
	
	/// <summary>
	/// Back in EDIT, the cursor matches the active inspector, using the same rule as
	/// SwapMapToolIcons.
	/// </summary>
	private void OnDeactivateRotateTool () {
		_mapTool = StudioMapTool.EDIT;
		map.OnDeactivateOrbiter();
		if (activeInspector.GetType() == typeof(SoundMapInspector) || activeInspector.GetType() == typeof(InfoInspector)) {
			cursor.type = Cursor.Type.NORMAL;
		} else {
			cursor.type = Cursor.Type.DRAW;
		}
	}

	/// <summary>
	/// Move-to puts the walker into drag mode until the button is deactivated.
	/// </summary>
	private void OnActivateMoveToTool () {
		_mapTool = StudioMapTool.MOVE_TO;
		walker.inDragMode = true;
		cursor.type = Cursor.Type.MOVE_TO;
	}
	
	private void OnDeactivateMoveToTool () {
		_mapTool = StudioMapTool.EDIT;
		walker.inDragMode = false;
		if (activeInspector.GetType() == typeof(SoundMapInspector) || activeInspector.GetType() == typeof(InfoInspector)) {
			cursor.type = Cursor.Type.NORMAL;
		} else {
			cursor.type = Cursor.Type.DRAW;
		}
	}
	
	/// <summary>
	/// When the window is below the minimum size or outside the allowed aspect range, each side is
	/// raised to its minimum, one side is recomputed from the violated aspect limit, and a windowed
	/// resolution is requested. For example, with a minimum aspect of 1.25 and a too-tall window
	/// 1000 wide, the height becomes 1000 / 1.25 = 800. Layout then runs with the current Screen
	/// size.
	/// </summary>
	private void OnWindowResized () {
		float aspectRatio = (float) Screen.width / (float) Screen.height;
		if ( Screen.width < StudioManager.MIN_SCREEN_WIDTH || Screen.height < StudioManager.MIN_SCREEN_HEIGHT || aspectRatio < StudioManager.MIN_SCREEN_ASPECT || aspectRatio > StudioManager.MAX_SCREEN_ASPECT ) {
			int adjustedWidth  = Mathf.Max(Screen.width, StudioManager.MIN_SCREEN_WIDTH);
			int adjustedHeight = Mathf.Max(Screen.height, StudioManager.MIN_SCREEN_HEIGHT);
			if (aspectRatio < StudioManager.MIN_SCREEN_ASPECT) {
				adjustedHeight = (int) (adjustedWidth / StudioManager.MIN_SCREEN_ASPECT);
			} else if (aspectRatio > StudioManager.MAX_SCREEN_ASPECT) {
				adjustedWidth = (int) (adjustedHeight * StudioManager.MAX_SCREEN_ASPECT) + 1;
			}
			bool fullscreen = false;
			Screen.SetResolution(adjustedWidth, adjustedHeight, fullscreen);
		}
		
		Reposition();
	}
	
}
