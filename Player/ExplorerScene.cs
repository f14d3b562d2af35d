// The player's explorer scene: the game objects and scripts the explorer starts with.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Program.Tests")]

static class ExplorerScene {
	static readonly List<GameObject> _objects = new List<GameObject>();

	// The objects are made inactive with their fields set, then activated in order, so each Awake sees its fields as in the engine; Start runs in this order on the first frame.
	public static void Build(string dataDir) {
		Material plain = new Material(Shader.Find("Diffuse"));
		int scene = ~(1 << Nano.LAYER);
		RenderSettings.fog = true;
		RenderSettings.fogColor = new Color(0.85f, 0.85f, 0.85f, 1f);
		RenderSettings.fogDensity = 0.02f;

		// The box menu: its camera (with the curtain and the back buttons along the top of its view) and the floor it drags on
		GameObject menu = Make("Menu", null);
		GameObject menuCameraObject = Make("Main Camera", menu);
		menuCameraObject.transform.position = new Vector3(0f, 12f, -16f);
		menuCameraObject.transform.rotation = Quaternion.Euler(35f, 0f, 0f);
		Camera menuCamera = menuCameraObject.AddComponent<Camera>();
		menuCamera.cullingMask = scene;
		menuCameraObject.AddComponent<BoxCameraController>();
		menuCameraObject.AddComponent<CameraCurtain>();
		BoxMenu3DButton backToGroups = BackButton("Back To Groups", menuCameraObject, plain);
		BoxMenu3DButton backToGroup = BackButton("Back To Group", menuCameraObject, plain);

		GameObject floor = Make("Floor", menu);
		floor.transform.position = new Vector3(0f, -0.05f, 0f);
		floor.transform.localScale = new Vector3(400f, 0.1f, 400f);
		floor.AddComponent<Collider>();
		floor.AddComponent<Floor3DButton>();

		FieldBoxMenu boxMenu = menu.AddComponent<FieldBoxMenu>();
		boxMenu.groupTitleRenderer = new TextRenderer();
		boxMenu.teacherNameRenderer = new TextRenderer();
		boxMenu.fieldTitleRenderer = new TextRenderer();
		boxMenu.fieldArtistNameRenderer = new TextRenderer();
		boxMenu.fieldDescriptionRenderer = new TextRenderer();
		boxMenu.boxMaterial = plain;
		boxMenu.backToGroupsButton = backToGroups;
		boxMenu.backToGroupButton = backToGroup;

		// The progress bar, shown on the menu camera or on a box
		GameObject bar = Make("Progress Bar", null);
		bar.AddComponent<MeshRenderer>().sharedMaterial = plain;
		bar.AddComponent<ProgressBarController>();
		bar.GetComponent<FilmstripPlayer>().frames = Blank(8, 64, 8);

		// The cursors
		GameObject cursors = Make("Cursors", null);
		cursors.AddComponent<AppleCursor>().textures = Blank(4, 32, 32);
		cursors.AddComponent<FieldCursor>().texture = Blank(1, 32, 32)[0];

		// The field: the gardener with its terrain, the walker with its camera, the conductor
		GameObject gardenerObject = Make("Gardener", null);
		gardenerObject.AddComponent<Gardener>().terrainMaterial = plain;
		Make("Terrain", gardenerObject).AddComponent<PatchTerrain>();

		GameObject walkerObject = Make("Walker", null);
		GameObject walkCameraObject = Make("Walk Camera", walkerObject);
		Camera walkCamera = walkCameraObject.AddComponent<Camera>();
		walkCamera.cullingMask = scene;
		walkCamera.enabled = false;
		walkerObject.AddComponent<Walker>().walkerCamera = walkCamera;

		Make("Conductor", null).AddComponent<Conductor>();

		// The explorer itself, last, so the scripts it finds have started before it
		GameObject explorer = Make("Explorer", null);
		ExplorerStyles styles = explorer.AddComponent<ExplorerStyles>();
		styles.buttonBigTextures = Blank(3, 40, 40);
		styles.buttonSmallTextures = Blank(3, 22, 22);
		styles.buttonBigIconFullscreenTexture = Blank(1, 24, 24)[0];
		styles.buttonBigIconWindowedTexture = Blank(1, 24, 24)[0];
		styles.buttonBigIconExitTexture = Blank(1, 24, 24)[0];
		styles.backIconTexture = Blank(1, 32, 32)[0];
		explorer.AddComponent<ExplorerGUI>().curtainColor = Color.black;
		ExplorerManager manager = explorer.AddComponent<ExplorerManager>();
		manager.walkCamera = walkCamera;
		manager.menuObject = menu;

		foreach (GameObject o in _objects) o.SetActive(true);
		_objects.Clear();
	}

	static GameObject Make(string name, GameObject parent) {
		GameObject o = new GameObject(name);
		o.SetActive(false);
		if (parent != null) o.transform.parent = parent.transform;
		_objects.Add(o);
		return o;
	}

	// A strip across the top of the camera's view, where the back icon shows.
	static BoxMenu3DButton BackButton(string name, GameObject cameraObject, Material material) {
		GameObject o = Make(name, cameraObject);
		o.transform.localPosition = new Vector3(0f, 0.95f, 2f);
		o.transform.localRotation = Quaternion.identity;
		o.transform.localScale = new Vector3(2f, 0.25f, 0.01f);
		o.AddComponent<MeshRenderer>().sharedMaterial = material;
		o.AddComponent<Collider>();
		return o.AddComponent<BoxMenu3DButton>();
	}

	// Placeholder art: clear textures of the size the art would have.
	static Texture2D[] Blank(int count, int width, int height) {
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++) textures[i] = new Texture2D(width, height);
		return textures;
	}
}
