/*
 * Builds the information inspector. Its left panel holds start-position and file buttons, and its
 * right panel holds title, artist and description fields and a clickable photo preview.
 * OpenActiveSoundfield fills the fields from the active soundfield and resets photo cycling. Field
 * edits go back through StudioManager or straight into the soundfield, and the buttons forward to
 * StudioManager, the workspace, the walker and the walk camera. Enable and Disable are overridden
 * so the text widgets follow the inspector's interactivity and both panels are dimmed while it is
 * disabled.
 */
using System;
using System.IO;
using UnityEngine;

public class InfoInspector : MapInspector {
	/// <summary>
	/// Width of the label column beside the title and name fields and the photo.
	/// </summary>
	private const int CONTROLLER_LABEL_BIN1_WIDTH = 50;
	/// <summary>
	/// Width of the label column beside the description area.
	/// </summary>
	private const int CONTROLLER_LABEL_BIN2_WIDTH = 75;
	private NanoBin leftBin;
	private NanoBin rightBin;
	private NanoImage leftPanel;
	private NanoImage rightPanel;
	private NanoImage rightPanelInnerShadow;
	private NanoTextField titleField;
	private NanoTextField artistField;
	private NanoTextArea descriptionArea;
	private NanoBin innerRightBin1;
	private NanoBin innerRightBin2;
	private NanoFakeImage photo;
	/// <summary>
	/// Index of the photo on show; -1 makes the next ShowNextPhoto show the first photo.
	/// </summary>
	private int photoNum;
	
