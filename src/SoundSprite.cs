/*
 * Draws one sound player on the 2D map as three concentric circles: a small center dot, a
 * translucent fill disc and an outer ring. Their size comes from the player's normalized radius
 * times mapSize times 0.6. The position and radius setters write to the SoundPlayer first and then
 * rebuild the sprite geometry from the player's values. The manager calls the OnGUI* methods on
 * hover, selection and drag. Those methods set targets on slider and toggle animations, which call
 * back the On*Animation methods with a value that picks and blends colour stages.
 */
using UnityEngine;

public class SoundSprite {

	/// <summary>
	/// Ring stroke weight runs between these two limits under the thickness animation. The center
	/// dot grows from CENTER_SIZE to MAX_CENTER_SIZE while the fill animation moves from hover to
	/// selected.
	/// </summary>
	public const float MIN_RING_THICKNESS = 2f;
	public const float MAX_RING_THICKNESS = 7f;
	public const float CENTER_SIZE = 7f;
	public const float MAX_CENTER_SIZE = 12f;
	public const float CENTER_RADIUS = 3.5f;
	public const float SOUND_LABEL_OFFSET = 5f;
	
	/// <summary>
	/// Each circle has four colour states, each with its own constant: out, over (hovered),
	/// selected-out and selected-over. The animation callbacks blend between neighbouring states.
	/// </summary>
	public static readonly Color CENTER_OUT_COLOR = new Color(1f,1f,1f,0.1f);
	public static readonly Color CENTER_OVER_COLOR = new Color(1f,1f,1f,0.5f);
	public static readonly Color CENTER_SELECTED_OUT_COLOR = new Color(0f,0f,1f,0.4f);
	public static readonly Color CENTER_SELECTED_OVER_COLOR = new Color(0f,0f,1f,0.5f);

	public static readonly Color FILL_OUT_COLOR = Color.clear;
	public static readonly Color FILL_OVER_COLOR = new Color(1f,1f,1f,0.01f);
	public static readonly Color FILL_SELECTED_OUT_COLOR = new Color(1f,1f,1f,0.07f);
	public static readonly Color FILL_SELECTED_OVER_COLOR = new Color(1f,1f,1f,0.1f);

	public static readonly Color RING_OUT_COLOR = new Color(1f,1f,1f,0.02f);
	public static readonly Color RING_OVER_COLOR = new Color(1f,1f,1f,0.3f);
	public static readonly Color RING_SELECTED_OUT_COLOR = new Color(0f,0f,1f,0.3f);
	public static readonly Color RING_SELECTED_OVER_COLOR = new Color(0f,0f,1f,0.45f);

	private SoundSpriteManager spriteManager;

	public SoundPlayer player;

	// Animations
	private ToggleAnimation ringThicknessAnimation;
	private SliderAnimation ringColorAnimation;
	private SliderAnimation fillColorAnimation;

	public DCircle centerSprite;
	public DCircle fillSprite;
	public DCircle ringSprite;

	public Vector3 position{
		set{
			// The screen point is computed from player.position after the assignment, not from
			// value. The result is then projected through the map camera into map pixel space, and
			// fill and ring copy the center so all three stay concentric.
			player.position = value;
			// map stuff
			Vector3 screenPos = StudioManager.mapCamera.WorldToScreenPoint(player.position);
			// transform to map pixel screen space
			centerSprite.position = StudioMap.Screen2MapPixelSpace(new Vect2(screenPos));
			// update our other map elements
			fillSprite.position = centerSprite.position;
			ringSprite.position = centerSprite.position;
		}
	}

	public Vect2 normalizedPosition{
		get{return player.normalizedPosition;}
		set{
			player.normalizedPosition = value;
			// map stuff
			Vector3 screenPos = StudioManager.mapCamera.WorldToScreenPoint(player.position);
			// transform to map pixel screen space
			centerSprite.position = StudioMap.Screen2MapPixelSpace(new Vect2(screenPos));
			// update our other map elements
			fillSprite.position = centerSprite.position;
			ringSprite.position = centerSprite.position;
		}
	}
	
	public Vect2 spritePixelPosition{get{return fillSprite.position;}}
	/// <summary>
	/// Hit-test radius in map pixels; for example, normalizedRadius 0.5 with mapSize 200 gives
	/// 0.5*200*0.6 = 60.
	/// </summary>
	public float pixelRadius{get{
		return player.normalizedRadius * StudioManager.studio.mapSize * 0.6f;
	}}
	public float normalizedRadius{

		get{
			return player.normalizedRadius;
		}
		
		set{
			// Only the fill and ring circles are resized here; the manager's particle blob size is
			// refreshed separately through UpdateBlobRadiuses.
			player.normalizedRadius = value;
			UpdateRadius();
		}
	}
	public float normalizedDiameter {
		get {
			return player.normalizedDiameter;
		}
	}
	public Sound sound {
		get {
			return player.sound;
		}
	}
	public string name{get{return player.sound.name;}}

