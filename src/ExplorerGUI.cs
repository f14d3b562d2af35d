/*
 * Builds and drives the 2D overlay for the explorer. Init finds the box menu, styles, cursors and
 * progress bar in the scene, initialises the styles and box menu, and sends global load progress
 * to the progress bar. PopulateMenu, which needs those initialised styles, creates the exit,
 * fullscreen/windowed and sort buttons and the help label, and wires their events. ShowMenu and
 * HideMenu switch the shared _focus between MENU and FIELD, which decides how left clicks and
 * cursor states are handled. The progress bar is reparented between the menu camera and a field
 * box, and resizes move the right-aligned buttons and the centred help label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// Control class for the 2D graphical user interface

public class ExplorerGUI : MonoBehaviour {

	//-------------------------------------------------------------------------
	public enum Focus {
		/// <summary>
		/// MENU is set by ShowMenu and FIELD by HideMenu; OnMouseLeft and OnFullscreenButtonExit
		/// branch on this value.
		/// </summary>
		MENU,
		FIELD
	}
	
	//-------------------------------------------------------------------------
	// Constants
	
	private const int BUTTON_SMALL_SIZE 			= 22;
	/// <summary>
	/// Used as the width of the "tid" radio button and in the x offset of the button after it.
	/// </summary>
	private const int BUTTON_BIG_SIZE 				= 40;
	private const int BUTTON_BIG_SPACING 			= 0;
	/// <summary>
	/// Distance of the top-corner buttons and the sort group from the left or right screen edge;
	/// the vertical value is their distance from the top.
	/// </summary>
	private const int SCREEN_PADDING_HORIZONTAL 	= 20;
	private const int SCREEN_PADDING_VERTICAL 		= 16;
	
	//-------------------------------------------------------------------------
	// Properties

	public Color curtainColor;
	
	//-------------------------------------------------------------------------
	// Private properties
	
	private Focus _focus;
	
	/// <summary>
	/// Sits at the top-left padding corner and is visible only while a field is entered.
	/// </summary>
	private NanoButton exitFieldButton;
	/// <summary>
	/// The fullscreen and windowed buttons share the same top-right slot, and only one of them is
	/// shown at a time.
	/// </summary>
	private NanoButton fullscreenButton;
	private NanoButton windowedButton;
	
	/// <summary>
	/// Shown while navigation is locked inside a field and hidden in the menu or while the field
	/// cursor is active.
	/// </summary>
	private NanoLabel helpLabel;
	
	/// <summary>
	/// Holds the sort caption and three radio buttons; it is hidden while a group is focused and
	/// shown again when it is defocused.
	/// </summary>
	private NanoBin sortButtonBin;
	
	/// <summary>
	/// Reparented either to the menu camera or to a field box, depending on where the load happens.
	/// </summary>
	private ProgressBarController progressBarController;
	
	//-------------------------------------------------------------------------
	// Data
	
	[HideInInspector]
	public FieldBoxMenu boxMenu;
	[HideInInspector]
	public ExplorerStyles styles;
	
	//-------------------------------------------------------------------------
	// Cache
	
	private FieldCursor fieldCursor;
	/// <summary>
	/// Its state follows the hovered widget: Pointer over buttons, OpenHand in the menu, Arrow in
	/// the field.
	/// </summary>
	private AppleCursor appleCursor;
	
	//-------------------------------------------------------------------------
	// Init

	public void Init () {
		// Each lookup takes the first matching object in the scene, and all five are used later,
		// so the scene is expected to contain one of each.
		boxMenu = (FieldBoxMenu) FindObjectOfType( typeof(FieldBoxMenu) );
		styles = (ExplorerStyles) FindObjectOfType( typeof(ExplorerStyles) );
		fieldCursor = (FieldCursor) FindObjectOfType( typeof(FieldCursor) );
		appleCursor = (AppleCursor) FindObjectOfType( typeof(AppleCursor) );
		progressBarController = (ProgressBarController) FindObjectOfType( typeof(ProgressBarController) );
		
		// Styles are initialised first because PopulateMenu reads their widths and heights when
		// placing every button and icon.
		styles.Init();
		boxMenu.Init();
		
		// From here on, Global.progressHandler points at this progress bar's UpdateProgress.
		Global.progressHandler = progressBarController.UpdateProgress;
		// The bar starts in front of the menu camera while ExplorerManager waits for the database.
		ShowProgressBarOnScreen();
	}

	/// <summary>
	/// Called by ExplorerManager once the database has finished pulling, and only after Init,
	/// because it reads the initialised styles.
	/// </summary>
	public void PopulateMenu () {
	
		// The mouse and resize handlers are bound globally, so they fire no matter which widget is
		// under the mouse.
		Nano.BindMouseLeftEvent( OnMouseLeft );
		Nano.BindResizeEvent( OnApplicationResized );
		
		//--------------------------------------
		// Exit field button

		exitFieldButton = Nano.Button(
			new PixelRect(SCREEN_PADDING_HORIZONTAL, SCREEN_PADDING_VERTICAL, styles.buttonBigStyle.width, styles.buttonBigStyle.height),
			styles.buttonBigStyle 
		);
		// Activating this button leaves the field through ExplorerManager.ExitField, which ends in
		// ShowMenu.
		exitFieldButton.BindActivationEvent( ExplorerManager.ExitField );
		exitFieldButton.BindEnterEvent( OnAnyButtonEnter );
		exitFieldButton.BindExitEvent( OnAnyButtonExit );
		
		// The icon is centred as half the button size minus half the icon size; for example, a
		// 40-pixel button with a 24-pixel icon puts the icon at 8,8.
		Nano.Image( 
			exitFieldButton, 
			new PixelRect( 
				(exitFieldButton.width * 0.5f) - (styles.buttonBigIconExitStyle.width * 0.5f), 
				(exitFieldButton.height * 0.5f) - (styles.buttonBigIconExitStyle.height * 0.5f),
				styles.buttonBigIconExitStyle.width,
				styles.buttonBigIconExitStyle.height
			),
			styles.buttonBigIconExitStyle
		);
		
		// Hidden until HideMenu enters a field.
		exitFieldButton.Hide();
		
		//--------------------------------------
		// Toggle fullscreen button
		
		var gap = Nano.width - SCREEN_PADDING_HORIZONTAL - styles.buttonBigStyle.width;
		
		// The fullscreen button is the visible one of the pair at start.
		fullscreenButton = Nano.Button(
			new PixelRect( gap, SCREEN_PADDING_VERTICAL, styles.buttonBigStyle.width, styles.buttonBigStyle.height ),
			styles.buttonBigStyle
		);
		fullscreenButton.BindActivationEvent( OnFullscreenRequested );
		fullscreenButton.BindEnterEvent( OnFullscreenButtonEnter );
		fullscreenButton.BindExitEvent( OnFullscreenButtonExit );
		
		Nano.Image( 
			fullscreenButton, 
			new PixelRect( 
				(styles.buttonBigStyle.width * 0.5f) - (styles.buttonBigIconFullscreenStyle.width * 0.5f), 
				(exitFieldButton.height * 0.5f) - (styles.buttonBigIconFullscreenStyle.height * 0.5f),
				styles.buttonBigIconFullscreenStyle.width,
				styles.buttonBigIconFullscreenStyle.height
			),
			styles.buttonBigIconFullscreenStyle
		);
		
		//--------------------------------------
		// Sort parameter buttongroup

		sortButtonBin = Nano.Bin(
			new PixelRect( SCREEN_PADDING_HORIZONTAL, SCREEN_PADDING_VERTICAL, 250, 50)
		);
		
		// The caption sits at x 0, and the radio buttons start at x 75 to its right.
		Nano.AtlasLabel( sortButtonBin, new PixelVect2( 0, 7 ), "sorter efter:" );
			
		var sortByTimeButton = Nano.RadioButton(
			sortButtonBin,
			new PixelRect( 75, 0, BUTTON_BIG_SIZE, styles.buttonSmallStyle.height ),
			styles.buttonSmallStyle,
			"tid"
		);
		
		// Placed 3 pixels after the time button: 75 + 40 + 3 = 118.
		var sortByTeacherButton = Nano.RadioButton(
			sortButtonBin,
			new PixelRect( sortByTimeButton.x + BUTTON_BIG_SIZE + 3, 0, 55, styles.buttonSmallStyle.height ),
			styles.buttonSmallStyle,
			"lærer"
		);
		
		// Placed after the 55-pixel teacher button: 118 + 55 + 3 = 176.
		var sortBySchoolButton = Nano.RadioButton(
			sortButtonBin,
			new PixelRect( sortByTeacherButton.x +55 +3, 0, 55, styles.buttonSmallStyle.height ),
			styles.buttonSmallStyle,
			"skole"
		);
		
		// All three labels get the same 12,8 inset inside their button.
		sortByTimeButton.defaultLabel.SetPosition( new PixelVect2(12, 8) );
		sortByTeacherButton.defaultLabel.SetPosition( new PixelVect2(12, 8) );
		sortBySchoolButton.defaultLabel.SetPosition( new PixelVect2(12, 8) );

		// Each radio button maps to one FieldBoxMenu.SortParam through the handlers below.
		sortByTimeButton.BindActivationEvent( OnSortByTimeActivated );
		sortByTeacherButton.BindActivationEvent( OnSortByTeacherActivated );
		sortBySchoolButton.BindActivationEvent( OnSortBySchoolActivated );
		sortByTimeButton.BindEnterEvent( OnAnyButtonEnter );
		sortByTeacherButton.BindEnterEvent( OnAnyButtonEnter );
		sortByTimeButton.BindExitEvent( OnAnyButtonExit );
		sortByTeacherButton.BindExitEvent( OnAnyButtonExit );
		sortBySchoolButton.BindExitEvent( OnAnyButtonExit );
		sortBySchoolButton.BindEnterEvent( OnAnyButtonEnter );

		
		//--------------------------------------
		// Windowed button
		
		windowedButton = Nano.Button(
			new PixelRect( gap, SCREEN_PADDING_VERTICAL, styles.buttonBigStyle.width, styles.buttonBigStyle.height ),
			styles.buttonBigStyle
		);
		// The windowed button binds only activation, so hovering it does not change the cursor
		// state.
		windowedButton.BindActivationEvent( OnWindowedRequested );
		
		Nano.Image( 
			windowedButton, 
			new PixelRect( 
				(styles.buttonBigStyle.width * 0.5f) - (styles.buttonBigIconWindowedStyle.width * 0.5f), 
				(exitFieldButton.height * 0.5f) - (styles.buttonBigIconWindowedStyle.height * 0.5f),
				styles.buttonBigIconWindowedStyle.width,
				styles.buttonBigIconWindowedStyle.height
			),
			styles.buttonBigIconWindowedStyle
		);
		
		// Hidden until OnFullscreenRequested swaps it in one frame later.
		windowedButton.Hide();
		
		
		//--------------------------------------
		// Help text
		
		string text = 	"\nklik for at styre:\nbrug pile-tasterne til at bevæge dig\nbrug musen til at kigge rundt";
		
		// Anchored 90 pixels left of the horizontal centre and at the vertical centre;
		// OnApplicationResized reapplies the same formula.
		helpLabel = Nano.Label(
			new PixelVect2((int) (Nano.width * 0.5f) - (90), (int) (Nano.height * 0.5f)), text
		);
		
		helpLabel.Hide();

		// The box menu is populated last, after the overlay widgets exist.
		boxMenu.Populate();
	}
	
	/// <summary>
	/// Used while a field is loaded from its box. The bar is lifted 0.401 units above the box,
	/// rotated 90 degrees about X so it lies flat, scaled to 0.3, and its colour starts fully
	/// transparent before the fade-in.
	/// </summary>
	public void ShowProgressBarOnBox( FieldBoxPart box ) {
		Vector3 boxPositionCompensation = Vector3.up * 0.401f;
		Quaternion boxRotationCompensation = Quaternion.AngleAxis( 90, Vector3.right );
		Vector3 scale = Vector3.one * 0.3f;
		
		progressBarController.SetParent( box.transform, boxPositionCompensation, boxRotationCompensation, scale );
		progressBarController.SetColor( new Color(0,0,0,0) );
		progressBarController.FadeIn();
	}
	
	/// <summary>
	/// Puts the bar 0.1 units beyond the camera's near clip plane, so it renders in front of the
	/// scene. Its scale also follows the near plane: with nearClipPlane 0.3 it sits at z 0.4 with
	/// scale 0.03.
	/// </summary>
	public void ShowProgressBarOnScreen () {
		Transform cameraTransform = boxMenu.cam.transform;
		Vector3 position = Vector3.forward * ( boxMenu.cam.nearClipPlane + 0.1f );
		
		progressBarController.SetParent( 
			cameraTransform,
			position,
			Quaternion.identity,
			Vector3.one * boxMenu.cam.nearClipPlane * 0.1f
		);
		
		// This is white with zero alpha, so FadeIn brings it up from invisible.
		progressBarController.SetColor( new Color(1,1,1,0) );
		progressBarController.FadeIn();
	}
	
	/// <summary>
	/// The fade-out end disables the renderer through ProgressBarController.OnFadeEnd.
	/// </summary>
	public void HideProgressBar () {
		progressBarController.FadeOut();
	}
	
	/// <summary>
	/// isDown is true on press, so a release never toggles. In the menu (MENU focus) clicks are
	/// ignored here entirely.
	/// </summary>
	private void OnMouseLeft ( bool isDown ) {
		// toggle the lock only when clicking on a part of the screen that's not a button
		
		if ( _focus == Focus.FIELD && isDown && !exitFieldButton.ContainsAbsolute( Nano.mouse.position ) && !fullscreenButton.ContainsAbsolute( Nano.mouse.position ) ) {
			// Going through the property setter also flips the walker's interactivity and swaps
			// the field cursor against the apple cursor and help label.
			ExplorerManager.navigationLocked = !ExplorerManager.navigationLocked;
		}
		
	}
	
	private void OnFullscreenButtonEnter () {
		appleCursor.ChangeState( AppleCursor.State.Pointer );
	}
	
	/// <summary>
	/// Leaving this button restores the cursor that fits the current focus, unlike OnAnyButtonExit,
	/// which always restores Arrow.
	/// </summary>
	private void OnFullscreenButtonExit () {
		if ( _focus == Focus.MENU ) {
			appleCursor.ChangeState( AppleCursor.State.OpenHand );
		} else {
			appleCursor.ChangeState( AppleCursor.State.Arrow );
		}
	}
	
	private void OnAnyButtonEnter () {
		appleCursor.ChangeState( AppleCursor.State.Pointer );
	}
	
	private void OnAnyButtonExit () {
		appleCursor.ChangeState( AppleCursor.State.Arrow );
	}

	//-------------------------------------------------------------------------
	// Show and hide methods
	
	public void ShowMenu () {
		// Locking through the setter calls HideFieldCursor, which shows the help label; the
		// helpLabel.Hide call below must stay after this line to hide it again in the menu.
		ExplorerManager.navigationLocked = true;
		
		_focus = Focus.MENU;
		boxMenu.gameObject.SetActive( true );
		// The box menu is activated before being told the field was exited, so its own handlers
		// run on an active object.
		boxMenu.OnExitSoundfield();
		
		SetMenuFog();
		boxMenu.PopOutSelectedBox();
		// A load that ends here, such as a failed download, leaves no progress bar over the menu.
		HideProgressBar();

		exitFieldButton.Hide();
		helpLabel.Hide();

		// OpenHand is the menu cursor; Arrow and Pointer are used elsewhere.
		appleCursor.ChangeState( AppleCursor.State.OpenHand );
	}
	
	public void HideMenu () {
		// Deactivating the box menu object hides all its boxes while in the field.
		boxMenu.gameObject.SetActive( false );
		
		exitFieldButton.Show();
		// From here, left clicks outside the corner buttons toggle navigation through OnMouseLeft.
		_focus = Focus.FIELD;
		
		helpLabel.Show();
		appleCursor.Show();
	}
	
	public void SetMenuFog () {
		// These values come from boxMenu and are reapplied each time the menu is shown, since
		// EnterField overrides the fog density.
		RenderSettings.fogDensity = boxMenu.menuFogDensity;
		RenderSettings.fogColor = boxMenu.menuFogColor;
	}
	
	//-------------------------------------------------------------------------
	// Events
	
	private void OnApplicationResized () {
		
		// Uses the exit button's width, which comes from the same big button style as the
		// fullscreen and windowed buttons.
		int gap = Nano.width - SCREEN_PADDING_HORIZONTAL - exitFieldButton.width;
		
		fullscreenButton.x = gap;
		windowedButton.x = gap;

		// The field cursor and box menu recompute their own layout for the new screen size.
		fieldCursor.UpdateSize();
		boxMenu.OnApplicationResized();
		
		// Same centring formula as in PopulateMenu.
		helpLabel.x = (int) (Nano.width * 0.5f) - 90;
		helpLabel.y = (int) (Nano.height * 0.5f);
	}
	
	//------------------------------------------------------
	// Cursor visibility

	public void HideFieldCursor () {
		// Called by the ExplorerManager.navigationLocked setter when locking: the apple cursor and
		// help text replace the field cursor.
		fieldCursor.Hide();
		appleCursor.Show();
		helpLabel.Show();
	}
	
	/// <summary>
	/// The inverse of HideFieldCursor, used when navigation is unlocked.
	/// </summary>
	public void ShowFieldCursor () {
		fieldCursor.Show();
		appleCursor.Hide();
		helpLabel.Hide();
	}	

	//-------------------------------------------------------------------------
	// Events
	
	private void OnSortByTeacherActivated () {
		// Each sort handler only forwards its SortParam; the box menu does the reordering.
		boxMenu.OnSetSortParameter( FieldBoxMenu.SortParam.Teacher );
	}
	
	private void OnSortByTimeActivated () {
		boxMenu.OnSetSortParameter( FieldBoxMenu.SortParam.Time );
	}
	
	private void OnSortBySchoolActivated () {
		boxMenu.OnSetSortParameter( FieldBoxMenu.SortParam.School );
	}
	
	private void OnFullscreenRequested () {
		// The fullscreen button hides right away, and its windowed counterpart appears one frame
		// later.
		fullscreenButton.Hide();
		ExplorerManager.m.StartCoroutine( DelayShowWindowedButton() );
		
		var resolutions = Screen.resolutions;
		// Takes the last entry of Screen.resolutions and requests fullscreen with its size and
		// refresh rate.
		var resolution = resolutions[ resolutions.Length-1 ];

		Screen.SetResolution( resolution.width, resolution.height, true, resolution.refreshRate );
	}
	
	private void OnWindowedRequested () {
		// The windowed button hides right away, and its fullscreen counterpart appears one frame
		// later, the mirror of OnFullscreenRequested.
		Screen.fullScreen = false;
		windowedButton.Hide();
		ExplorerManager.m.StartCoroutine( DelayShowFullscreenButton() );
	}
	
	/// <summary>
	/// These coroutines run on ExplorerManager.m, not on this component.
	/// </summary>
	private IEnumerator DelayShowFullscreenButton() {
		yield return 0; // delay by one frame because we don't know what state the new screen and mouse is yet...
		fullscreenButton.Show();
	}
	
	private IEnumerator DelayShowWindowedButton() {
		yield return 0; // delay by one frame because we don't know what state the new screen and mouse is yet...
		windowedButton.Show();
	}
	
	public void OnFocusingGroup () {
		// Called when a group in the box menu takes focus, so the sort controls give way to it.
		sortButtonBin.Hide();
	}
	
	public void OnDefocusingGroup () {
		sortButtonBin.Show();
	}
	
}
