/*
 * Builds and drives a 3D menu in which each soundfield group is a pile of boxes. Init caches scene
 * objects. Populate creates one part object per soundfield and one group object per group, and
 * SortBoxPositions precomputes four target poses for each box: piled, exploded, ordered and
 * focused. Mouse handlers then tween boxes and the camera between those poses, moving state from
 * GROUPS (all piles) to GROUP (one group laid out in a row) to FIELD (one box pulled forward); the
 * back buttons reverse those steps. The group and part handlers return early while _isTweening is
 * set, and LockInteractionForSeconds holds it true for the length of each transition. Init must
 * run before Populate, and Populate before any handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class FieldBoxMenu : MonoBehaviour 
{
	public const float BOX_SIZE = 1f;
	public const float BOX_HEIGHT = 0.4f;
	public const float BOX_X_SPACING = 2.2f;
	
	/// <summary>
	/// Z of the row a selected group is laid out in; focused boxes sit at twice this, z = -10.
	/// </summary>
	private const float BOX_Z_OFFSET = -5f;
	/// <summary>
	/// Gap along -z between a box and its text label, so a title sits 0.9 in front of its box.
	/// </summary>
	private const float TEXT_BOX_SPACING = BOX_SIZE * 0.9f;
	private const float CAM_VIEW_WIDTH_PADDING = 5f;
	/// <summary>
	/// A pile wraps after 8 boxes: box 8 starts a new stack 1.6 further along +z, back at floor
	/// level.
	/// </summary>
	private const int MAX_BOXES_PER_PILE = 8;
	
	public const float MENU_DIVE_DURATION = 1.5f;
	/// <summary>
	/// Serves as the pile height, the x pitch between groups, the spacing unit of an ordered row
	/// and the group-view camera height.
	/// </summary>
	public const float MAX_PILE_HEIGHT = 3.2f;
	
	/// <summary>
	/// The default, Time, matches the SortGroupsByTime call in Populate, so choosing Time first
	/// does nothing.
	/// </summary>
	public enum SortParam {Time, Teacher, School}
	/// <summary>
	/// GROUPS shows all piles, GROUP shows one group laid out in a row, and FIELD shows one box
	/// pulled out of that row.
	/// </summary>
	public enum State { GROUPS, GROUP, FIELD }
	
	public TextRenderer	groupTitleRenderer;
	public TextRenderer teacherNameRenderer;
	
	public TextRenderer fieldTitleRenderer;
	public TextRenderer fieldArtistNameRenderer;
	public TextRenderer fieldDescriptionRenderer;
	
	public Material boxMaterial;
	
	SortParam 				sortParam;
	ExplorerGUI 			gui;
	
	/// <summary>
	/// Maps each database group to the scene object built for it in Populate. SortBoxPositions
	/// looks groups up here, so it can only run once Populate has filled this map.
	/// </summary>
	[HideInInspector]
	public Dictionary<RemoteSoundfieldGroup, FieldBoxPartGroup>	boxGroups;
	
	/// <summary>
	/// Non-null from OnGroupDown until OnBackToGroupsDown.
	/// </summary>
	FieldBoxPartGroup 		selectedGroup;
	/// <summary>
	/// Set by the first click on a box and cleared by OnBackToGroupDown; a second click on the same
	/// box dives into it.
	/// </summary>
	FieldBoxPart 			selectedPart;
	
	[HideInInspector]
	public Camera 			cam;
	CameraCurtain			curtain;
	BoxCameraController		cameraController;
	/// <summary>
	/// Overview glide range in x, from the first group's x to the last group's x. It is kept so
	/// OnBackToGroupsDown can restore it after a group view has narrowed the range.
	/// </summary>
	float camGroupsConstraintXMin;
	float camGroupsConstraintXMax;
	Vector3					defaultCamPosition;
	Quaternion				defaultCamRotation;
	
	public BoxMenu3DButton 	backToGroupsButton;
	public BoxMenu3DButton	backToGroupButton;
	
	/// <summary>
	/// True while a transition runs; group and part handlers ignore input while it is set.
	/// </summary>
	bool _isTweening;
	public bool isTweening { get { return _isTweening; } }
	
	/// <summary>
	/// Fog settings as they are when Init runs, exposed through the read-only properties.
	/// </summary>
	float _menuFogDensity;
	public float menuFogDensity { get { return _menuFogDensity; } }
	Color _menuFogColor;
	public Color menuFogColor { get { return _menuFogColor; } }
	
	/// <summary>
	/// Indexed by deadline.Month - 1, so month 1 maps to index 0.
	/// </summary>
	readonly string[] MONTH_LOOKUP = { "Jan", "Feb", "Mar", "Apr", "Maj", "Jun", "Jul", "Aug", "Sep", "Okt", "Nov", "Dec" };
	
	/// <summary>
	/// Lets repeated OnPartOver calls lift the box only on the first call of a hover.
	/// </summary>
	bool isMouseOverPart;
	
	[HideInInspector]
	public State state;
	
	AppleCursor appleCursor;
	
	/// <summary>
	/// Finds the scene-wide objects by type and switches off both back buttons' colliders at start,
	/// before any group is chosen.
	/// </summary>
	public void Init () 
	{
		gui = FindObjectOfType(typeof(ExplorerGUI)) as ExplorerGUI;
		cam = GetComponentInChildren<Camera>();
		curtain = FindObjectOfType(typeof(CameraCurtain)) as CameraCurtain;
		cameraController = FindObjectOfType(typeof(BoxCameraController)) as BoxCameraController;
		appleCursor = FindObjectOfType(typeof(AppleCursor)) as AppleCursor;
		
		backToGroupsButton.GetComponent<Collider>().enabled = false;
		backToGroupButton.GetComponent<Collider>().enabled = false;
		
		_menuFogDensity = RenderSettings.fogDensity;
		_menuFogColor = RenderSettings.fogColor;
	}
	
	/// <summary>
	/// Creates the scene objects for every group and soundfield, positions them, and sets the
	/// overview camera and glide range. It then wires the back buttons and glides the camera in
	/// over 3 seconds, with interaction locked for that time. The text renderers are initialised
	/// first because SortBoxPositions and UpdateDescriptionHeight use them.
	/// </summary>
	public void Populate () 
	{
		groupTitleRenderer.Init(this);
		teacherNameRenderer.Init(this);
		
		fieldTitleRenderer.Init(this);
		fieldArtistNameRenderer.Init(this);
		fieldDescriptionRenderer.Init(this);
		
		// sort groups by date
		ExplorerManager.database.SortGroupsByTime();
		
		// count all boxes
		int totalBoxCount = 0;
		foreach (RemoteSoundfieldGroup group in ExplorerManager.database.remoteGroups)
		{
			totalBoxCount += group.remoteSoundfields.Length;
		}
		
		// initialize groups and parts
		GameObject boxes = new GameObject("field boxes");
		// All boxes live under one parent below the menu object.
		boxes.transform.parent = ExplorerManager.m.menuObject.transform;
		boxGroups = new Dictionary<RemoteSoundfieldGroup, FieldBoxPartGroup>();
		
		int g = 0;
		foreach (RemoteSoundfieldGroup remoteGroup in ExplorerManager.database.remoteGroups)
		{
			GameObject groupObj = new GameObject(remoteGroup.name);
			groupObj.transform.parent = boxes.transform;
			
			FieldBoxPartGroup group = groupObj.AddComponent<FieldBoxPartGroup>();
			boxGroups.Add(remoteGroup, group);
			group.soundfieldGroup = remoteGroup;
			
			// The mesh compound is a sibling of the group object under the shared parent; every
			// part of the group is added to it below, and it draws with boxMaterial.
			GameObject compoundObj = new GameObject("Mesh Compound");
			compoundObj.transform.parent = boxes.transform;
			group.meshCompound = compoundObj.AddComponent<MeshCompound>();
			group.meshCompound.GetComponent<Renderer>().material = boxMaterial;
			
			// One slot per soundfield, filled in remoteSoundfields order, which SortBoxPositions
			// relies on when it indexes parts by p.
			group.parts = new FieldBoxPart[remoteGroup.remoteSoundfields.Length];
			
			// initialize all parts
			int p = 0;
			foreach (RemoteSoundfield remoteSoundfield in remoteGroup.remoteSoundfields)
			{
				GameObject boxObj = new GameObject(remoteSoundfield.title);
				boxObj.transform.parent = groupObj.transform;
				
				group.parts[p] = boxObj.AddComponent<FieldBoxPart>();
				group.parts[p].remoteSoundfield = remoteSoundfield;
				
				group.meshCompound.Add(group.parts[p]);
				
				// Each part is added to the compound before Init, and its description height is
				// measured against the description renderer afterwards.
				group.parts[p].Init();
				group.parts[p].UpdateDescriptionHeight(fieldDescriptionRenderer);
				
				p++;
			}
			g++;
		}
		
		// Needs boxGroups to be complete, since it reads every group's parts.
		SortBoxPositions();
		
		// get groups and compute camera constraints
		FieldBoxPartGroup firstGroup = boxGroups[ExplorerManager.database.remoteGroups[0]];
		// Relies on the sort order from SortGroupsByTime above and at least one group existing; an
		// empty database would throw here. The first and last groups bound the overview glide in
		// x.
		FieldBoxPartGroup lastGroup = boxGroups[ExplorerManager.database.remoteGroups[boxGroups.Count-1]];
		
		// initialize overview camera transform
		GetCameraTransformFor(firstGroup, out defaultCamPosition, out defaultCamRotation);
		
		// update group overview camera x-axis glide constraints
		camGroupsConstraintXMin = firstGroup.transform.position.x;
		camGroupsConstraintXMax = lastGroup.transform.position.x;
		cameraController.constraintXMin = camGroupsConstraintXMin;
		cameraController.constraintXMax = camGroupsConstraintXMax;
		
		// Keeps the start position inside the glide range just set.
		defaultCamPosition = new Vector3(Mathf.Clamp(defaultCamPosition.x, cameraController.constraintXMin, cameraController.constraintXMax), defaultCamPosition.y, defaultCamPosition.z);
			
		// init buttons
		backToGroupsButton.EnterHandler = OnBackToGroupsEnter;
		backToGroupsButton.ExitHandler	= OnBackToGroupsExit;
		backToGroupsButton.DownHandler	= OnBackToGroupsDown;
		
		backToGroupButton.EnterHandler 	= OnBackToGroupEnter;
		backToGroupButton.ExitHandler 	= OnBackToGroupExit;
		backToGroupButton.DownHandler 	= OnBackToGroupDown;
		
		// Each button's handlers are assigned before its Init runs.
		backToGroupsButton.Init();
		backToGroupButton.Init();
		
		//tween camera
		float duration = 3f;
		iTween.MoveTo(cam.gameObject, iTween.Hash("position", defaultCamPosition, "easeType", "easeOutQuad", "time", duration));
		iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", defaultCamRotation.eulerAngles, "easeType", "easeOutQuad", "time", duration));
		// Locks input for exactly the camera tween's duration.
		StartCoroutine(LockInteractionForSeconds(duration));
	}

	/// <summary>
	/// Re-sorts the database's group order and lays the groups out again; choosing the current
	/// parameter again does nothing.
	/// </summary>
	public void OnSetSortParameter (SortParam newParam)
	{
		// don't update if we want to sort by the same parameter
		if (sortParam == newParam)
			return;
		
		switch (newParam)
		{
		case SortParam.Time:
			ExplorerManager.database.SortGroupsByTime();
			break;
		case SortParam.Teacher:
			ExplorerManager.database.SortGroupsByTeacher();
			break;
		case SortParam.School:
			ExplorerManager.database.SortGroupsBySchool();
			break;
		default:
			break;
		}
		
		sortParam = newParam;
		// Groups move to their new order, and every box snaps back to its piled pose.
		SortBoxPositions();
	}
	
	/// <summary>
	/// Places group g at x = g*3.2 minus half the row width. Every box's four poses are computed
	/// from its index p and the group's box count, and each box is then snapped to its piled pose
	/// and rotation. The group title and teacher labels are built along the way and handed to their
	/// two renderers in one call each.
	/// </summary>
	void SortBoxPositions () 
	{
		int groupCount = ExplorerManager.database.remoteGroups.Length;
		string[] 	groupTitles = new string[groupCount];
		Vector3[]	groupTitlesPosition = new Vector3[groupCount];
		
		string[]	teacherNames = new string[groupCount];
		Vector3[]	teacherNamesPosition = new Vector3[groupCount];
		
		// The full x span of the row of groups (pitch MAX_PILE_HEIGHT
		// between groups, plus one box), so subtracting half of it centres the row on x = 0. With
		// 3 groups: 3.2*2+1 = 7.4, so groups sit at -3.7, -0.5, 2.7.
		float groupRowWidth = MAX_PILE_HEIGHT * (ExplorerManager.database.remoteGroups.Length - 1) + BOX_SIZE;
		
		// position groups
		int g = 0;
		foreach (RemoteSoundfieldGroup remoteGroup in ExplorerManager.database.remoteGroups)
		{
			FieldBoxPartGroup group = boxGroups[remoteGroup];
			
			float xOff = g * MAX_PILE_HEIGHT - groupRowWidth * 0.5f;
			group.transform.position = new Vector3(xOff, 0f, 0f);
			
			// position parts
			int p = 0;
			foreach (RemoteSoundfield remoteField in remoteGroup.remoteSoundfields)
			{
				// group description
				// split into multiple lines
				groupTitles[g] = Helpers.Text.AddLineBreaks(remoteGroup.name, 12);
				// A name already wrapped onto two lines gets the class name after a space; a
				// one-line name gets it on a new line. With an empty class name no space is added,
				// so the date follows the line break directly as (Mon Year).
				groupTitles[g] += (groupTitles[g].Contains("\n")) ? " " + remoteGroup.className : "\n" + remoteGroup.className;
				if (remoteGroup.className.Length > 0)
					groupTitles[g] += " ";
				groupTitles[g] += "("+MONTH_LOOKUP[remoteGroup.deadline.Month-1]+" "+remoteGroup.deadline.Year+")";
				
				// The title sits 0.9 in front (-z) of the group, and the teacher name a further
				// 0.6 in front of the title.
				groupTitlesPosition[g] = group.transform.position - Vector3.forward * TEXT_BOX_SPACING;

				teacherNames[g] = Helpers.Text.AddLineBreaks(remoteGroup.teacher, 12);
				teacherNamesPosition[g] = groupTitlesPosition[g] - Vector3.forward * 0.6f;
				
				// part position
				float yOffsetNormalized = (remoteGroup.remoteSoundfields.Length == 1) ? 0 : (p / (remoteGroup.remoteSoundfields.Length - 1f));

				// Stack height wraps every 8 boxes, and integer division moves each further 8 into
				// a new stack. For box 9: y = 1*0.4 = 0.4 and z = 1*1.6 = 1.6.
				float yOffPile = (p % MAX_BOXES_PER_PILE) * BOX_HEIGHT;
				float zOffPile = (p / MAX_BOXES_PER_PILE) * BOX_SIZE * 1.6f;
				
				// The ordered row spans count*3.2 in x. With 5 boxes they sit 4 apart, from xOff
				// to xOff+16.
				float yOffScale = remoteGroup.remoteSoundfields.Length * MAX_PILE_HEIGHT;
				
				group.parts[p].height = BOX_HEIGHT;
				
				group.parts[p].piledPosition =	new Vector3		(	xOff,
																	yOffPile,
																	zOffPile);
				
				// The exploded pose spreads the pile 10% taller and pulls it 0.2 toward -z.
				group.parts[p].explodedPosition =	new Vector3		(	xOff,
																		yOffPile * 1.1f,
																		zOffPile - 0.2f);
				
				group.parts[p].orderedPosition	=	new Vector3		(	xOff + yOffsetNormalized * yOffScale,
																		0,
																		BOX_Z_OFFSET);
				group.parts[p].focusedPosition	=	new Vector3		(	xOff + yOffsetNormalized * yOffScale,
																		0,
																		BOX_Z_OFFSET*2);
				
				group.parts[p].transform.position = group.parts[p].piledPosition;
				// Box 0 sets the pile's base facing of -90° about y. The other boxes turn a random
				// whole amount from -45 up to 44 degrees from it, and all boxes share box 0's
				// facing when exploded.
				if (p == 0){
					group.parts[p].piledRotation 	= Quaternion.AngleAxis(-90f, Vector3.up);
					group.parts[p].explodedRotation	= group.parts[p].piledRotation;
				} else {
					group.parts[p].piledRotation 	= group.parts[0].piledRotation * Quaternion.AngleAxis(Random.Range(-45, 45), Vector3.up);
					group.parts[p].explodedRotation	= group.parts[0].piledRotation;
				}
				
				// Ordered boxes face 90° about y, and focused boxes face 270°.
				group.parts[p].orderedRotation	=	Quaternion.AngleAxis(90f, Vector3.up);
				
				group.parts[p].transform.rotation = group.parts[p].piledRotation;
				
				group.parts[p].focusedRotation	=	Quaternion.AngleAxis(270f, Vector3.up);
				
				p++;
			}
			g++;
		}
		
		// set group text labels
		groupTitleRenderer.Populate(groupTitles, groupTitlesPosition);
		teacherNameRenderer.Populate(teacherNames, teacherNamesPosition);
	}
	
	public void OnApplicationResized ()
	{
		backToGroupButton.OnApplicationResized();
		backToGroupsButton.OnApplicationResized();
	}
	
	public void OnExitSoundfield ()
	{
		backToGroupButton.Enable();
	}
	
	/// <summary>
	/// Explodes a pile on hover by tweening each box to its exploded pose, with lower boxes faster.
	/// Duration is 0.15 + 0.1*normalized index, so a 3-box group takes 0.15, 0.2 and 0.25 s. The
	/// hover is ignored for the selected group, during drags and while locked.
	/// </summary>
	public void OnGroupEnter (FieldBoxPartGroup group)
	{
		if (_isTweening)				return;
		
		if (group == selectedGroup)		return;
		if (cameraController.isDragging)	return;
		

		int p = 0;
		foreach (FieldBoxPart part in group.parts)
		{
			float yOffsetNormalized = (group.parts.Length == 1) ? 0 : p / (group.parts.Length - 1f);
			float d = 0.15f + yOffsetNormalized * 0.1f;
			
			iTween.Stop(part.gameObject);
			iTween.MoveTo(part.gameObject, iTween.Hash("position", part.explodedPosition, "easeType", "easeOutQuad", "time", d));
			iTween.RotateTo(part.gameObject, iTween.Hash("rotation", part.explodedRotation.eulerAngles, "easeType", "easeOutQuad", "time", d));
			p++;
		}
		
		group.isExploded = true;
	}
	
	/// <summary>
	/// Explodes the group if it is not exploded yet, so a hover that began during a lock still
	/// takes effect once the lock ends.
	/// </summary>
	public void OnGroupOver (FieldBoxPartGroup group)
	{
		if (_isTweening)					return;
		if (cameraController.isDragging)	return;
		
		if (! group.isExploded)
			OnGroupEnter(group);
		appleCursor.ChangeState(AppleCursor.State.Pointer);
	}
	
	/// <summary>
	/// Restacks a hovered pile. The value passed as the duration is BOX_HEIGHT, 0.4, so boxes take
	/// 0.32 to 0.4 s.
	/// </summary>
	public void OnGroupExit (FieldBoxPartGroup group)
	{
		if (_isTweening) 				return;
		
		if (group == selectedGroup)		return;
		if (cameraController.isDragging)	return;
		
		float height = BOX_HEIGHT;
		TweenGroupToPileFormation(group, height);
		group.isExploded = false;
		
		appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}
	
	/// <summary>
	/// Selects a group: its boxes form the ordered row, the camera moves to that row, and the x
	/// glide range narrows to the first and last box. Each box is labelled with its title and
	/// artist. isExploded is cleared because the group is no longer piled, and the part colliders
	/// are switched on so the boxes receive their own events.
	/// </summary>
	public void OnGroupDown (FieldBoxPartGroup group)
	{
		if (_isTweening)				return;
		
		if (cameraController.isDragging)	return;
		
		selectedGroup = group;
		
		float time = 0.7f;
		
		// tween cam and all parts to new position
		TweenGroupToOrderedFormation(group, time);
		TweenCameraToGroupView(group, time);
		// Reads selectedGroup, so it must come after the assignment above.
		UpdateCameraConstraintsFor(selectedGroup);
		cameraController.StopGlide();
		
		// set text renderers
		string[] 	titles			= new string[selectedGroup.parts.Length];
		string[]	artists			= new string[selectedGroup.parts.Length];
		Vector3[]	titlePositions	= new Vector3[selectedGroup.parts.Length];
		Vector3[]	artistPositions	= new Vector3[selectedGroup.parts.Length];
		
		for (int i = 0; i < selectedGroup.parts.Length; i++)
		{
			titles[i] = Helpers.Text.AddLineBreaks(selectedGroup.parts[i].remoteSoundfield.title, 12);
			artists[i] = Helpers.Text.AddLineBreaks(selectedGroup.parts[i].remoteSoundfield.artist, 18);
			
			titlePositions[i]	= selectedGroup.parts[i].orderedPosition - Vector3.forward * TEXT_BOX_SPACING;
			
			// The artist label sits below the title by the title's rendered height scaled by
			// 0.005, plus 0.05.
			float titleHeight = fieldTitleRenderer.font.CalculateHeight(titles[i]) * 0.005f;
			
			artistPositions[i]	= titlePositions[i] - Vector3.forward * (titleHeight + 0.05f);
		}
		
		fieldTitleRenderer.Populate(titles, titlePositions);
		fieldArtistNameRenderer.Populate(artists, artistPositions);
			
		// lock inteaction
		StartCoroutine(LockInteractionForSeconds(time));
		
		// enable the back button
		backToGroupsButton.Enable();
		
		selectedGroup.SetPartCollidersActiveFlag(true);
		
		group.isExploded = false;
		state = State.GROUP;
		
		appleCursor.ChangeState(AppleCursor.State.Arrow);
		gui.OnFocusingGroup();
	}

	/// <summary>
	/// Lifts the hovered box 0.2 above its ordered height in 0.1 s; ignored while the box's preview
	/// is loading.
	/// </summary>
	public void OnPartEnter (FieldBoxPart part)
	{
		if (_isTweening)										return;
		
		if (part.remoteSoundfield.isLoadingPreview)				return;
		if (cameraController.isDragging)							return;
		
		float time = 0.1f;
		
		iTween.Stop(part.gameObject);
		iTween.MoveTo(part.gameObject, iTween.Hash("y", part.orderedPosition.y + 0.2f, "easeType", "easeOutQuad", "time", time));
		appleCursor.ChangeState(AppleCursor.State.Pointer);
	}
	
	/// <summary>
	/// Turns the hovered box about y by 40 times the frame time on each call, after the first call
	/// has lifted it.
	/// </summary>
	public void OnPartOver (FieldBoxPart part)
	{
		if (_isTweening)										return;
		
		if (part.remoteSoundfield.isLoadingPreview)				return;
		if (cameraController.isDragging)	return;
		
		if (!isMouseOverPart) OnPartEnter(part);
		isMouseOverPart = true;
		
		part.transform.Rotate(0, Time.deltaTime * 40, 0);
	}
	
	/// <summary>
	/// The hover flag is cleared before the guards, so a later hover lifts the box again even when
	/// this exit is ignored.
	/// </summary>
	public void OnPartExit (FieldBoxPart part)
	{
		isMouseOverPart = false;
		
		if (_isTweening)										return;
		
		if (part.remoteSoundfield.isLoadingPreview)				return;
		if (cameraController.isDragging)	return;
		
		float time = 0.2f;
		
		iTween.Stop(part.gameObject);
		iTween.MoveTo(part.gameObject, iTween.Hash("y", part.orderedPosition.y, "easeType", "easeOutQuad", "time", time));
		
		// Snaps the spun box to the nearest quarter turn when the mouse leaves; angles of 315° and
		// above, and 45° and below, fall back to 0.
		float angle = 0;
		float yAngle = part.transform.rotation.eulerAngles.y;
		if (yAngle > 45 && yAngle < 135)
			angle = 90;
		else if (yAngle >= 135 && yAngle < 225)
			angle = 180;
		else if (yAngle >= 225 && yAngle < 315)
			angle = 270;
		
		iTween.RotateTo(part.gameObject,	iTween.Hash(	"y",					angle,
														"easeType",				"easeOutQuad",
														"time",					time));
		
		appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}
	
	/// <summary>
	/// A first click focuses a box: the box moves to its focused pose with its description beside
	/// it (1.8 in x, 0.5 in z), and the camera follows. Only the back-to-group button stays
	/// enabled. The preview is then requested, or applied at once if it is already loaded and the
	/// lid is not yet opened. A second click on the same box dives in.
	/// </summary>
	public void OnPartDown (FieldBoxPart part)
	{
		if (_isTweening)										return;
		
		if (part.remoteSoundfield.isLoadingPreview)				return;
		if (cameraController.isDragging)							return;
		
		// dive into the box on the second click
		if (part == selectedPart && !part.remoteSoundfield.isLoadingPreview)
		{
			DiveIntoSelectedBox();
			appleCursor.ChangeState(AppleCursor.State.Arrow);
			appleCursor.Hide();
		}
		else
		{
			selectedPart = part;
			
			float time = 0.5f;
			
			fieldDescriptionRenderer.Populate(part.wrappedDescription, part.focusedPosition + new Vector3(BOX_SIZE * 1.8f, 0f, 0.5f));
			
			iTween.Stop(part.gameObject);
			iTween.MoveTo(part.gameObject, iTween.Hash("position", part.focusedPosition, "easeType", "easeOutQuad", "time", time));
			iTween.RotateTo(part.gameObject, iTween.Hash("rotation", part.focusedRotation.eulerAngles, "easeType", "easeOutQuad", "time", time));
			
			TweenCameraToSelectedPart(time);
			
			cameraController.dragDirection = BoxCameraController.Direction.FORWARD;
			cameraController.StopGlide();
			
			StartCoroutine(LockInteractionForSeconds(time));
			
			backToGroupButton.Enable();
			backToGroupsButton.Disable();
			
			// The loader calls OnPreviewLoaded back, and that method drops the result if this box
			// is no longer selected.
			if (part.remoteSoundfield.isPreviewLoaded == false)
			{
				// show progress bar
				gui.ShowProgressBarOnBox(part);
				
				// Load preview
				part.remoteSoundfield.LoadBoxPreview(OnPreviewLoaded);
			}
			else if (!part.isOpened)
			{
				OnPreviewLoaded(part.remoteSoundfield);
			}
			
			state = State.FIELD;
			appleCursor.ChangeState(AppleCursor.State.Arrow);
		}
	}
	
	public void OnBackToGroupsEnter ()
	{
		appleCursor.ChangeState(AppleCursor.State.Pointer);
	}
	
	public void OnBackToGroupsExit ()
	{
		appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}
	
	/// <summary>
	/// Returns from a group row to all piles. The camera move reads selectedGroup, so it runs
	/// before selectedGroup is cleared. The overview glide range saved in Populate is restored.
	/// </summary>
	public void OnBackToGroupsDown ()
	{
		float time = 0.7f;
		
		TweenCameraToPileView(time);
		
		cameraController.constraintXMin = camGroupsConstraintXMin;
		cameraController.constraintXMax = camGroupsConstraintXMax;
		cameraController.StopGlide();
		
		selectedGroup.SetPartCollidersActiveFlag(false);
		TweenGroupToPileFormation(selectedGroup, time);
		selectedGroup = null;
		
		StartCoroutine(LockInteractionForSeconds(time));
		
		state = State.GROUPS;
		appleCursor.ChangeState(AppleCursor.State.Arrow);
		gui.OnDefocusingGroup();
	}
	
	public void OnBackToGroupEnter ()
	{
		appleCursor.ChangeState(AppleCursor.State.Pointer);
	}
	
	public void OnBackToGroupExit ()
	{
		appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}

	/// <summary>
	/// Returns the focused box to its place in the row. The camera move runs while selectedPart is
	/// still set, so the view centres on that box rather than on the group's first one; only then
	/// is selectedPart cleared. If the preview is still loading, its progress bar is hidden.
	/// </summary>
	public void OnBackToGroupDown ()
	{
		float time = 0.7f;
		
		iTween.Stop(selectedPart.gameObject);
		iTween.MoveTo(selectedPart.gameObject, iTween.Hash("position", selectedPart.orderedPosition, "easeType", "easeOutQuad", "time", time));
		iTween.RotateTo(selectedPart.gameObject,	iTween.Hash("rotation",		selectedPart.orderedRotation.eulerAngles,
																"easeType",		"easeOutQuad",
																"time", time));
		TweenCameraToGroupView(selectedGroup, time);
		
		cameraController.dragDirection = BoxCameraController.Direction.RIGHT;
		cameraController.StopGlide();
		UpdateCameraConstraintsFor(selectedGroup);
		
		StartCoroutine(LockInteractionForSeconds(time));
		
		backToGroupsButton.Enable();
		
		if (selectedPart.remoteSoundfield.isLoadingPreview)
		{
			gui.HideProgressBar();
		}
		selectedPart = null;
		state = State.GROUP;
		
		appleCursor.ChangeState(AppleCursor.State.Arrow);
	}
	
	public void OnFloorDown ()
	{
		appleCursor.ChangeState(AppleCursor.State.ClosedHand);
	}
	
	public void OnFloorUp ()
	{
		appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}
	
	/// <summary>
	/// Builds the terrain and opens the lid only if the loaded field still belongs to the selected
	/// box; a result that arrives after the user has moved on is dropped.
	/// </summary>
	public void OnPreviewLoaded (RemoteSoundfield remoteField)
	{
		if (selectedPart != null && remoteField == selectedPart.remoteSoundfield)
		{
			selectedPart.BuildPreviewTerrain(remoteField.heightmap, remoteField.colormap);
			selectedPart.OpenLid();
			gui.HideProgressBar();
		}
	}
	
	/// <summary>
	/// Restacks a group with the bottom boxes arriving first, as each duration runs from 0.8*time
	/// for the bottom box to time for the top box. With time 0.7 that is 0.56 s for the bottom and
	/// 0.7 s for the top.
	/// </summary>
	void TweenGroupToPileFormation (FieldBoxPartGroup group, float time)
	{
		int p = 0;
		foreach (FieldBoxPart part in group.parts)
		{
			float yOffsetNormalized = (group.parts.Length == 1) ? 0 : p / (group.parts.Length - 1f);
			float d = time - time * 0.2f + yOffsetNormalized * time * 0.2f;
			
			iTween.Stop(part.gameObject);
			iTween.MoveTo(part.gameObject, iTween.Hash("position", part.piledPosition, "easeType", "easeOutQuad", "time", d));
			iTween.RotateTo(part.gameObject, iTween.Hash("rotation", part.piledRotation.eulerAngles, "easeType", "easeOutQuad", "time", d));
			p++;
		}
	}
	
	void TweenGroupToOrderedFormation (FieldBoxPartGroup group, float time)
	{
		foreach (FieldBoxPart part in group.parts)
		{
			iTween.Stop(part.gameObject);
			iTween.MoveTo(part.gameObject, iTween.Hash("position", part.orderedPosition, "easeType", "easeOutQuad", "time", time));
			iTween.RotateTo(part.gameObject, iTween.Hash("rotation", part.orderedRotation.eulerAngles, "easeType", "easeOutQuad", "time", time));
		}
	}
	
	/// <summary>
	/// Frames selectedGroup's pile from the overview angle, so callers must not have cleared
	/// selectedGroup yet.
	/// </summary>
	void TweenCameraToPileView (float time)
	{
		iTween.Stop(cam.gameObject);
		
		Vector3 cameraPosition;
		Quaternion cameraRotation;
		GetCameraTransformFor(selectedGroup, out cameraPosition, out cameraRotation);
		
		iTween.MoveTo(cam.gameObject,	iTween.Hash("position", cameraPosition,
													"easeType",	"easeOutQuad",	
													"time",		time));
		
		// look at pile while moving 
		iTween.RotateTo(cam.gameObject,	iTween.Hash("rotation",		cameraRotation.eulerAngles,
													"easeType",		"easeOutQuad",
													"time", time));
	}

	/// <summary>
	/// The camera goes to (origin.x, 3.2, -7.2) and looks at a point 0.7 in front of the origin
	/// box. For a row box at z = -5 it looks toward (x, 0, -5.7), along (0, -3.2, 1.5).
	/// </summary>
	void TweenCameraToGroupView (FieldBoxPartGroup group, float time)
	{
		// either focus the first box of the group or the selected part box
		Vector3 origin = (selectedPart == null) ? group.parts[0].orderedPosition : selectedPart.orderedPosition;
		
		float height = MAX_PILE_HEIGHT;
        
        Vector3 camPos = new Vector3(origin.x, height, -7.2f);
        
        Quaternion camRot = Quaternion.LookRotation((origin - camPos) - Vector3.forward * FieldBoxMenu.BOX_SIZE * .7f);
			
        iTween.Stop(cam.gameObject);
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", camPos, "easeType", "easeOutQuad", "time", time));
        iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", camRot.eulerAngles, "easeType", "easeOutQuad", "time", time));
	}
	
	/// <summary>
	/// After moving the camera, allows forward scrolling along z by however much the part's
	/// description height exceeds 3. A height of 5 gives 2 units of travel, and a height of 3 or
	/// less gives none.
	/// </summary>
	void TweenCameraToSelectedPart (float time)
	{
		Vector3 cameraPosition;
		Quaternion cameraRotation;
		GetCameraTransformFor(selectedPart, out cameraPosition, out cameraRotation);
		
		iTween.Stop(cam.gameObject);
		iTween.MoveTo(cam.gameObject,	iTween.Hash("position", cameraPosition,
													"easeType",	"easeOutQuad",
													"time",		time));
		
		iTween.RotateTo(cam.gameObject,	iTween.Hash("rotation",		cameraRotation.eulerAngles,
													"easeType",		"easeOutQuad",
													"time", time));
		
		cameraController.constraintZMin = cameraPosition.z - Mathf.Max(selectedPart.descriptionHeight - 3, 0);
		cameraController.constraintZMax = cameraPosition.z;
	}
	
	/// <summary>
	/// Tweens the box to its focused pose and drops the camera to 0.8 above it, looking straight
	/// down. It then fades the curtain and opens the soundfield. _isTweening is set here with no
	/// timed reset; the lock started by PopOutSelectedBox clears it after the return.
	/// </summary>
	void DiveIntoSelectedBox ()
	{
	// tween camera
		float time = FieldBoxMenu.MENU_DIVE_DURATION;
		
		iTween.Stop(selectedPart.gameObject);
		iTween.MoveTo(selectedPart.gameObject, 	iTween.Hash("position", selectedPart.focusedPosition,
														"easeType", 		"easeOutQuad",
														"time", 			time));
		
		iTween.RotateTo(selectedPart.gameObject, 	iTween.Hash("rotation", 		selectedPart.focusedRotation.eulerAngles,
														"easeType", 		"easeOutQuad",
														"time", 			time));
		
		iTween.Stop(cam.gameObject);
		iTween.MoveTo(cam.gameObject, iTween.Hash(	"position",		selectedPart.focusedPosition + Vector3.up * FieldBoxMenu.BOX_HEIGHT * 2f,
													"easeType",		"easeOutQuad",
													"time", 		time));
		
		iTween.RotateTo(cam.gameObject,	iTween.Hash("rotation",		new Vector3(90, 0, 0),
													"easeType",		"easeOutQuad",
													"time", 		time));
		
		backToGroupButton.Disable();
		
		curtain.FadeTo(gui.curtainColor, time);
		
		_isTweening = true;
		ExplorerManager.Open(selectedPart.remoteSoundfield);
	}

	/// <summary>
	/// Reverses the dive: the camera returns to the focused-box view while the curtain, first set
	/// to the full curtain colour, fades to clear. Input and dragging come back after
	/// MENU_DIVE_DURATION.
	/// </summary>
	public void PopOutSelectedBox ()
	{
		float time = FieldBoxMenu.MENU_DIVE_DURATION;
		
		TweenCameraToSelectedPart(time);
		
		curtain.color = gui.curtainColor;
		curtain.FadeTo(Color.clear, time);
		StartCoroutine(LockInteractionForSeconds(time));
		StartCoroutine(WaitAndEnableDragging(time));
	}
	
	/// <summary>
	/// Re-enables dragging after the delay and shows the open-hand cursor, unless the cursor is in
	/// Pointer state.
	/// </summary>
	IEnumerator WaitAndEnableDragging (float duration)
	{
		yield return new WaitForSeconds(duration);
		cameraController.EnableDragInteraction();
		if (appleCursor.state != AppleCursor.State.Pointer)
			appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}
	
	/// <summary>
	/// Sets the lock and disables dragging for duration seconds, then lifts both; the cursor
	/// returns to open hand unless it is in Pointer state.
	/// </summary>
	IEnumerator LockInteractionForSeconds (float duration)
	{
		_isTweening = true;
		cameraController.DisableDragInteraction();
		yield return new WaitForSeconds(duration);
		_isTweening = false;
		cameraController.EnableDragInteraction();
		if (appleCursor.state != AppleCursor.State.Pointer)
			appleCursor.ChangeState(AppleCursor.State.OpenHand);
	}
	
	/// <summary>
	/// Places the camera on a line tilted 40° down toward a point 1.92 above the group's x. It sits
	/// at the distance that fits 1.7 times MAX_PILE_HEIGHT (5.44) in view, then drops by 0.2*3.2 =
	/// 0.64. At a distance of 5.36 this gives y = 1.92 + 0.643*5.36 - 0.64 ≈ 4.73 and z =
	/// -0.766*5.36 ≈ -4.1.
	/// </summary>
	void GetCameraTransformFor (FieldBoxPartGroup group, out Vector3 position, out Quaternion rotation)
	{
		// calculate tilt angle for a specific FOV, distance and height that would be visible on screen
		float viewPadding = 0.7f;
		float viewableWidth = MAX_PILE_HEIGHT * (1 + viewPadding);
		
		Vector3 targetGroupPosition = new Vector3(group.transform.position.x,
											1.92f,
											0);
		
		float camAngle = -40 * Mathf.Deg2Rad;
		
		Vector3 camDirection = new Vector3(	0,
											Mathf.Sin(camAngle),
											Mathf.Cos(camAngle));
											
		float camDistance = GetCameraDistanceFor(cam.fieldOfView * Mathf.Deg2Rad, camAngle, viewableWidth);
		
		float camYOffsetNormalized = -0.2f;
		
		position = targetGroupPosition + (-camDirection) * camDistance + Vector3.up * MAX_PILE_HEIGHT * camYOffsetNormalized;
		rotation = Quaternion.LookRotation(camDirection);
	}
	
	/// <summary>
	/// Limits the x glide to the row, from the group's first ordered box to its last.
	/// </summary>
	void UpdateCameraConstraintsFor (FieldBoxPartGroup group)
	{
		cameraController.constraintXMin = group.parts[0].orderedPosition.x;
		cameraController.constraintXMax = group.parts[group.parts.Length - 1].orderedPosition.x;
	}
	
	/// <summary>
	/// Applies the law of sines to the triangle formed by the camera, the target centre and the
	/// view edge: lineC is 90° minus the tilt, and lineE is the remaining angle. With a 60° field
	/// of view and a 40° tilt, lineD = 30°, lineC = 50° and lineE = 100°. For a height of 5.44 the
	/// distance is 2.72/sin30° * sin100° ≈ 5.36.
	/// </summary>
	float GetCameraDistanceFor (float fieldOfView, float cameraAngle, float targetHeight)
	{
		// calculate the distance we need to put the camera at before tilting it for a certain amount of degrees
		// for a specific target height and field of view
		float lineB = targetHeight * 0.5f;
		float lineD = fieldOfView * 0.5f;						// we need half the vertical field of view on each side
		float lineC = Mathf.PI - (Mathf.PI * 0.5f +	Mathf.Abs(cameraAngle));
		float lineE = Mathf.PI - (lineD + lineC);									// calculate the resting angle from the remainder
		
		float lineA = (lineB / Mathf.Sin(lineD)) * Mathf.Sin(lineE);	// now we can calculate the needed distance using the sinus relations: a / sin(A) = b / sin(B) = c / sin(C)
        
		return lineA;
	}
}
