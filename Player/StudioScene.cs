// The player's studio scene: the game objects and scripts the studio starts with.
// Every object is built inactive with its fields set, then activated, StudioManager last, so its
// Awake finds the whole scene (the engine wakes a scene only once all of it is loaded).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class StudioScene {
	/// <summary>
	/// Only top-level objects are listed; children are left active but stay inactive in the
	/// hierarchy until their listed parent is activated.
	/// </summary>
	static readonly List<GameObject> _objects = new List<GameObject>();

	public static void Build(string dataDir) {
		// Runs first so the link is in place before any object, the manager included, is
		// activated.
		LinkOggenc();
		// Empties the list so the activation below touches only objects built by this call.
		_objects.Clear();

		// Walker, with the walk camera and its image effects
		GameObject walkerObject = Object("Walker");
		Walker walker = walkerObject.AddComponent<Walker>();
		GameObject walkCameraObject = Object("Walk Camera", walkerObject);
		Camera walkCamera = walkCameraObject.AddComponent<Camera>();
		walkCameraObject.AddComponent<Photographer>();
		walkCameraObject.AddComponent<Vignetting>();
		walkCameraObject.AddComponent<RefractionDistortion>();
		walker.walkerCamera = walkCamera;

		GameObject mapCameraObject = Object("Map Camera");
		Camera mapCamera = mapCameraObject.AddComponent<Camera>();
		// Renders only MAP_GUI_LAYER, the layer that Shape, Particles and the map terrain put
		// their objects on.
		mapCamera.cullingMask = 1 << StudioManager.MAP_GUI_LAYER;

		// The field: patch terrain, gardener and conductor with the sound particles
		Object("PatchTerrain").AddComponent<PatchTerrain>();
		Gardener gardener = Object("Gardener").AddComponent<Gardener>();
		gardener.terrainMaterial = Material("Terrain", Blank(8, 8, Color.gray));
		Conductor conductor = Object("Conductor").AddComponent<Conductor>();
		// A top-level emitter with its own renderer and material, activated with the rest.
		conductor.soundParticleEmitter = Particles("Sound Particles", null);

		// The map: its terrain, sky, start marker and the sound sprites' blobs and centres
		GameObject mapObject = Object("StudioMap");
		StudioMap map = mapObject.AddComponent<StudioMap>();
		map.soundCenterMesh = Disc(12);
		map.soundCenterMaterial = Material("Sound centers", null);
		// Parented to the map object, so it is not listed and becomes active along with it.
		map.soundSpriteBlobEmitter = Particles("Sound Sprite Blobs", mapObject);
		map.defaultMapTexture = Blank(StudioManager.MAP_TEX_RESOLUTION, StudioManager.MAP_TEX_RESOLUTION, Color.gray);
		map.skyObject = Shape("Sky", mapObject, Plane());
		// The sky's object and mesh exist, but its renderer starts switched off.
		map.skyObject.GetComponent<Renderer>().enabled = false;
		// Disc(3) is a triangle: a centre and three rim points.
		map.startMarker = Shape("Start Marker", mapObject, Disc(3)).transform;

		GameObject terrainObject = Object("StudioTerrain");
		// Set by hand, since this object is not made through Shape.
		terrainObject.layer = StudioManager.MAP_GUI_LAYER;
		terrainObject.AddComponent<MeshFilter>();
		terrainObject.AddComponent<MeshRenderer>().material = Material("Map terrain", null);
		terrainObject.AddComponent<MeshCollider>();
		terrainObject.AddComponent<StudioTerrain>().baseMaterial = Material("Map terrain base", null);

		// WalkerGUI sits on a top-level disc on the map layer, so the map camera sees it.
		WalkerGUI walkerGUI = Shape("WalkerGUI", null, Disc(3)).AddComponent<WalkerGUI>();
		walkerGUI.walkerTransform = walkerObject.transform;
		walkerGUI.mapCamera = mapCamera;

		Styles(Object("StudioStyles").AddComponent<StudioStyles>());

		// Cursors, frame counter
		Cursor cursor = Object("Cursor").AddComponent<Cursor>();
		// As long as Cursor.Type has members, so the icon property can index every type.
		cursor.icons = new Texture2D[Enum.GetValues(typeof(Cursor.Type)).Length];
		for (int i = 0; i < cursor.icons.Length; i++) cursor.icons[i] = Blank(16, 16, Color.white);
		Object("FieldCursor").AddComponent<FieldCursor>().texture = Blank(32, 32, Color.white);
		// The object is still activated; only the component is off when debug is false.
		Object("FramesPerSecond").AddComponent<FramesPerSecond>().enabled = Global.debug;

		GameObject managerObject = Object("StudioManager");
		StudioManager manager = managerObject.AddComponent<StudioManager>();
		manager.walkCamera = walkCamera;
		manager._mapCamera = mapCamera;
		manager.effectParticleObject = Particles("Effect Particles", null).gameObject;
		manager.effectParticleFallbackMaterial = Material("Effect particles fallback", null);

		// Skipping the manager in the loop and activating it on its own line is what puts it last,
		// whatever its place in the list.
		foreach (GameObject o in _objects)
			if (o != managerObject) o.SetActive(true);
		managerObject.SetActive(true);
	}

	// StudioManager looks for oggenc among the player's externals; it links the one on PATH.
	static void LinkOggenc() {
		// Below the app data path that Main sets up, dataDir/Program.app/Contents.
		string externals = Path.Combine(Application.dataPath, "Resources", "Externals");
		string link = Path.Combine(externals, "oggenc");
		Directory.CreateDirectory(externals);
		// Anything already at the path, a file or a symbolic link (LinkTarget is non-null only for
		// a link), is kept, so a second run does not try to create the link again.
		if (File.Exists(link) || new FileInfo(link).LinkTarget != null) return;
		// The first match in PATH order wins; an unset PATH gives one empty entry, skipped by the
		// length test, and when no directory has oggenc no link is made.
		foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)) {
			string found = Path.Combine(dir, "oggenc");
			if (dir.Length > 0 && File.Exists(found)) {
				File.CreateSymbolicLink(link, found);
				return;
			}
		}
	}

	// A scene object, inactive until the whole scene is built.
	static GameObject Object(string name, GameObject parent = null) {
		GameObject o = new GameObject(name);
		// A child is neither deactivated nor listed: it follows its parent's state, and a child of
		// an already active object is active at once.
		if (parent != null) {
			o.transform.parent = parent.transform;
		} else {
			o.SetActive(false);
			_objects.Add(o);
		}
		return o;
	}

	static GameObject Shape(string name, GameObject parent, Mesh mesh) {
		GameObject o = Object(name, parent);
		o.layer = StudioManager.MAP_GUI_LAYER;
		o.AddComponent<MeshFilter>().mesh = mesh;
		// Each shape gets its own untextured material named after the object.
		o.AddComponent<MeshRenderer>().material = Material(name, null);
		return o;
	}

	static ParticleEmitter Particles(string name, GameObject parent) {
		GameObject o = Object(name, parent);
		o.layer = StudioManager.MAP_GUI_LAYER;
		ParticleEmitter emitter = o.AddComponent<ParticleEmitter>();
		o.AddComponent<ParticleRenderer>().material = Material(name, null);
		return emitter;
	}

	static Material Material(string name, Texture texture) {
		Material material = new Material(Shader.Find("Diffuse"));
		material.name = name;
		material.mainTexture = texture;
		return material;
	}

	// A unit disc in the xz plane: a centre and its rim.
	static Mesh Disc(int segments) {
		// Vertex 0 keeps its default, the origin, as the centre; rim points take indices 1 to
		// segments.
		Vector3[] vertices = new Vector3[segments + 1];
		int[] triangles = new int[segments * 3];
		for (int i = 0; i < segments; i++) {
			// Angles step evenly from the +x axis toward +z: Disc(12) puts a rim point every 30
			// degrees.
			float angle = i * Mathf.PI * 2f / segments;
			vertices[i + 1] = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
			triangles[i * 3] = 0;
			triangles[i * 3 + 1] = i + 1;
			// Wraps the last triangle back to the first rim point: Disc(3) gives triangles 0,1,2,
			// then 0,2,3 and 0,3,1.
			triangles[i * 3 + 2] = (i + 1) % segments + 1;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		return mesh;
	}

	// A unit square in the xz plane, centred.
	static Mesh Plane() {
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, 0.5f), new Vector3(-0.5f, 0f, 0.5f) };
		// Each corner's UV is its x and z shifted by 0.5, so the texture covers the square once.
		mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
		// Two triangles split along the diagonal from corner 0 to corner 2.
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		return mesh;
	}

	static Texture2D Blank(int width, int height, Color color) {
		Texture2D texture = new Texture2D(width, height);
		Color[] pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
		texture.SetPixels(pixels);
		texture.Apply();
		// Every blank texture of one size shares a name, whatever its colour.
		texture.name = "blank " + width + "x" + height;
		return texture;
	}

	static Texture2D[] Blanks(int count, int width, int height) {
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++) textures[i] = Blank(width, height, Color.white);
		return textures;
	}

	static Font Font(string name, int size) {
		Font font = new Font();
		font.name = name;
		font.size = size;
		return font;
	}

	// Blank art at the sizes the studio's constants and layouts imply; arrays as long as they are indexed.
	static void Styles(StudioStyles styles) {
		styles.buttonSmallTextures = Blanks(6, Studio.BUTTON_SMALL_SIZE, Studio.BUTTON_SMALL_SIZE);
		styles.buttonMediumTextures = Blanks(6, Studio.BUTTON_MEDIUM_SIZE, Studio.BUTTON_MEDIUM_SIZE);
		styles.buttonLargeTextures = Blanks(6, Studio.BUTTON_LARGE_SIZE, Studio.BUTTON_LARGE_SIZE);
		styles.mainIcon = Blank(32, 32, Color.white);
		styles.mapIcons = Blanks(5, 32, 32);
		styles.cursorIcons = Blanks(4, 16, 16);
		styles.heightToolIcons = Blanks(5, 32, 32);
		styles.paintToolIcons = Blanks(4, 32, 32);
		styles.panelTexture = Blank(32, 32, Color.white);
		// The inner shadow is fully transparent, unlike the other white or grey blanks.
		styles.innerShadowTexture = Blank(32, 32, Color.clear);
		styles.scrollBackground = Blank(12, 32, Color.white);
		styles.scrollHandleTextures = Blanks(3, 12, 40);
		styles.waveBackgorundTexture = Blank(4, Studio.WAVEFORM_HEIGHT, Color.white);
		styles.seperatorTexture = Blank(4, Studio.WAVEFORM_HEIGHT, Color.white);
		styles.playheadTexture = Blank(1, Studio.WAVEFORM_HEIGHT, Color.white);
		styles.sliderBackgroundTexture = Blank(32, 25, Color.white);
		styles.sliderIndicatorTexture = Blank(32, 23, Color.white);
		styles.sliderHandleLeftTextures = Blanks(3, 12, 25);
		styles.sliderHandleRightTextures = Blanks(3, 12, 25);
		styles.whiteTexture = Blank(4, 4, Color.white);
		styles.greyTexture = Blank(4, 4, Color.gray);
		styles.brushTexture = Blank(64, 64, Color.white);
		styles.checkersTexture = Blank(MapInspector.HEIGHT, MapInspector.HEIGHT, Color.gray);
		styles.colorWheelTexture = Blank(150, 150, Color.white);
		styles.colorWheelLocatorTexture = Blank(10, 10, Color.white);
		styles.dialogBackgroundTexture = Blank(32, 32, Color.white);
		// Sizes come from the studio's constants; these fonts get no material.
		styles.headerFont = Font("header", Studio.TITLE_FONT_SIZE);
		styles.labelFont = Font("label", Studio.LABEL_FONT_SIZE);
		styles.tinyFont = Font("tiny", Studio.BUTTON_FONT_SIZE);
	}
}