	/// <summary>
	/// Lays out both panels, binds the buttons and field change events, hides the text widgets and
	/// ends disabled.
	/// </summary>
	public InfoInspector(Studio studio, NanoBin parent, PixelRect relativeRect, StudioStyles styles) : base(parent, relativeRect) {
		this.studio = studio;

		// Left panel
		leftBin = new NanoBin(this, new PixelRect(0, 0, 180, this.height));
		
		// Label
		Nano.AtlasLabel(leftBin, Translator.Get("Start & output"), styles.labelFont);
		
		leftPanel = new NanoImage(leftBin, new PixelRect(0, labelHeight, leftBin.width, 180), styles.panelStyle);
		
		leftDimmer = Nano.Image(leftPanel, new PixelRect(0, 0, leftPanel.width, leftPanel.height), styles.greyOverlayStyle);
		// The dimmer's depth offset of 8 and the inner shadow's offset of 10 match the right
		// panel's.
		leftDimmer.depth += 8;
		
		NanoImage leftInnerShadow = Nano.Image(leftPanel, new PixelRect(0, 0, leftPanel.width, leftPanel.height), styles.innerShadowStyle);
		leftInnerShadow.depth += 10;

		Nano.Label(leftPanel, new PixelVect2(14, 14),Translator.Get("Start position"));
		NanoButton setStartPositionButton = Nano.Button(leftPanel, new PixelRect(14, 30, 55, styles.buttonSmallLongStyle.height), styles.buttonSmallLongStyle, Translator.Get("Set"));
		NanoButton startPositionTestButton = Nano.Button(leftPanel, new PixelRect(setStartPositionButton.xMax + 4, 30, 55, styles.buttonSmallLongStyle.height), styles.buttonSmallLongStyle, Translator.Get("Test"));
		NanoLabel exportLabel = Nano.Label(leftPanel, new PixelVect2(14, startPositionTestButton.yMax + 14), Translator.Get("File management"));
		// Export and Backup sit side by side, 16 px below the file-management label.
		NanoButton exportButton = Nano.Button(leftPanel, new PixelRect(14, exportLabel.yMax + 12 + 4, 80, styles.buttonSmallLongStyle.height), styles.buttonSmallLongStyle, Translator.Get("Export"));
		NanoButton backupButton = Nano.Button(leftPanel, new PixelRect(exportButton.xMax + 4, exportLabel.yMax + 12 + 4, 67, styles.buttonSmallLongStyle.height), styles.buttonSmallLongStyle, Translator.Get("Backup"));
		
		// Right panel
		rightBin = new NanoBin(this, new PixelRect(leftBin.xMax + UI_PANEL_SEPARATION, 0, 0, height));
		
		// Inspector label for this panel
		Nano.AtlasLabel(rightBin, Translator.Get("Information"), styles.labelFont);
		
		rightPanel = new NanoImage(rightBin, new PixelRect(0, labelHeight, 0, 180), styles.panelStyle);
		
		rightDimmer = Nano.Image(rightPanel, new PixelRect(0, 0, rightPanel.width, rightPanel.height), styles.greyOverlayStyle);
		rightDimmer.depth += 8;

		rightPanelInnerShadow = Nano.Image(rightPanel, new PixelRect(0, 0, 0, 180), styles.innerShadowStyle);
		rightPanelInnerShadow.depth += 10;

		// First half of the right panel, inset 14 px; innerRightBin2 is placed after it.
		innerRightBin1 = Nano.Bin(rightPanel, new PixelRect(14, 0, 280, 180));

		NanoBin controllerLabelBin1 = Nano.Bin(innerRightBin1, new PixelRect(0, 0, CONTROLLER_LABEL_BIN1_WIDTH, 152));
		
		NanoLabel titleLabel = Nano.AtlasLabel(controllerLabelBin1, Translator.Get("Title"));
		NanoLabel nameLabel = Nano.AtlasLabel(controllerLabelBin1, Translator.Get("Name(s)"));
		NanoLabel imagesLabel = Nano.AtlasLabel(controllerLabelBin1, Translator.Get("Images"));
		
		titleLabel.AlignRight();
		nameLabel.AlignRight();
		imagesLabel.AlignRight();

		bool legibleWordSpacing = true;
		controllerLabelBin1.LayoutVertically(29, legibleWordSpacing);
		
		NanoBin controllerBin1 = Nano.Bin(innerRightBin1, new PixelRect(controllerLabelBin1.xMax + UI_PANEL_SEPARATION, 0, 220, 152));
		
		NanoBin titleFieldBin = Nano.Bin(controllerBin1, new PixelRect(0, 0, 220, 24));
		titleField = Nano.TextField(titleFieldBin, new PixelRect(0, 0, 220, 24), "text field!", 100);
		NanoBin artistFieldBin = Nano.Bin(controllerBin1, new PixelRect(0, 0, 220, 24));
		artistField = Nano.TextField(artistFieldBin, new PixelRect(0, 0, 220, 24), "text field!", 100);
		
		controllerBin1.LayoutVertically(29, legibleWordSpacing);

		// The photo fills the column below the artist field; it is 100 px wide until ShowNextPhoto
		// sets the width from the image's aspect ratio.
		photo = Nano.FakeImage(controllerBin1, new PixelRect(0, artistFieldBin.yMax + 5, 100, controllerBin1.height - artistFieldBin.yMax - 5), null);
		
		innerRightBin1.FitToContent();
		innerRightBin1.AlignMiddle();
		
		// Moves the labels 6 px down relative to the fields.
		controllerLabelBin1.LayoutOffset(new PixelVect2(0, 6));
		
		// Copies the first half's vertical position and height; its width starts at zero and is
		// set by UpdateRect.
		innerRightBin2 = Nano.Bin(rightPanel, new PixelRect(innerRightBin1.xMax + UI_PANEL_SEPARATION, innerRightBin1.yMin, 0, innerRightBin1.height));
		
		NanoBin controllerLabelBin2 = Nano.Bin(innerRightBin2, new PixelRect(0, 0, CONTROLLER_LABEL_BIN2_WIDTH, 152));
		NanoLabel descLabel = Nano.AtlasLabel(controllerLabelBin2, new PixelVect2(0, 6), Translator.Get("Description"));
		descLabel.AlignRight();
		// The description area sits right of its label column; UpdateRect gives it its width.
		descriptionArea = Nano.TextArea(innerRightBin2, new PixelRect(controllerLabelBin2.xMax + UI_PANEL_SEPARATION, 0, 0, innerRightBin2.height), string.Empty, 1000);

		setStartPositionButton.BindActivationEvent(OnUpdateStartPosition);
		startPositionTestButton.BindActivationEvent(OnTestStartPosition);
		titleField.BindChangeEvent(SetTitle);
		artistField.BindChangeEvent(SetArtist);
		descriptionArea.BindChangeEvent(SetDescription);
		exportButton.BindActivationEvent(OnExportActiveSoundfield);
		backupButton.BindActivationEvent(OnBackupActiveSoundfield);
		
		// The text widgets start hidden and are shown in OnActivation.
		titleField.Hide();
		artistField.Hide();
		descriptionArea.Hide();
		
		Disable();
	}
	