	public bool isPlaying{get{return player.isPlaying;}}
	public float amplitude{get{return player.amplitude;}}
	public float distanceInterpolator{get{return player.closenessInterpolator;}}

	public SoundSprite(SoundSpriteManager spriteManager, MonoBehaviour mono, SoundPlayer player){
		this.spriteManager = spriteManager;
		this.player = player;

		// All three animations run on the given MonoBehaviour. The fill brightens at speed 30 and
		// fades at 5, so hover feedback appears almost at once and lingers briefly.
		fillColorAnimation = new SliderAnimation(mono,OnFillColorAnimation);
		fillColorAnimation.speedUp = 30f;
		fillColorAnimation.speedDown = 5f;

		ringColorAnimation = new SliderAnimation(mono,OnRingColorAnimation);
		ringColorAnimation.speedUp = 6.0f;
		ringColorAnimation.speedDown = 5f;
		
		ringThicknessAnimation = new ToggleAnimation(mono,OnRingThicknessAnimation);
		ringThicknessAnimation.speedUp = 6.0f;
		ringThicknessAnimation.speedDown = 5f;

		// Scale normalized position to map pixel space
		Vect2 screenVect = normalizedPosition * StudioManager.studio.mapSize;

		centerSprite = Draw.Circle(screenVect,CENTER_SIZE);
		centerSprite.MakeSprite();
		centerSprite.Fill(CENTER_OUT_COLOR);
		centerSprite.NoStroke();

		// With normalizedDiameter 1 and mapSize 200, the fill is 120-4 = 116 pixels and the ring
		// is 120-2 = 118 with stroke 2, so the fill sits inside the ring's stroke.
		fillSprite = Draw.Circle(screenVect,normalizedDiameter * StudioManager.studio.mapSize * 0.6f - 4f);
		fillSprite.MakeSprite();
		fillSprite.Fill(FILL_OUT_COLOR);
		fillSprite.NoStroke();

		ringSprite = Draw.Circle(screenVect,normalizedDiameter * StudioManager.studio.mapSize * 0.6f - 2f,2);
		ringSprite.MakeSprite();
		ringSprite.Stroke(RING_OUT_COLOR);
		ringSprite.strokeWeight = 2;
		ringSprite.NoFill();

	}

	public void UpdateRadius(){
		// assume we're updating, will need to update the radius
		fillSprite.diameter = (player.normalizedRadius * 2f * StudioManager.studio.mapSize * 0.6f) - (ringSprite.strokeWeight * 2f);
		ringSprite.diameter = player.normalizedRadius * 2f * StudioManager.studio.mapSize * 0.6f - ringSprite.strokeWeight;
	}
	
	/// <summary>
	/// Selects this sprite through the manager and rebuilds the shared center mesh so the selected
	/// center is greyed out.
	/// </summary>
	public void OnActivation () {
		spriteManager.SetAsSelected(this);
		spriteManager.UpdateSpriteCenterMesh(true);
	}
	
	public void OnEnter() {
		spriteManager.SetAsEntered(this);
	}
	
	public void OnExit() {
		spriteManager.SetAsExited(this);
	}
	
	public void FitToPerspective() {
		// Unlike the position setters, this flips the screen point into GUI space and then
		// subtracts the map rect's origin; the manager runs it for every sprite after adding and
		// on Show.
		Vector3 screenPos = StudioManager.mapCamera.WorldToScreenPoint(player.position);
		// need to Flip the screen position and inverse the translation
		screenPos = Helpers.GUI.Screen2GUISpace(screenPos);
		
		// Transform world space position of player into map pixel space (note, it's NOT gui space)
		screenPos.x -= StudioManager.studio.mapRect.xMin;
		screenPos.y -= StudioManager.studio.mapRect.yMin;
		
		// Update widget into new position
		centerSprite.position = new Vect2(screenPos);
		fillSprite.position = centerSprite.position;
		ringSprite.position = centerSprite.position;
	}
	
	public void HideSprites(){
		centerSprite.Hide();
		fillSprite.Hide();
		ringSprite.Hide();
	}
	
	public void ShowSprites(){
		centerSprite.Show();
		fillSprite.Show();
		ringSprite.Show();
	}
	
	public void Destroy(){
		centerSprite.Destroy();
		fillSprite.Destroy();
		ringSprite.Destroy();
	}

