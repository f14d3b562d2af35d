using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Scene scripts run as the player runs them: in this process through the engine's frames (prepared by the player's SceneSetup),
// or as the player program itself when what they compute is only printed. Both need Player.dll beside the tests.
public class ScenesTests : IDisposable {
	readonly string _dir = Path.Combine(Path.GetTempPath(), "scenes-tests-" + Guid.NewGuid().ToString("N"));
	GameObject _scene;

	public void Dispose() {
		Input.SetMouseButton(0, false);
		if (_scene != null) UnityEngine.Object.Destroy(_scene);
		Engine.Frame();
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	T Scene<T>() where T : Component {
		Application.dataPath = Path.Combine(_dir, "Program.app", "Contents");
		Directory.CreateDirectory(Application.dataPath);
		if (Camera.main == null) new GameObject("Main Camera").AddComponent<Camera>();
		_scene = new GameObject(typeof(T).Name);
		T scene = _scene.AddComponent<T>();
		Type.GetType("SceneSetup, Player", true).GetMethod("Prepare").Invoke(null, new object[] { scene, _dir });
		return scene;
	}

	static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	// Frames until done, letting downloads on other threads go on.
	static void Until(Func<bool> done) {
		for (int i = 0; i < 1000 && !done(); i++) {
			Engine.Frame();
			Thread.Sleep(5);
		}
		Assert.True(done());
	}

	// x, y from the top-left.
	static void Press(float x, float y) {
		Input.SetMousePosition(x, y);
		Input.SetMouseButton(0, true);
		Engine.Frame();
	}

	static void Click(float x, float y) {
		Press(x, y);
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	static object Field(object target, string name) {
		return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
	}

	string Run(string scene, string commands) {
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), scene, "--data", _dir }) start.ArgumentList.Add(arg);
		using (Process player = Process.Start(start)) {
			player.StandardInput.Write(commands + "\nquit\n");
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Assert.True(player.ExitCode == 0, output);
			return output;
		}
	}

	static float Radius(Vector3 v) { return Mathf.Sqrt(v.x * v.x + v.z * v.z); }

	[Fact]
	public void SculptorMeshFollowsItsFactors() {
		Sculptor sculptor = new Sculptor();
		Assert.False(sculptor.isDirty);
		Assert.Equal(0.5f, Radius(sculptor.mesh.vertices[0]), 4);
		int sides = sculptor.segments, count = sculptor.mesh.vertices.Length;

		sculptor.SetBottomRadius(0.2f);
		sculptor.SetTopHeight(1);
		sculptor.SetBend(1);
		Assert.True(sculptor.isDirty);
		Assert.Equal(count, sculptor.mesh.vertices.Length);
		sculptor.Update();
		Assert.False(sculptor.isDirty);
		Vector3[] v = sculptor.mesh.vertices;
		Assert.Equal(0.2f, Radius(v[0]), 4);
		Vector3 apex = v[v.Length - 2];
		Assert.Equal(Sculptor.BODY_HEIGHT + Sculptor.MAX_TOP_HEIGHT, apex.y, 4);
		Assert.Equal(Sculptor.MAX_BEND, apex.x, 4);
		Assert.Equal(apex.y, v.Max(p => p.y), 4);

		// Twist turns the top ring half round and keeps its radius; roundness bulges the middle.
		sculptor.SetBend(0);
		sculptor.SetTwist(1);
		sculptor.SetBodyRoundness(1);
		sculptor.Update();
		v = sculptor.mesh.vertices;
		int rings = sculptor.rings;
		Vector3 top = v[rings * sides];
		Assert.Equal(0.5f, Radius(top), 4);
		Assert.Equal(-0.5f, top.x, 4);
		float t = rings / 2 / (float)rings;
		Assert.Equal(Mathf.Lerp(0.2f, 0.5f, t) + Mathf.Sin(t * Mathf.PI) * Sculptor.MAX_BULGE, Radius(v[rings / 2 * sides]), 4);

		// A round head is wider halfway up than a sharp one.
		sculptor.SetTopRoundness(0);
		sculptor.Update();
		float sharp = Radius(sculptor.mesh.vertices[(rings + rings / 4) * sides]);
		sculptor.SetTopRoundness(1);
		sculptor.Update();
		Assert.True(Radius(sculptor.mesh.vertices[(rings + rings / 4) * sides]) > sharp);

		sculptor.SetResolution(1);
		sculptor.Update();
		Assert.True(sculptor.mesh.vertices.Length > count);
		Assert.Equal(0, sculptor.mesh.triangles.Length % 3);
	}

	[Fact]
	public void SculptureTestRadiusSliderReshapesTheMesh() {
		SculptureTest scene = Scene<SculptureTest>();
		Frames(2);
		Mesh mesh = scene.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(0.5f, Radius(mesh.vertices[0]), 4);
		// Equal radii of 0.5 seed the slider at its middle, which gives them back.
		Assert.Equal(new Vector2(0.5f, 0.5f), (Vector2)Field(scene, "topBottomRadius"));

		// The top/bottom size slider spans 840..890 x 340..520: x 0.1 and y 0.95 leave the top small and the bottom at 0.1 * 0.95 * 1.1.
		Press(845, 511);
		Frames(2);
		Vector3[] v = mesh.vertices;
		Assert.Equal(0.1f * 0.95f * 1.1f, Radius(v[0]), 3);
		Assert.True(v.Max(p => Radius(p)) < 0.5f);
	}

	[Fact]
	public void UnityTerrainTestRaisesTheHeightmapsAlpha() {
		UnityTerrainTest scene = Scene<UnityTerrainTest>();
		Frames(1);
		Terrain terrain = scene.GetComponent<Terrain>();
		Assert.Equal(new Vector3(1000, 100, 1000), terrain.terrainData.size);
		Assert.True(terrain.SampleHeight(new Vector3(500, 0, 500)) > 95);
		Assert.Equal(0f, terrain.SampleHeight(new Vector3(10, 0, 10)));
	}

	[Fact]
	public void UnityWalkerStaysAboveTheGroundAndWalksOnTheUpKey() {
		UnityWalker walker = Scene<UnityWalker>();
		Input.SetMousePosition(Screen.width / 2, Screen.height / 2);
		Frames(30);
		Assert.InRange(walker.position.y, 2f, 4f);
		Assert.Equal(0f, walker.position.z, 3);

		Input.SetKey(KeyCode.UpArrow, true);
		Frames(60);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.InRange(walker.position.z, 5f, 60 * 0.13f);
		Assert.InRange(walker.position.y, 2f, 5f);
	}

	[Fact]
	public void WallFaderFadesInNearAWall() {
		WallFader fader = Scene<WallFader>();
		Frames(1);
		Assert.Equal(0.6f * 0.3f, fader.wallMaterial.color.a, 4);
		fader.walkerTransform.position = new Vector3(0, 0, -100);
		Frames(1);
		Assert.Equal(0.3f, fader.wallMaterial.color.a, 4);
		fader.walkerTransform.position = new Vector3(50, 0, 50);
		Frames(1);
		Assert.Equal(0f, fader.wallMaterial.color.a);
	}

	[Fact]
	public void GetAoutputDataTestGrowsWithTheClipsLoudness() {
		GetAoutputDataTest scene = Scene<GetAoutputDataTest>();
		Frames(10);
		float quiet = scene.transform.localScale.x;
		Frames(50);
		Assert.True(quiet > 0);
		Assert.True(scene.transform.localScale.x > quiet * 1.5f);
	}

	[Fact]
	public void ParticleSystemTestTweensTheParticlesOntoACircle() {
		ParticleSystemTest scene = Scene<ParticleSystemTest>();
		Frames(2);
		Click(90, 80);
		Frames(310);
		var particles = new ParticleSystem.Particle[scene.particleCount];
		Assert.Equal(scene.particleCount, scene.GetComponent<ParticleSystem>().GetParticles(particles));
		foreach (ParticleSystem.Particle p in particles) {
			Assert.Equal(1f, p.position.magnitude, 1);
			Assert.Equal(0f, p.position.y, 1);
		}
	}

	static void Stroke(float x, float y) {
		Press(x, y);
		Frames(5);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	[Fact]
	public void PainterTestPaintsWithThePaletteColourAtTheSlidersBrightnessAndErasesWithItsTool() {
		PainterTest scene = Scene<PainterTest>();
		Frames(2);
		// The brightness slider (492..502 x 768..800, 1 at the top) set halfway, the white palette gives grey; the canvas is 256 square at the top middle.
		Click(497, 784);
		Click(600, 780);
		Stroke(640, 128);
		Color grey = scene.outputTexture.GetPixel(128, 128);
		Assert.InRange(grey.grayscale, 0.4f, 0.6f);
		Assert.Equal(Color.white, scene.outputTexture.GetPixel(10, 10));

		// The tool toggles stack under TOOLS from (20, 20), a line of 20 and a gap of 4 each: ERASE is the second.
		Click(60, 78);
		Stroke(640, 128);
		Assert.True(scene.outputTexture.GetPixel(128, 128).a < grey.a - 0.1f);
	}

	[Fact]
	public void SoundLoopTestButtonsStopAndPlayItsSourceAndTheToggleEndsTheLoop() {
		SoundLoopTest scene = Scene<SoundLoopTest>();
		AudioSource source = scene.GetComponent<AudioSource>();
		Frames(1);
		// Play, Stop and loop span the screen from the top, a line of 20 and a gap of 4 each.
		Click(300, 34);
		Assert.False(source.isPlaying);
		Click(300, 10);
		Assert.True(source.isPlaying);
		Click(300, 58);
		Assert.False(source.loop);
	}

	[Fact]
	public void SculptureTestTwistSliderTurnsTheTop() {
		SculptureTest scene = Scene<SculptureTest>();
		Frames(2);
		Mesh mesh = scene.GetComponent<MeshFilter>().sharedMesh;
		Sculptor sculptor = (Sculptor)Field(scene, "sculptor");
		Vector3 top = mesh.vertices[sculptor.rings * sculptor.segments];
		// The third row of the area at (10, 340), 220 wide: the 140 px slider ends at its right; dragged past its end, it twists the top half round.
		Press(200, 398);
		Input.SetMousePosition(400, 398);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(2);
		Vector3 twisted = mesh.vertices[sculptor.rings * sculptor.segments];
		Assert.Equal(-top.x, twisted.x, 3);
		Assert.Equal(-top.z, twisted.z, 3);
	}

	[Fact]
	public void GUIFocusTestLabelTakesTheFieldsTextOnReturn() {
		GUIFocusTest scene = Scene<GUIFocusTest>();
		Frames(2);
		// The 200 px field is centred on the screen with the label under it.
		Click(640, 388);
		Input.AddText("abc");
		Frames(1);
		Input.SetKey(KeyCode.Return, true);
		Frames(1);
		Input.SetKey(KeyCode.Return, false);
		Frames(1);
		Assert.Equal("enter text hereabc", Field(scene, "actualTitle"));
	}

	[Fact]
	public void ToggleAnimationTestWidensTheBarWhileTheButtonIsDown() {
		ToggleAnimationTest scene = Scene<ToggleAnimationTest>();
		Frames(1);
		Press(10, 10);
		Frames(120);
		Assert.Equal((float)Draw.width, (float)Field(scene, "rectWidth"), 3);
		Input.SetMouseButton(0, false);
		Frames(120);
		Assert.Equal(0f, (float)Field(scene, "rectWidth"), 3);
	}

	[Fact]
	public void ZipTestZipsTheFolderBesideIt() {
		Scene<ZipTest>();
		Frames(1);
		using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(_dir, "Lydfelter", "untitled folder ååå.zip")))
			Assert.Equal(new[] { "data/tal.txt", "lyd å.txt" }, zip.Entries.Select(e => e.FullName).Where(n => !n.EndsWith("/")).OrderBy(n => n, StringComparer.Ordinal));
	}

	[Fact]
	public void XMLTestReadsBackTheNumberItWrote() {
		Assert.Contains("deserialized: 12.5", Run("XMLTest", "frames 2"));
	}

	[Fact]
	public void WaveRendererTestAveragesEachSoundFile() {
		string[] lines = Run("WaveRendererTest", "frames 30").Split('\n').Where(l => l.StartsWith("!!! ")).ToArray();
		// One second at 44100 Hz in buckets of 86: 513 for the wav and the aif (the same tone), then the silent mp3's.
		Assert.Equal(lines.Take(513), lines.Skip(513).Take(513));
		Assert.StartsWith("!!! 512, ", lines[512]);
		Assert.Contains(lines.Take(513), l => float.Parse(l.Split(", ")[1]) > 0.1f);
		Assert.All(lines.Skip(1026), l => Assert.EndsWith(", 0", l));
	}

	[Fact]
	public void GUIPerformanceTestSwitchesModeOnSpace() {
		string output = Run("GUIPerformanceTest", "frames 2\nkey Space\nframes 2\nkey Space\nframes 2");
		Assert.Contains("GUI\nNANOUI\n", output);
		Assert.Contains("GUILAYOUT\n", output);
		// Its last column of buttons is only part full, and ends all the same.
		Assert.DoesNotContain("GUI Error", output);
	}

	[Fact]
	public void NanoGUIImageTestSwapsOnlyOnAClickOnTheImage() {
		string output = Run("NanoGUIImageTest", "frames 2\nclick 300 300\nframes 2\nclick 150 100\nframes 2\nclick 150 100\nframes 2");
		Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("SWAP!")));
	}

	[Fact]
	public void NanoGUITextFieldLogsEachFieldsText() {
		string output = Run("NanoGUITextField", "frames 2\nclick 100 35\nframes 2\ntype hello\nframes 2\nclick 100 75\nframes 2\ntype abc\nframes 2");
		Assert.Contains("field1: hello\n", output);
		Assert.Contains("field2: abc\n", output);
	}

	[Fact]
	public void NanoGUITestsWheelGivesTheHueOfThePointersAngle() {
		NanoGUITest scene = Scene<NanoGUITest>();
		Frames(2);
		// The wheel's 64 px texture is centred at 582, 52; hue is the pointer's angle plus 90 degrees. Picks 6 px above and below the left horizontal give that hue's HSV colour at value 1.
		foreach (int dy in new[] { -6, 6 }) {
			Press(582 - 28, 52 + dy);
			Frames(2);
			float hue = (float)(Math.Atan2(dy, -28) * 180 / Math.PI) + 450, sat = Mathf.Sqrt(28 * 28 + dy * dy) / 32;
			Color color = ((NanoColorWheel)Field(scene, "colorSelector")).color;
			foreach (var (n, channel) in new[] { (5, color.r), (3, color.g), (1, color.b) }) {
				float k = (n + hue / 60) % 6;
				Assert.Equal(1 - sat * Mathf.Clamp01(Mathf.Min(k, 4 - k)), channel, 2);
			}
		}
	}

	[Fact]
	public void NanoPlacesAWindowsCameraAndForgetsABinWithChildBinsAndTakesAWheelWithoutLocatorAndAWindowWithoutScrollbar() {
		NanoGUITest scene = Scene<NanoGUITest>();
		Frames(2);
		// The scrolling window's camera covers the window, its rect counted from the bottom of the screen as a camera's is.
		NanoWindow scrolling = (NanoWindow)Field(scene, "window");
		Camera camera = ((NanoMonoWindow)Field(scrolling, "mono")).GetComponent<Camera>();
		Assert.Equal(Screen.height - scrolling.absoluteY - scrolling.height, camera.pixelRect.y);

		NanoBin parent = Nano.Bin(new PixelRect(0, 0, 10, 10));
		Nano.Bin(parent);
		Nano.Forget(parent);
		Assert.Empty(parent.children);

		NanoColorWheelStyle wheelStyle = Nano.ColorWheelStyle();
		wheelStyle.mainTexture = scene.colorWheel;
		NanoColorWheel wheel = Nano.ColorWheel(new PixelRect(0, 0, 64, 64), wheelStyle);
		wheel.color = Color.red;
		Assert.Equal(1f, wheel.color.r, 2);

		NanoWindowStyle windowStyle = Nano.WindowStyle();
		windowStyle.idle.texture = scene.panelBackground;
		Nano.Window(new PixelRect(0, 0, 50, 50), windowStyle).ScrollToPosition(10);
	}

	[Fact]
	public void ProgressBarEasesToEachNewTarget() {
		GameObject bar = new GameObject("progress bar");
		bar.AddComponent<MeshRenderer>();
		ProgressBarController progress = bar.AddComponent<ProgressBarController>();
		Frames(1);
		progress.UpdateProgress(1, "test");
		Frames(2);
		Assert.InRange(progress.progress, 0.01f, 0.99f);
		Frames(60);
		Assert.Equal(1f, progress.progress);
		UnityEngine.Object.Destroy(bar);
	}

	// A part of one triangle whose vertex count is set; its tangents have left handedness.
	public class TrianglePart : MeshPart {
		public void Set(int vertexCount) {
			_vertices = new Vector3[vertexCount];
			_normals = new Vector3[vertexCount];
			_uvs = new Vector2[vertexCount];
			_colors = new Color[vertexCount];
			_tangents = Enumerable.Repeat(new Vector4(1, 0, 0, -1), vertexCount).ToArray();
			_triangles = new[] { 0, 1, 2 };
			_dirtyVertices = _dirtyNormals = _dirtyUVs = _dirtyTangents = _dirtyColors = true;
		}
	}

	[Fact]
	public void MeshCompoundKeepsTrianglesAndTangentHandednessAndAFullRingProjectsItsInnerRadius() {
		MeshCompound compound = MeshCompound.Create("compound", null);
		TrianglePart part = compound.CreatePart<TrianglePart>();
		part.Set(3);
		Frames(1);
		part.Set(4);	// one more vertex, the same triangle
		Frames(1);
		Mesh mesh = compound.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new[] { 0, 1, 2 }, mesh.triangles);
		Assert.All(mesh.tangents, t => Assert.Equal(-1f, t.w));

		// Width 0.5 at radius 0.5: the inner radius is a third of the outer, so the first inner UV lies a sixth right of the centre.
		ArcPart ring = compound.CreatePart<ArcPart>().Width(0.5f).UVMap(ArcPart.UVMapping.ProjectedFit);
		ring.Recalculate();
		Assert.Equal(0.5f + 1f / 6, ring.uvs[0].x, 4);
		UnityEngine.Object.Destroy(compound.gameObject);
	}

	[Fact]
	public void PatchTerrainTakesAHeightmapBeforeItsPatchesAndGroundsTheirFarEdge() {
		Texture2D heightmap = new Texture2D(8, 8);
		heightmap.SetPixels(Enumerable.Repeat(Color.white, 64).ToArray());
		PatchTerrain terrain = new GameObject("terrain").AddComponent<PatchTerrain>();
		terrain.heightmap = heightmap;
		terrain.Create(100, 2);
		// The first patch spans -50..0 on x and z; its far corner is the middle of the terrain.
		Patch patch = terrain.GetComponentInChildren<Patch>();
		Vector3 corner = patch.Ground(Vector3.zero);
		Assert.Equal((0f, 0f), (corner.x, corner.z));
		Assert.True(corner.y > 0);
		UnityEngine.Object.Destroy(terrain.gameObject);
	}

	[Fact]
	public void NanoGUITestLogsButtonEvents() {
		// The toggle is switched on, pressed and released outside, which leaves it on, so the next click switches it off.
		string output = Run("NanoGUITest", "frames 2\nclick 52 132\nframes 2\nmouse 52 172\ndown\nframes 3\nup\nframes 2"
			+ "\nclick 52 212\nframes 3\nmouse 52 212\nframes 2\ndown\nframes 3\nmouse 300 400\nframes 3\nup\nframes 3\nclick 52 212\nframes 3");
		Assert.Contains("button activation: ", output);
		Assert.Contains("hold button activation: ", output);
		Assert.Contains("hold button deactivation: ", output);
		Assert.Single(output.Split('\n'), l => l.StartsWith("toggle button activation: "));
		Assert.Contains("toggle button deactivation: ", output);
	}
}