	public override bool isManipulating {
		get { return _isManipulating; }
		set { _isManipulating = value; }
	}
	
	/// <summary>
	/// Loads the title through ASCIIToUTF8, the artist and the description, then resets photoNum so
	/// ShowNextPhoto picks the first photo.
	/// </summary>
	public override void OpenActiveSoundfield() {
		titleField.text = Helpers.Text.ASCIIToUTF8(Global.activeSoundfield.title);
		artistField.text = Global.activeSoundfield.artistName;
		descriptionArea.text = Global.activeSoundfield.description;
		photoNum = -1;
		ShowNextPhoto();
	}
	
	public override void CloseActiveSoundfield() {}
	
	/// <summary>
	/// Hides both dimmers and shows the text widgets and photo, then enables the inspector,
	/// notifies the studio and shows the start marker on the map.
	/// </summary>
	public override void OnActivation() {
		this.Show();

		rightDimmer.Hide();
		leftDimmer.Hide();
		titleField.Show();
		artistField.Show();
		descriptionArea.Show();
		photo.Show();

		Enable();
		
		studio.OnInspectorActivated(this);

		StudioManager.studio.map.ShowStartMarker();
	}
	
	public override void OnDeactivation() {
		this.Hide();
		titleField.Hide();
		artistField.Hide();
		descriptionArea.Hide();
		photo.Hide();
		
		// The map marker is touched only when a studio exists.
		if (StudioManager.studio != null) {
			StudioManager.studio.map.HideStartMarker();
		}
	}
	
	/// <summary>
	/// While the inspector is visible, a mouse press inside the photo moves on to the next photo.
	/// </summary>
	public override void Update() {
		if (!isHidden) {
			if (Nano.mouse.down) {
				if (photo.ContainsAbsolute(Nano.mouse.position)) {
					ShowNextPhoto();
				}
			}
		}
	}
	
	/// <summary>
	/// Besides the inspector's own flag, each text widget becomes interactive, both dimmers are
	/// hidden and the photo is shown.
	/// </summary>
	public override void Enable() {
		interactive = true;
		titleField.interactive = true;
		artistField.interactive = true;
		descriptionArea.interactive = true;
		rightDimmer.Hide();
		leftDimmer.Hide();
		photo.Show();
	}
	
	/// <summary>
	/// Dims both panels and makes the text widgets non-interactive, but leaves the photo's
	/// visibility unchanged.
	/// </summary>
	public override void Disable() {
		interactive = false;
		titleField.interactive = false;
		artistField.interactive = false;
		descriptionArea.interactive = false;
		rightDimmer.Show();
		leftDimmer.Show();
	}
	
	/// <summary>
	/// The right side fills the leftover width. innerRightBin2 then ends 14 px before the panel's
	/// right edge, matching the 14-px left inset, and the description area takes the rest of it
	/// right of its own xMin.
	/// </summary>
	public override void UpdateRect(PixelRect newRect) {
		this.width = newRect.width;
		
		rightBin.width = width - leftBin.width - UI_PANEL_SEPARATION;
		rightPanel.width = rightBin.width;
		rightDimmer.width = rightPanel.width;
		rightPanelInnerShadow.width = rightBin.width;
		innerRightBin2.width = rightBin.width - innerRightBin2.rect.xMin - 14;
		descriptionArea.width = innerRightBin2.width - descriptionArea.xMin;
		
		descriptionArea.UpdatePosition();
		
		titleField.UpdatePosition();
		artistField.UpdatePosition();

		photo.UpdatePosition();
	}
	
