using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The studio run as a user runs it: the player program's studio scene on a data folder of this test, driven by typed commands,
// judged by the files it leaves. Screen points are those of the studio's layout on the player's 1280x756 window.
public class StudioTests : IDisposable {
	const string Soundfield = "Lydfelter/Unavngivet";
	const string Data = Soundfield + "/_data";
	const int MapX = 10, MapY = 65, MapSize = 470;	// the map view
	const string OpenFirstSoundfield = "click 600 117\nframes 60";	// the main menu's first soundfield button

	readonly string _dir = Path.Combine(Path.GetTempPath(), "studio-tests-" + Guid.NewGuid().ToString("N"));

	public void Dispose() {
		if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
	}

	// Starts after the studio had time to sync and open the soundfield. With `meanwhile`, that runs once the output shows `shown`, then `more` is typed.
	string Run(string commands, string shown = null, Action meanwhile = null, string more = "") {
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "studio", "--data", _dir }) start.ArgumentList.Add(arg);
		var output = new StringBuilder();
		Func<string> text = () => { lock (output) return output.ToString(); };
		using (Process player = Process.Start(start)) {
			player.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
			player.BeginOutputReadLine();
			player.StandardInput.Write("frames 40\n" + commands + "\n");
			if (meanwhile != null) {
				player.StandardInput.Flush();
				for (int i = 0; i < 600 && !text().Contains(shown); i++) System.Threading.Thread.Sleep(100);
				meanwhile();
			}
			player.StandardInput.Write(more + "\nframes 5\nquit\n");
			player.StandardInput.Close();
			if (!player.WaitForExit(120000)) player.Kill(true);
			player.WaitForExit();
			Assert.True(player.HasExited && player.ExitCode == 0, text());
			return text();
		}
	}

	string PathOf(string relative) { return Path.Combine(_dir, relative); }

	// A new workspace whose untitled soundfield was opened once, so that later starts open it.
	void OpenedWorkspace(params string[] sounds) {
		Run("frames 10");
		foreach (string sound in sounds) Wav(PathOf(Soundfield + "/" + sound), 440);
		Run(OpenFirstSoundfield);
	}

	static string Click(int x, int y) { return $"mouse {x} {y}\nframes 2\nclick {x} {y}\nframes 3"; }

	static string Drag(int x0, int y0, int x1, int y1) {
		return $"mouse {x0} {y0}\nframes 3\ndown\nframes 3\nmouse {(x0 + x1) / 2} {(y0 + y1) / 2}\nframes 5\nmouse {x1} {y1}\nframes 5\nup\nframes 3";
	}

	static string Keys(string key, int count) {
		return string.Join("\n", Enumerable.Repeat("key " + key, count));
	}

	// The screen point of a normalized map position (the map looks straight down).
	static (int, int) MapPoint(float u, float v) { return ((int)(MapX + u * MapSize), (int)(MapY + v * MapSize)); }

	XElement Xml() { return XElement.Load(PathOf(Data + "/soundfield.xml")); }

	static void Near(float expected, float actual, float tolerance) {
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	static float Number(XElement item, string name) {
		return float.Parse(item.Element(name).Value, CultureInfo.InvariantCulture);
	}

	static XElement Sound(XElement soundfield, string fileName) {
		return soundfield.Element("sounds").Elements("item").Single(item => item.Element("_fileName").Value == fileName);
	}

	static StbImageSharp.ImageResult Png(string path) {
		return StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
	}

	// The red of the map pixel under a screen point of the map.
	int MapPixel(string map, int x, int y) {
		StbImageSharp.ImageResult image = Png(PathOf(Data + "/textures/" + map + ".png"));
		int column = (x - MapX) * image.Width / MapSize, row = (y - MapY) * image.Height / MapSize;
		return image.Data[(row * image.Width + column) * 4];
	}

	// One second of a 16-bit mono tone, as the player makes them.
	static void Wav(string path, int frequency) {
		File.WriteAllBytes(path, SceneSetup.Wav(SceneSetup.Tone(1, 1, frequency), 1));
	}

	static void Jpg(string path, int width, int height) {
		byte[] pixels = Enumerable.Repeat((byte)180, width * height * 3).ToArray();
		using (Stream file = File.Create(path))
			new StbImageWriteSharp.ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, file, 90);
	}

	[Fact]
	public void AnEmptyDataFolderGetsAnUntitledSoundfieldAndTheMainMenuAndQuitsAtOnceWithNoneOpen() {
		// With no soundfield open the quit goes through, so the main menu's English button is not reached.
		Run("frames 10\nquit\nframes 5\n" + Click(1046, 197));
		Assert.DoesNotContain("English", File.ReadAllText(PathOf("PlayerPrefs.json")));

		Assert.Equal("Unavngivet", (string)Xml().Element("_title"));
		foreach (string map in new[] { "heightmap", "groundColormap", "skyColormap" }) {
			StbImageSharp.ImageResult image = Png(PathOf(Data + "/textures/" + map + ".png"));
			Assert.Equal((256, 256), (image.Width, image.Height));
			Assert.All(image.Data.Where((b, i) => i % 4 == 0), red => Assert.InRange(red, 126, 129));
		}

		// The second start finds the soundfield and shows the main menu, whose button opens it.
		string output = Run(OpenFirstSoundfield);
		Assert.Contains("a saved soundfield titled 'Unavngivet' was detected", output);
		Assert.Contains("Conductor: 0 players for Unavngivet", output);
		Assert.Single(Directory.GetDirectories(PathOf("Lydfelter")));
		// From now on a start reopens it.
		Assert.Contains("Conductor: 0 players for Unavngivet", Run("frames 30"));
	}

	[Fact]
	public void DroppedSoundsAndPhotosAreConvertedAndLoadedBesideABrokenOneAndRemovedOnesForgotten() {
		OpenedWorkspace();
		Wav(PathOf(Soundfield + "/birds.wav"), 440);
		Wav(PathOf(Soundfield + "/wind.wav"), 220);
		Jpg(PathOf(Soundfield + "/view.jpg"), 1000, 500);
		// A file that is no sound can't be converted; it loads silent and holds up nothing.
		File.WriteAllText(PathOf(Soundfield + "/broken.wav"), "no sound");

		Assert.Contains("Conductor: 3 players for Unavngivet", Run("frames 120"));
		Assert.True(File.Exists(PathOf(Data + "/sounds/birds.ogg")));
		Assert.True(File.Exists(PathOf(Data + "/sounds/wind.ogg")));
		StbImageSharp.ImageResult photo = Png(PathOf(Data + "/photos/view.png"));
		Assert.Equal((775, 387), (photo.Width, photo.Height));
		Assert.Single(Xml().Element("photos").Elements("item"));

		File.Delete(PathOf(Soundfield + "/birds.wav"));
		File.Delete(PathOf(Soundfield + "/broken.wav"));
		string output = Run("frames 60");
		Assert.Contains("Conductor: 1 players for Unavngivet", output);
		Assert.DoesNotContain("starting oggenc", output);
		Assert.False(File.Exists(PathOf(Data + "/sounds/birds.ogg")));
		Assert.Equal(new[] { "wind.wav" }, Xml().Element("sounds").Elements("item").Select(item => item.Element("_fileName").Value));
	}

	[Fact]
	public void ASoundDroppedWhileThePlayerIsPausedIsLoadedOnResume() {
		OpenedWorkspace();
		// The pause saves the soundfield; the resume syncs the workspace with what changed meanwhile.
		string output = Run("pause\nframes 5", "Workspace: saving Unavngivet", () => Wav(PathOf(Soundfield + "/drop.wav"), 440), "resume\nframes 120");
		Assert.Contains("StudioManger: drop.wav was added to active soundfield", output);
		Assert.True(File.Exists(PathOf(Data + "/sounds/drop.ogg")));
	}

	[Fact]
	public void KeysSwitchInspectorsWhoseToolsPaintTheMaps() {
		OpenedWorkspace();
		var (x, y) = MapPoint(0.5f, 0.5f);
		string strokes = "frames 10";
		// Each tool strokes over what the one before left, so that smoothing and sharpening find edges.
		foreach (var (key, tools) in new[] { ("Alpha2", 5), ("Alpha3", 4), ("Alpha4", 4) }) {
			strokes += "\nkey " + key + "\nframes 3";
			for (int i = 0; i < tools; i++) strokes += "\n" + Click(30 + 44 * i, 586) + "\n" + Drag(x - 60 + 20 * i, y - 40, x + 20 * i, y + 40);
		}
		// The sound and info inspectors paint nothing.
		strokes += "\nkey Alpha1\nframes 3\n" + Drag(x - 150, y + 150, x - 120, y + 170) + "\nkey Alpha5\nframes 3\n" + Drag(x - 150, y + 150, x - 120, y + 170);
		Run(strokes);

		foreach (string map in new[] { "heightmap", "groundColormap", "skyColormap" }) {
			Assert.NotInRange(MapPixel(map, x, y), 126, 129);
			Assert.InRange(MapPixel(map, x - 135, y + 160), 126, 129);
		}
	}

	[Fact]
	public void DraggingASoundAndItsSlidersChangeItAndRenamingRenamesItsFiles() {
		OpenedWorkspace("wind.wav");
		XElement wind = Sound(Xml(), "wind.wav");
		XElement position = wind.Element("_position");
		var (x, y) = MapPoint(Number(position, "x"), Number(position, "y"));
		(int, int) to = (x < 245 ? x + 100 : x - 100, y < 300 ? y + 100 : y - 100);

		// The sound's settings sit right of its waveform: name field, then the spread, volume and pitch sliders (0 to 1 over x 674 to 870).
		Run(Drag(x, y, to.Item1, to.Item2) + "\n" + Click(831, 612) + "\n" + Click(713, 641) + "\n" + Click(792, 670)
			+ "\n" + Click(700, 583) + "\n" + Keys("Backspace", 4) + "\nframes 2\ntype storm\nframes 3");

		XElement storm = Sound(Xml(), "storm.wav");
		Near(to.Item1, MapX + Number(storm.Element("_position"), "x") * MapSize, 2);
		Near(to.Item2, MapY + Number(storm.Element("_position"), "y") * MapSize, 2);
		Near(Mathf.Lerp(0.08f, 1f, 0.8f), Number(storm, "_radius"), 0.02f);
		Near(0.2f, Number(storm, "_volume"), 0.02f);
		Near(Mathf.Lerp(0.1f, 2f, 0.6f), Number(storm, "_pitch"), 0.02f);
		Assert.True(File.Exists(PathOf(Soundfield + "/storm.wav")));
		Assert.True(File.Exists(PathOf(Data + "/sounds/storm.ogg")));
		Assert.False(File.Exists(PathOf(Soundfield + "/wind.wav")));
	}

	[Fact]
	public void TheInfoInspectorRenamesSavesSetsTheStartAndExportsAndBacksUp() {
		OpenedWorkspace();
		var (x, y) = MapPoint(0.2f, 0.2f);
		// Title and names fields, description area; the move-to key drags the walker, Set keeps its place as the start.
		Run("key Alpha5\nframes 3\n" + Click(384, 592) + "\n" + Keys("Backspace", 9) + "\nframes 2\ntype Skov ved havet\nframes 3\n"
			+ Click(384, 621) + "\n" + Keys("Backspace", 6) + "\nframes 2\ntype Ida og Bo\nframes 3\n" + Click(700, 620) + "\ntype Om natten.\nframes 3\n"
			+ $"hold LeftApple\nframes 2\nmouse {x} {y}\nframes 2\ndown\nframes 120\nup\nframes 2\nrelease LeftApple\nframes 3\n"
			+ Click(51, 608) + "\n" + Click(64, 660) + "\n" + Click(140, 660));

		string data = "Lydfelter/USkov ved havet/_data";
		XElement soundfield = XElement.Load(PathOf(data + "/soundfield.xml"));
		Assert.Equal("USkov ved havet", (string)soundfield.Element("_title"));
		Assert.Equal("Ida og Bo", (string)soundfield.Element("_artistName"));
		Assert.Equal("Om natten.", (string)soundfield.Element("_description"));
		Assert.Single(Directory.GetDirectories(PathOf("Lydfelter")));
		XElement start = soundfield.Element("startPosition");
		Near(0.2f, Number(start, "x"), 0.02f);
		Near(0.2f, Number(start, "y"), 0.02f);
		string archive = Assert.Single(Directory.GetFiles(PathOf("Eksport")));
		Assert.StartsWith("USkov ved havet (", Path.GetFileName(archive));
		using (ZipArchive zip = ZipFile.OpenRead(archive)) Assert.Contains(zip.Entries, entry => entry.Name == "soundfield.xml");
		string backup = Assert.Single(Directory.GetDirectories(PathOf("Backup")));
		Assert.True(File.Exists(Path.Combine(backup, "_data/soundfield.xml")));

		// The next start puts the walker there: setting the start at once keeps it.
		Run("frames 20\nkey Alpha5\nframes 3\n" + Click(51, 608));
		XElement again = XElement.Load(PathOf(data + "/soundfield.xml")).Element("startPosition");
		Near(Number(start, "x"), Number(again, "x"), 0.002f);
		Near(Number(start, "y"), Number(again, "y"), 0.002f);
	}

	[Fact]
	public void ALanguageButtonStoresTheLanguageAndItsRestartDialogHoldsTheStudio() {
		OpenedWorkspace();
		var (x, y) = MapPoint(0.3f, 0.3f);
		var (x2, y2) = MapPoint(0.7f, 0.7f);
		// Menu button, English in the main menu; the dialog holds the map until its OK, and the menu button brings the map back.
		Run("frames 10\n" + Click(1245, 35) + "\n" + Click(1046, 197) + "\n" + Click(1245, 35) + "\nkey Alpha2\nframes 3\n" + Drag(x, y, x + 10, y + 10)
			+ "\n" + Click(362, 352) + "\n" + Click(1245, 35) + "\nkey Alpha2\nframes 3\n" + Drag(x2, y2, x2 + 10, y2 + 10));

		Assert.Contains("\"TranslatorLanguage\":\"English\"", File.ReadAllText(PathOf("PlayerPrefs.json")));
		Assert.InRange(MapPixel("heightmap", x, y), 126, 129);
		Assert.NotInRange(MapPixel("heightmap", x2, y2), 126, 129);
		// After the restart the new soundfield of an emptied workspace is named in English; that start shows the main menu, where Portuguese (below English) is chosen for the next.
		Directory.Delete(PathOf("Lydfelter"), true);
		Run("frames 10\n" + Click(1046, 224));
		Assert.True(Directory.Exists(PathOf("Lydfelter/Untitled")));
		Directory.Delete(PathOf("Lydfelter"), true);
		Run("frames 10");
		Assert.True(Directory.Exists(PathOf("Lydfelter/Sem nome")));
	}

	[Fact]
	public void TheMapsMoveToAndRotateToolsAndTheWalkFocusWithFullscreenWork() {
		OpenedWorkspace();
		var (x, y) = MapPoint(0.25f, 0.25f);
		var (cx, cy) = MapPoint(0.5f, 0.5f);
		// The move-to button drags the walker; the edit button ends it; Set keeps the place.
		Run(Click(441, 48) + $"\nmouse {x} {y}\nframes 2\ndown\nframes 120\nup\nframes 2\n" + Click(414, 48) + "\nkey Alpha5\nframes 3\n" + Click(51, 608));
		XElement start = Xml().Element("startPosition");
		Near(0.25f, Number(start, "x"), 0.02f);
		Near(0.25f, Number(start, "y"), 0.02f);

		// In the field (a click in the walk view) the arrow keys walk, in and out of fullscreen (space); a click on the map ends it.
		Run(Click(880, 300) + "\nkey Space\nframes 3\nhold UpArrow\nframes 90\nrelease UpArrow\nkey Space\nframes 3\n" + Click(cx, cy) + "\nkey Alpha5\nframes 3\n" + Click(51, 608));
		XElement walked = Xml().Element("startPosition");
		Assert.True(Math.Abs(Number(walked, "x") - 0.25f) + Math.Abs(Number(walked, "y") - 0.25f) > 0.02f);

		// Rotated by the rotate key or button, the map shows other ground under the same point.
		foreach (string rotate in new[] { "hold LeftAlt\nframes 2\n", Click(468, 48) + "\n" }) {
			Run("key Alpha2\nframes 3\n" + rotate + Drag(cx - 100, cy, cx + 100, cy) + "\nrelease LeftAlt\n" + Click(414, 48) + "\n" + Drag(x, y, x, y + 5));
			Assert.InRange(MapPixel("heightmap", x, y), 126, 129);
			Assert.Contains(Png(PathOf(Data + "/textures/heightmap.png")).Data, red => red > 130);
			File.Delete(PathOf(Data + "/textures/heightmap.png"));
		}
	}

	[Fact]
	public void TheWorkspaceFollowsAddedRenamedAndRemovedFoldersAndFiles() {
		OpenedWorkspace("wind.wav", "rain.wav");
		// A sound known by a name with a Danish letter is renamed to its ASCII name and keeps its place.
		XElement rainPosition = Sound(Xml(), "rain.wav").Element("_position");
		File.WriteAllText(PathOf(Data + "/soundfield.xml"), File.ReadAllText(PathOf(Data + "/soundfield.xml")).Replace("rain.wav", "Bølge.wav"));
		File.Move(PathOf(Soundfield + "/rain.wav"), PathOf(Soundfield + "/Bølge.wav"));
		Directory.CreateDirectory(PathOf("Lydfelter/Sande.2"));
		Directory.Move(PathOf(Soundfield), PathOf("Lydfelter/Hav"));
		File.Move(PathOf("Lydfelter/Hav/wind.wav"), PathOf("Lydfelter/Hav/Blæst.wav"));
		string output = Run("frames 60");

		Assert.Contains("A soundfield titled 'Sande.2' was created in the workspace folder", output);
		Assert.Contains("A soundfield titled 'Unavngivet' was renamed to 'Hav' since last session", output);
		Assert.Contains("Workspace: wind.wav is missing from Hav and will be forgotten", output);
		Assert.True(File.Exists(PathOf("Lydfelter/Sande.2/_data/soundfield.xml")));
		Assert.False(Directory.Exists(PathOf("Lydfelter/Sande")));
		Assert.Equal("Hav", (string)XElement.Load(PathOf("Lydfelter/Hav/_data/soundfield.xml")).Element("_title"));
		Assert.True(File.Exists(PathOf("Lydfelter/Hav/Blaest.wav")));
		Assert.True(File.Exists(PathOf("Lydfelter/Hav/_data/sounds/Blaest.ogg")));
		Assert.False(File.Exists(PathOf("Lydfelter/Hav/_data/sounds/wind.ogg")));
		Assert.DoesNotContain("Bølge.wav is missing", output);
		Assert.True(File.Exists(PathOf("Lydfelter/Hav/Boelge.wav")));
		Assert.Equal(rainPosition.ToString(), Sound(XElement.Load(PathOf("Lydfelter/Hav/_data/soundfield.xml")), "Boelge.wav").Element("_position").ToString());

		// Removed folders are forgotten; an empty workspace gets a new untitled soundfield.
		Directory.Delete(PathOf("Lydfelter/Sande.2"), true);
		Directory.Delete(PathOf("Lydfelter/Hav"), true);
		Assert.Contains("A soundfield titled 'Unavngivet' was created in the workspace folder", Run("frames 10"));
		Assert.Equal(new[] { "Unavngivet" }, Directory.GetDirectories(PathOf("Lydfelter")).Select(Path.GetFileName));
	}

	[Fact]
	public void SoundsAreConvertedAgainWhenChangedOrTheirOggIsMissingAndNotOtherwise() {
		OpenedWorkspace("wind.wav", "rain.wav");
		File.SetLastWriteTime(PathOf(Soundfield + "/wind.wav"), DateTime.Now.AddMinutes(1));
		File.Delete(PathOf(Data + "/sounds/rain.ogg"));
		string output = Run("frames 60");

		Assert.Contains("Workspace: wind.wav was modified and will be reloaded", output);
		Assert.Contains("starting oggenc: wind", output);
		Assert.Contains("starting oggenc: rain", output);
		Assert.True(File.Exists(PathOf(Data + "/sounds/rain.ogg")));
		Assert.DoesNotContain("starting oggenc", Run("frames 30"));
	}

	[Fact]
	public void ThePaintersToolsPullPushSprayBlurAndSharpen() {
		Engine.Frame();	// the tools' strength goes by the frame's time
		foreach (Painter.Tool tool in Enum.GetValues(typeof(Painter.Tool))) {
			// A canvas dark on the left half and light on the right, and a white square brush over its middle.
			Texture2D canvas = new Texture2D(64, 64);
			canvas.SetPixels(Enumerable.Range(0, 64 * 64).Select(i => i % 64 < 32 ? new Color(0.3f, 0.3f, 0.3f) : new Color(0.7f, 0.7f, 0.7f)).ToArray());
			Texture2D brush = new Texture2D(8, 8);
			brush.SetPixels(Enumerable.Repeat(Color.white, 64).ToArray());
			Painter painter = new Painter(canvas, brush);
			painter.brushSize = 0.5f;
			painter.tool = tool;
			painter.color = Color.white;
			for (int i = 0; i < 20; i++) painter.Stroke(new Vect2(0.5f, 0.5f));
			float dark = canvas.GetPixel(30, 32).r, light = canvas.GetPixel(33, 32).r, sum = canvas.GetPixels().Sum(c => c.r);

			switch (tool) {
			case Painter.Tool.PAINT: Assert.True(dark > 0.9f && light > 0.9f, tool + " " + dark); break;
			case Painter.Tool.ERASE: Assert.True(dark < 0.3f && light < 0.7f, tool + " " + light); break;
			case Painter.Tool.SPRAY: Assert.True(sum > 64 * 64 * 0.5f, tool + " " + sum); break;
			case Painter.Tool.BLUR: Assert.True(dark > 0.3f && light < 0.7f, tool + " " + dark); break;
			case Painter.Tool.SHARPEN: Assert.True(dark < 0.3f && light > 0.7f, tool + " " + dark); break;
			}
		}

		// On a canvas taller than wide, or wider than tall with the spray, the largest brush shows in its preview.
		foreach (var (width, height, tool) in new[] { (32, 64, Painter.Tool.PAINT), (64, 32, Painter.Tool.SPRAY) }) {
			Texture2D brush = new Texture2D(8, 8);
			brush.SetPixels(Enumerable.Repeat(Color.white, 64).ToArray());
			Painter painter = new Painter(new Texture2D(width, height), brush);
			painter.color = Color.white;
			painter.tool = tool;
			painter.brushSize = 1;
			Assert.Contains(painter.brushPreview.GetPixels(), c => c.a > 0);
		}
	}
}