	public void OnGUIExit() {
		// Slider indices map to stages in the callbacks below: 0 out, 1 over, 2 selected-out, 3
		// selected-over. Ring drag start targets 4, and the ring callback has branches only below
		// 3, so the stroke keeps the colour it was last given there.
		fillColorAnimation.Index(0);
		ringColorAnimation.Index(0);
	}
	public void OnGUIEnter() {
		fillColorAnimation.Index(1);
		ringColorAnimation.Index(1);
	}
	public void OnGUIDeselection() {
		// Ring thickness is a two-state toggle: thick while selected, thin otherwise.
		ringThicknessAnimation.Off();
	}
	public void OnGUISelection() {
		ringThicknessAnimation.On();
	}
	public void OnGUISelectedFillExit() {
		fillColorAnimation.Index(2);
	}
	public void OnGUISelectedFillEnter() {

		fillColorAnimation.Index(3);
	}
	public void OnGUISelectedRingExit() {
		ringColorAnimation.Index(2);
	}
	public void OnGUISelectedRingEnter() {
		ringColorAnimation.Index(3);
	}
	public void OnGUISelectedRingDragEnd() {
		ringColorAnimation.Index(3);
	}
	public void OnGUISelectedRingDragStart() {
		ringColorAnimation.Index(4);
	}
	public void OnFillColorAnimation(float value) {
		// The value is a continuous stage from 0 to 3: its whole part chooses the pair of colour
		// states, and the remainder, rescaled with InterpolationHelper.Normalize, blends between
		// them. For example, 0.5 sets the fill halfway from out to over. The center diameter
		// changes only in the 1–2 segment and keeps its last size afterwards.
		if(value < 1) {
			fillSprite.fill = Color.Lerp(FILL_OUT_COLOR,FILL_OVER_COLOR,value);
			centerSprite.fill = Color.Lerp(CENTER_OUT_COLOR,CENTER_OVER_COLOR,value);
		}else 
		if(value < 2) {	
			float adjusted = InterpolationHelper.Normalize(1,2,value);
			fillSprite.fill = Color.Lerp(FILL_OVER_COLOR,FILL_SELECTED_OUT_COLOR,adjusted);
			centerSprite.fill = Color.Lerp(CENTER_OVER_COLOR,CENTER_SELECTED_OUT_COLOR,adjusted);
			centerSprite.diameter = Mathf.Lerp(CENTER_SIZE,MAX_CENTER_SIZE,adjusted);
		}else if(value < 3) {
			float adjusted = InterpolationHelper.Normalize(2,3,value);
			fillSprite.fill =Color.Lerp(FILL_SELECTED_OUT_COLOR,FILL_SELECTED_OVER_COLOR,adjusted);
			centerSprite.fill = Color.Lerp(CENTER_SELECTED_OUT_COLOR,CENTER_SELECTED_OVER_COLOR,adjusted);
		}
	}
	
	public void OnRingColorAnimation(float value) {
		// Same staged scheme as the fill, but only the ring stroke colour changes.
		if(value < 1) {
			ringSprite.stroke = Color.Lerp(RING_OUT_COLOR,RING_OVER_COLOR,value);
		}else if(value < 2) {	
			float adjusted = InterpolationHelper.Normalize(1,2,value);
			ringSprite.stroke = Color.Lerp(RING_OVER_COLOR,RING_SELECTED_OUT_COLOR,adjusted);	
		}else if(value < 3) {
			float adjusted = InterpolationHelper.Normalize(2,3,value);
			ringSprite.stroke = Color.Lerp(RING_SELECTED_OUT_COLOR,RING_SELECTED_OVER_COLOR,adjusted);
		}
	}
	
	public void OnRingThicknessAnimation(float value) {
		// A value of 0.5 gives stroke 4.5. The diameters are then recomputed with the same formula
		// as UpdateRadius, so a thicker stroke grows inward and the fill shrinks by twice the
		// stroke.
		ringSprite.strokeWeight = Mathf.Lerp(MIN_RING_THICKNESS,MAX_RING_THICKNESS,value);
		ringSprite.diameter = normalizedDiameter * StudioManager.studio.mapSize * 0.6f - ringSprite.strokeWeight;
		fillSprite.diameter = normalizedDiameter * StudioManager.studio.mapSize * 0.6f - (ringSprite.strokeWeight*2f);
	}

	// Lets a sprite be used as a condition; true when it exists.
	public static implicit operator bool(SoundSprite s){
		// Remove relies on this after List.Find, which returns null when no sprite matches.
		return !(s == null);
	}

}
