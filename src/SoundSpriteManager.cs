/*
 * Owns every SoundSprite on the map and two shared renderings built from them. One is a combined
 * mesh of center markers; the other is one blob particle per sprite, where particle i belongs to
 * sprites[i]. Update runs UpdateInteraction unless the orbiter, a walker drag or the interactive
 * flag blocks it. UpdateInteraction hit-tests the mouse, tracks hover, selection, ring-hover and
 * drag state, and forwards changes to the sprites' animation methods; dragging then refreshes
 * particle positions or sizes. Add and Remove clear and re-emit all particles to keep that index
 * order. Selection changes are reported through OnPlayerSelectedEvent, and null means nothing is
 * selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundSpriteManager {
	
	private SoundSprite _selectedSprite;
	public SoundSprite selectedSprite{get{return _selectedSprite;}}
	private SoundSprite _hoveredSprite;
	public SoundSprite hoveredSprite{get{return _hoveredSprite;}}

	/// <summary>
	/// isHoveringRing is only updated while the hovered sprite is also the selected one;
	/// SetAsExited resets it.
	/// </summary>
	private bool isHoveringRing;
	private bool _isDraggingSound;
	private bool isDraggingRing;

	public bool isDraggingSound{get{return _isDraggingSound;}}
	public bool isHoveringSound{get{return (_hoveredSprite!=null);}}

	public bool isHoveredSoundSelected{get{return (_hoveredSprite == _selectedSprite);}}

	public bool interactive = true;

	/// <summary>
	/// Saved at mouse press: the vector from mouse to sprite center, and how far beyond the radius
	/// the mouse was on the ring. Either keeps the grab point fixed so the sprite or radius does
	/// not jump.
	/// </summary>
	private Vect2 dragSoundPixelOffset;
	private float dragRingPixelOffset;

	public List<SoundSprite> sprites;

	private GameObject soundSpriteCentersObject;
	private ParticleRenderer centerSpriteRenderer;
	/// <summary>
	/// Working copy of the emitter's particles, indexed like the sprites list; every change is
	/// written back through blobEmitter.particles.
	/// </summary>
	private Particle[] spriteBlobParticles;
	private ParticleEmitter blobEmitter;
	private Vector3[] centerSpriteVertices;
	private int[] centerSpriteTriangles;
	MeshFilter soundSpriteCenterFilter;

	private bool wasMouseInsideMap;

	// link to the studio map
	private StudioMap map;

	// Callback for when a player is selected
	public event SoundPlayerHandler OnPlayerSelectedEvent;
	
	public SoundSpriteManager(SoundPlayerHandler OnPlayerSelectedHandler){
		OnPlayerSelectedEvent += OnPlayerSelectedHandler;

		// A StudioMap must exist in the scene. The center mesh object is parented to it and placed
		// on layer 8, and the map's soundCenterMesh supplies template vertices and triangles that
		// UpdateSpriteCenterMesh copies once per sprite.
		map = Object.FindObjectOfType(typeof(StudioMap)) as StudioMap;

		centerSpriteRenderer = ((ParticleRenderer)map.soundSpriteBlobEmitter.transform.GetComponent(typeof(ParticleRenderer)));
		blobEmitter = map.soundSpriteBlobEmitter;

		soundSpriteCentersObject = new GameObject("SoundSpriteCenters");
		soundSpriteCentersObject.transform.parent = map.transform;

		soundSpriteCenterFilter = soundSpriteCentersObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		soundSpriteCenterFilter.mesh = new Mesh();
		soundSpriteCenterFilter.mesh.name = "SoundSpriteCenters";
		MeshRenderer soundSpriteCenterRenderer = soundSpriteCentersObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		soundSpriteCenterRenderer.material = map.soundCenterMaterial;
		soundSpriteCentersObject.layer = 8;

		centerSpriteVertices = map.soundCenterMesh.vertices;
		centerSpriteTriangles = map.soundCenterMesh.triangles;
		 
		sprites = new List<SoundSprite>();
	}
	
	public void Update(){
		if(!map.orbiter.isActive && !StudioManager.studio.walker.inDragMode && interactive){
			UpdateInteraction();	
			if(_isDraggingSound) {
				UpdatePositions();
			}else if(isDraggingRing) {
				UpdateBlobRadiuses();
			}
		}
	}

	public void Add(List<SoundPlayer> soundPlayers){
		
		// Draw.camera is pointed at the map camera before the sprite constructors create their
		// circles through Draw.
		Draw.camera = StudioManager.mapCamera;

		// create the gui objs
		foreach(SoundPlayer p in soundPlayers) {
			sprites.Add (new SoundSprite(this,map,p));	
		}
		
		Fit2DSpritesToPerspective();
		UpdateSpriteCenterMesh(true);
	
		// Emitted particles follow the sprites list, so the emitter is cleared and every particle
		// is re-emitted rather than one being appended.
		blobEmitter.ClearParticles();
		CreateParticleBlobs();
	}

	public SoundSprite Add(SoundPlayer player) {
		
		Draw.camera = StudioManager.mapCamera;

		SoundSprite spriteObj = new SoundSprite(this, map, player);
		sprites.Add(spriteObj);
		
		Fit2DSpritesToPerspective();
		UpdateSpriteCenterMesh(true);

		// spawn a new blob on emitter 
		blobEmitter.ClearParticles();
		CreateParticleBlobs();
		return spriteObj;
	}

	public void Remove(SoundPlayer player){

		// find the corresponding sprite
		SoundSprite sprite = sprites.Find(delegate(SoundSprite s) {return (s.player == player);});
		if(sprite) {
			// check to make sure we're not the last selected or entered
			if(sprite == _hoveredSprite) SetAsExited(sprite);
			if(sprite == _selectedSprite) SetAsDeselected(sprite);
			sprite.Destroy();
			sprites.Remove(sprite);
			UpdateSpriteCenterMesh(true);
			blobEmitter.ClearParticles();
			CreateParticleBlobs();
		}
	}

	public void Clear(){
		// Resets all state without raising OnPlayerSelectedEvent.
		foreach(SoundSprite sprite in sprites) {
			sprite.Destroy();
		}
		blobEmitter.ClearParticles();
		soundSpriteCenterFilter.mesh.Clear();
		_hoveredSprite = null;
		_selectedSprite = null;
		sprites.Clear();
	}

	public void Show() {
		// Both Show and Hide do nothing when the list is empty. Hide rebuilds the mesh with
		// greying off.
		if(sprites.Count > 0) {
			foreach(SoundSprite sprite in sprites) {
				sprite.ShowSprites();
			}
			Fit2DSpritesToPerspective();
			centerSpriteRenderer.enabled = true;
			UpdateSpriteCenterMesh(true);
		}
	}
	public void Hide() {
		if(sprites.Count > 0) {
			foreach(SoundSprite sprite in sprites) {
				sprite.HideSprites();
			}
			centerSpriteRenderer.enabled = false;
			UpdateSpriteCenterMesh(false);
		}
	}

	private void CreateParticleBlobs() {

		// Expects a cleared emitter, so the particles array holds exactly sprites.Count entries in
		// list order. Size is the player's world radius doubled.
		blobEmitter.Emit(sprites.Count);
		spriteBlobParticles = blobEmitter.particles;

		for(int i = 0; i < sprites.Count; i++) {
			spriteBlobParticles[i].position = sprites[i].player.position;
			spriteBlobParticles[i].size = (sprites[i].player.radius * 2f);
		}
		
		blobEmitter.particles = spriteBlobParticles;
	}
	public void UpdatePositions() {
		// Indexes spriteBlobParticles by sprite, so it depends on CreateParticleBlobs having run
		// since the last change to the list.
		for(int i = 0; i < sprites.Count; i++) {
			spriteBlobParticles[i].position = sprites[i].player.position;
		} 	
		blobEmitter.particles = spriteBlobParticles;
		UpdateSpriteCenterMesh(true);
	}
	public void UpdateBlobRadiuses() {
		for(int i = 0; i < sprites.Count; i++) {
			spriteBlobParticles[i].size = (sprites[i].player.radius * 2f);
		}
		// Update particle emitter settings 
		blobEmitter.particles = spriteBlobParticles;
	}

	/// <summary>
	/// Merges one copy of the template per sprite into a single mesh. Each copy is scaled, offset
	/// to the player's world position, and its triangle indices are shifted by i times the template
	/// vertex count; with a 10-vertex template, sprite 2's index 3 becomes 23. Vertex colours are
	/// dark grey for the selected sprite when greyOutSelected is true and white otherwise, and the
	/// uvs stay zero.
	/// </summary>
	public void UpdateSpriteCenterMesh(bool greyOutSelected) {
		
		Vector3[] vertices = new Vector3[centerSpriteVertices.Length * sprites.Count];
		Vector2[] uvs = new Vector2[vertices.Length];
		int[] triangles = new int[(centerSpriteTriangles.Length) * sprites.Count];
		Color[] colors = new Color[vertices.Length];

		// Evaluated as (7/mapSize)*200: mapSize 200 gives scale 7 and mapSize 400 gives 3.5.
		float circleCenterScale = 7f / StudioManager.studio.mapSize * 200f; 
		
		int totalVertCount = 0;
		int triCnt = 0;

		Color baseColor = new Color(0.2f,0.2f,0.2f);
		
		for(int i = 0; i < sprites.Count;i++) {

			bool greyOut = (sprites[i] == _selectedSprite);
			
			for(int j = 0; j < centerSpriteVertices.Length;j++) {
				vertices[totalVertCount] = centerSpriteVertices[j] * circleCenterScale + sprites[i].player.position;
				if(greyOut && greyOutSelected) {
					colors[totalVertCount] = baseColor;
				}else{
					colors[totalVertCount] = Color.white;	
				}
				totalVertCount++;
			}
			
			// expand our triangles
			int vertOffset = i * centerSpriteVertices.Length;
			for(int j = 0; j < centerSpriteTriangles.Length;j++) {
				triangles[triCnt++] = vertOffset + centerSpriteTriangles[j];
			}
		}
		
		soundSpriteCenterFilter.mesh.Clear();
		soundSpriteCenterFilter.mesh.vertices = vertices;
		soundSpriteCenterFilter.mesh.uv = uvs;
		soundSpriteCenterFilter.mesh.triangles = triangles;
		soundSpriteCenterFilter.mesh.colors = colors;
	}

	public void Fit2DSpritesToPerspective() {
		foreach(SoundSprite sprite in sprites) {
			sprite.FitToPerspective();	
		}
	}
	
	/// <summary>
	/// Order matters: hover detection (only when not dragging), then ring hover, press, release,
	/// right click and the drag update. wasMouseInsideMap is updated last so an exit fires on the
	/// frame the mouse leaves the map.
	/// </summary>
	private void UpdateInteraction() { 

		bool insideMap = StudioManager.studio.mouseInsideMap;
			
		Vect2 mousePos = Draw.mouse;
		
		// check for rollovers and presses
		if(!_isDraggingSound && !isDraggingRing) {

			// check if we're inside the map region
			if(insideMap && StudioManager.studio.activeArea == Studio.Area.MAP) {
				
				// find the closest one
				SoundSprite closest = null;
				
				// Starts far above any pixel distance so the first hit always wins.
				float closestDistance = 100000000;// temp number;
				bool selectedUnderMouse = false;
				
				// check our selected first
				if(_selectedSprite != null) {
					Vect2 dif = _selectedSprite.spritePixelPosition - mousePos;
					if(dif.IsLessThan(_selectedSprite.pixelRadius)) {
						
						closestDistance = dif.magnitude;
						closest = _selectedSprite;
						selectedUnderMouse = true;
					}else if(_selectedSprite == _hoveredSprite) {
						// we are the hovered, but not under the mouse anymore
						SetAsExited(_selectedSprite);
					}
				}
				
				foreach(SoundSprite sprite in sprites) {
					
					// special case check if the hovered sprite is the selected, but it's not under the mouse
					if((sprite != _selectedSprite) || (_selectedSprite != _hoveredSprite)) {
				
						Vect2 difference = sprite.spritePixelPosition - mousePos;

						float checkSize;
						if(selectedUnderMouse) {
							checkSize = SoundSprite.CENTER_SIZE;// Account for overlaping 
						}else{
							checkSize = sprite.pixelRadius;
						}
						
						if(difference.IsLessThan(checkSize)) {
							float distance = difference.magnitude;
							
							if(distance < closestDistance) {
								closestDistance = distance;
								closest = sprite;
							}
						}
					}
				}
				
				
				// First of all, check for entered and exits
				if((closest != null) && (closest != _hoveredSprite)) {
					// This will set a new hovered sprite
					SetAsEntered(closest);
				}
				// No sprite under the mouse ends any current hover.
				if((closest == null) && (_hoveredSprite != null)) {
					SetAsExited(_hoveredSprite);
				}
				
			}else{
				// check if there is a hovered sprite
				if(wasMouseInsideMap) {
					if(_hoveredSprite != null) {
						SetAsExited(_hoveredSprite);
					}
				}
			}
		}
		
		// Now check for rings, only if the hovered is the selected
		if(_hoveredSprite != null && _selectedSprite != null && (_hoveredSprite == _selectedSprite)) {
			// The ring size is from center to outside ring
			Vect2 dif = _hoveredSprite.spritePixelPosition - mousePos;
			// The ring zone starts CENTER_SIZE pixels inside the hit radius; with pixelRadius 60,
			// any distance past 53 counts as the ring.
			bool hoveringRing = dif.IsGreaterThan(_selectedSprite.pixelRadius - SoundSprite.CENTER_SIZE);
			
			if(hoveringRing) {
				// entered, animate the scale up
				if(!isHoveringRing) {
					_selectedSprite.OnGUISelectedRingEnter();
				}
			}else{
				// exited, animate scale down
				if(isHoveringRing) {
					_selectedSprite.OnGUISelectedRingExit();
				}
			}
			
			isHoveringRing = hoveringRing;
		}
		
		
		// Next, check for mouse presses
		if(insideMap && (Input.GetMouseButtonDown(0)) 	
			&& ((_hoveredSprite != null))) {
			
			// Set as selected
			SetAsSelected(_hoveredSprite);
			
			// find our offset and set us in drag mode
			if(isHoveringRing) {
				Vect2 dif = _selectedSprite.spritePixelPosition - mousePos;
				// For example, a press 63 pixels from center with radius 60 stores 3, which is
				// subtracted later so the radius starts unchanged.
				dragRingPixelOffset = dif.magnitude - _selectedSprite.pixelRadius;
				isDraggingRing = true;
			}else{
				dragSoundPixelOffset = (_selectedSprite.spritePixelPosition - mousePos);
				_isDraggingSound = true;
			}
		}
		
		// Mouse releases
		if(Input.GetMouseButtonUp(0)) {
			
			if(_selectedSprite != null) {
				if(_isDraggingSound) {
					_isDraggingSound = false;
				}
				if(isDraggingRing) {
					isDraggingRing = false;
				}
				
				// Releasing inside the map over anything other than the selection, including empty
				// map, deselects and sends null.
				if(insideMap && (_selectedSprite != _hoveredSprite)) {
					OnPlayerSelectedEvent(null);
					SetAsDeselected(_selectedSprite);
					UpdateSpriteCenterMesh(true);
					
				}
				
			}
		}

		// Right mouse presses
		if(Input.GetMouseButtonUp(1) && insideMap && _selectedSprite != null) {
			OnPlayerSelectedEvent(null);
			SetAsDeselected(_selectedSprite);
			UpdateSpriteCenterMesh(true);
		}
		
		// Next, check for mouse drags
		if(_isDraggingSound) {		
			// Mouse plus grab offset goes back to screen space and is projected onto the terrain;
			// Update then moves the particles and the center mesh.
			Vect2 newPosition = StudioMap.MapPixel2ScreenSpace((mousePos + dragSoundPixelOffset));
			_selectedSprite.position = map.Screen2TerrainPosition(newPosition);	
		}else if(isDraggingRing) {
			
			// need to find the distance from center
			Vect2 dif = _selectedSprite.spritePixelPosition - mousePos;	
			// With distance 93, offset 3 and mapSize 200, the result is 90/120 = 0.75. It is
			// clamped to 0.08–1 and mirrored to the radius slider.
			float distance = (dif.magnitude - dragRingPixelOffset) / (StudioManager.studio.mapSize * 0.6f);
			distance = Mathf.Clamp(distance,0.08f,1.0f);
			_selectedSprite.normalizedRadius = distance;
			StudioManager.studio.UpdateSoundRadiusSlider(distance);
		}
		
		wasMouseInsideMap = insideMap;

	}
	
	public void SetAsSelected (SoundSprite sprite) {
		// notify the other sprites that they can just switch to OnExit
		if(sprite != _selectedSprite) {
			
			// remember, it's possible to go directly from one to another now
			// in which case we would not want to call exit
			
			if(_selectedSprite != null) {
				SetAsDeselected(_selectedSprite);
			}
			
			_selectedSprite = sprite;
			
			_selectedSprite.OnGUISelection();
			_selectedSprite.OnGUISelectedFillEnter();
			_selectedSprite.OnGUISelectedRingExit();
			
			OnPlayerSelectedEvent(sprite.player);
		}
	}
	
	void SetAsDeselected (SoundSprite sprite) {
		// Works on the current selection rather than the argument. Every caller passes
		// _selectedSprite after checking it is not null.
		_selectedSprite.OnGUIDeselection();
		_selectedSprite.OnGUIExit();
		_selectedSprite = null;
	}
	
	public void SetAsEntered(SoundSprite sprite) {
		
		// The new sprite starts its enter animation before the previous hover is exited.
		// isHoveringRing is read before SetAsExited clears it.
		if(sprite != _hoveredSprite) {
			// notify the other sprites that they can just switch to OnExit
			if(sprite == _selectedSprite) {
				sprite.OnGUISelectedFillEnter();
				if(isHoveringRing) {
					sprite.OnGUISelectedRingEnter();
				}
			}else{
				sprite.OnGUIEnter();
			}
			
			if(_hoveredSprite != null) {
				SetAsExited(_hoveredSprite);
			}
			
			_hoveredSprite = sprite;
		}
	}
	
	public void SetAsExited(SoundSprite sprite) {
		
		// A selected sprite returns to its selected-out colours; others return to plain out.
		// Either way, hover and ring-hover are cleared.
		if(sprite == _selectedSprite) {
			sprite.OnGUISelectedFillExit();
			sprite.OnGUISelectedRingExit();
		}else{
			sprite.OnGUIExit();
		}
		_hoveredSprite = null;
		isHoveringRing = false;
	}
	
	public void SetRadius(float value) {
		if(_selectedSprite != null) {
			// Maps a 0–1 slider value onto the same 0.08–1 range the ring drag uses; for example,
			// 0.5 gives 0.54.
			value = Mathf.Lerp(0.08f,1f,value);
			_selectedSprite.sound.normalizedRadius = value;
			UpdateSelectedSpriteRadius();
		}
	}
	
	public void UpdateSelectedSpriteRadius() {
		// Requires a current selection; SetRadius checks for one before calling.
		_selectedSprite.UpdateRadius();
		// update the blob radius
		UpdateBlobRadiuses();
	}
}