	public void ActivatePaintTool(PaintTool tool) {}
	
	/// <summary>
	/// The newly added photo is picked up only when the preview is empty.
	/// </summary>
	public void OnPhotoAdded() {
		if (photo.texture == null) {
			ShowNextPhoto();
		}
	}
	
	/// <summary>
	/// Checks by texture whether the removed photo is the one on show; if it is, the preview
	/// advances, or clears when no photos remain.
	/// </summary>
	public void OnPhotoRemoved(Photo photo) {
		if (photo.texture == this.photo.texture) {
			ShowNextPhoto();
		}
	}
	
	private void ShowNextPhoto() {
		// With no photos, photoNum stays unchanged and no texture is displayed.
		if (Global.activeSoundfield.photos.Count == 0) {
			this.photo.texture = null;
			return;
		}
		
		// photoNum wraps around: with three photos it steps 0, 1, 2, 0.
		photoNum++;
		if (photoNum >= Global.activeSoundfield.photos.Count) {
			photoNum = 0;
		}
		
		this.photo.texture = (Global.activeSoundfield.photos[photoNum] as Photo).texture;
		// The width follows the texture's aspect ratio at the fixed height and is truncated to an
		// int: an 800x600 image at height 90 becomes 120 wide.
		this.photo.width = (int)((float)this.photo.texture.width / (float)this.photo.texture.height * this.photo.height);
	}
	
	public void OnSoundfieldRenamed(string newTitle) {
		// Uses the same ASCIIToUTF8 conversion as OpenActiveSoundfield, so a renamed title
		// displays the same way as a loaded one.
		titleField.text = Helpers.Text.ASCIIToUTF8(newTitle);
	}
	
	/// <summary>
	/// Records the walker's normalized position and euler rotation as the start, moves the marker,
	/// then takes a screenshot with vignetting turned off.
	/// </summary>
	private void OnUpdateStartPosition() {
		Global.activeSoundfield.startPosition = StudioManager.walker.normalizedPosition;
		Global.activeSoundfield.startRotation = StudioManager.walker.transform.eulerAngles;
		
		StudioManager.studio.map.UpdateStartMarker();
		
		Vignetting vignetting = Global.walkCamera.GetComponent<Vignetting>();
		// Vignetting stays off until OnScreenshotTaken turns it back on, so the effect is absent
		// while the shot is taken.
		vignetting.enabled = false;
		
		Photographer photographer = Global.walkCamera.GetComponent<Photographer>();
		photographer.Shoot(OnScreenshotTaken);
	}
	
	private void OnScreenshotTaken(Texture2D shot) {
		// Saves the shot as screenshot.png in the soundfield's data directory, then destroys the
		// texture object.
		Helpers.Texture.Save(shot, Global.activeSoundfield.dataDirectoryPath + "/screenshot.png");
		MonoBehaviour.Destroy(shot);
		
		Vignetting vignetting = Global.walkCamera.GetComponent<Vignetting>();
		vignetting.enabled = true;
	}
	
	private void OnTestStartPosition() {
		StudioManager.MoveToStartPosition();
	}
	
	public void SetTitle(string newTitle) {
		// An empty title is replaced by the translated "Untitled" before renaming.
		if (newTitle.Length == 0) {
			newTitle = Translator.Get("Untitled");
		}
		StudioManager.RenameActiveSoundfield(newTitle);
	}
	
	public void SetArtist(string newName) {
		StudioManager.RenameActiveArtist(newName);
	}
	
	public void SetDescription(string newDescription) {
		// The description is written straight to the soundfield, while title and artist go through
		// StudioManager.
		Global.activeSoundfield.description = newDescription;
	}
	
	public void OnExportActiveSoundfield() {
		// Hands the active soundfield to the workspace for export.
		StudioManager.workspace.ExportSoundfieldForUpload(Global.activeSoundfield);
	}
	
	public void OnBackupActiveSoundfield() {
		// Hands the active soundfield to the workspace for backup.
		StudioManager.workspace.BackupSoundfield(Global.activeSoundfield);
	}
}
