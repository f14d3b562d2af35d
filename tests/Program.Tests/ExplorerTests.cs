/*
 * Tests the soundfield explorer from the group list up to walking a field. Two tests call the list
 * parser and sorter directly; four drive the whole scene as a user would, stepping the engine
 * frame by frame and faking mouse and keys, against a local server that the class fixture fills
 * with soundfields and that HttpClient reaches through the default proxy. Because the engine keeps
 * the scene in statics, each of those four runs a job inside its own AssemblyLoadContext with
 * fresh copies of the engine, program, player and test assemblies, so no job sees another's scene.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

// Makes the served soundfields and serves them while the tests run; the explorer reaches the server as in the player, through the proxy setting.
public sealed class ExplorerServer : IDisposable {
	/// <summary>
	/// A fresh folder per fixture, named by a new GUID.
	/// </summary>
	readonly string _dir = Path.Combine(Path.GetTempPath(), "explorer-server-" + Guid.NewGuid().ToString("N"));
	readonly SoundfieldServer _server;

	public ExplorerServer() {
		// The folder is filled before the server starts. Port 0 is passed and the real port is
		// read back from the server; the proxy then routes requests for the made-up
		// soundfields.example host to it, as the player's traffic goes through its proxy setting.
		SoundfieldData.MakeIfMissing(_dir);
		_server = new SoundfieldServer(_dir, 0, null);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + _server.port);
	}

	public void Dispose() {
		// The fixture lives for the whole class; the server is stopped before its folder is
		// deleted.
		_server.Dispose();
		Directory.Delete(_dir, true);
	}
}

public class ExplorerTests : IClassFixture<ExplorerServer> {
	/// <summary>
	/// Relative soundfield urls resolve against this address's folder, so fields/skoven/ ends up
	/// under lydfelt.
	/// </summary>
	const string ADDRESS = "http://soundfields.example/lydfelt/soundfields.xml";
	/// <summary>
	/// Covers a group with one relative and one absolute soundfield, school and teacher names that
	/// differ only in case, two groups sharing a deadline, a school starting with Å, a group
	/// without className, and an empty group element.
	/// </summary>
	const string LIST = "<groups>"
		+ "<group id='1' name='Nordskolen' className='4.b' teacher='anne Berg' deadline='2014-03-14'>"
		+ "<soundfield id='7' title='Skoven' artist='Ida' url='fields/skoven/'><description>Fugle\nog vind</description></soundfield>"
		+ "<soundfield id='8' url='http://other.example/stranden'/>"
		+ "</group>"
		+ "<group id='2' name='bakkeskolen' className='6.a' teacher='Peter Holm' deadline='2014-11-20'/>"
		+ "<group id='3' name='Bakkeskolen' className='5.c' teacher='Anne Berg' deadline='2014-11-20'/>"
		+ "<group id='4' name='Åskolen' teacher='Bo Ek' deadline='2015-01-10'/>"
		+ "<group/>"
		+ "</groups>";

	[Fact]
	public void DatabaseReadsTheListWithUrlsFromItsAddressAndEmptyMissingTexts() {
		RemoteSoundfieldGroup[] groups = Database.Parse(LIST, ADDRESS);

		RemoteSoundfield skoven = groups[0].remoteSoundfields[0], stranden = groups[0].remoteSoundfields[1];
		Assert.Equal(("Skoven", "Ida", "Fugle\nog vind", 7, 1, 0), (skoven.title, skoven.artist, skoven.description, skoven.id, skoven.groupId, skoven.groupIndex));
		// The heightmap path is the resolved folder plus textures/heightmap.png.
		Assert.Equal("http://soundfields.example/lydfelt/fields/skoven/textures/heightmap.png", skoven.heightmapFilePath);
		// An absolute url is kept as it is, and missing attributes and description become empty
		// strings, not null.
		Assert.Equal("http://other.example/stranden", stranden.url);
		Assert.Equal(("", "", ""), (stranden.title, stranden.artist, stranden.description));
		Assert.Equal(("bakkeskolen", "6.a", "Peter Holm", new DateTime(2014, 11, 20)), (groups[1].name, groups[1].className, groups[1].teacher, groups[1].deadline));
		Assert.Empty(groups[1].remoteSoundfields);
		// The bare group element gives id 0, empty texts and DateTime.MinValue.
		Assert.Equal((0, "", "", "", DateTime.MinValue), (groups[4].id, groups[4].name, groups[4].className, groups[4].teacher, groups[4].deadline));
	}

	[Fact]
	public void DatabaseSortsNamesWithoutRegardToCaseNewestFirstTiesToTheNextKey() {
		Database database = new Database();
		// Take(4) leaves out the empty fifth group.
		database.remoteGroups = Database.Parse(LIST, ADDRESS).Take(4).ToArray();

		// Newest deadline first puts 4 first and 1 last; 2 and 3 share a deadline and 3 goes
		// first, its teacher sorting before 2's.
		database.SortGroupsByTime();
		Assert.Equal(new[] { 4, 3, 2, 1 }, database.remoteGroups.Select(g => g.id));
		// Teachers compare without case, so 1 and 3 tie and 3 goes first with its newer deadline;
		// 4 and 2 follow by teacher.
		database.SortGroupsByTeacher();
		Assert.Equal(new[] { 3, 1, 4, 2 }, database.remoteGroups.Select(g => g.id));
		// The two schools that differ only in case tie and 3 goes before 2 by teacher; Åskolen
		// comes after Nordskolen.
		database.SortGroupsBySchool();
		Assert.Equal(new[] { 3, 2, 1, 4 }, database.remoteGroups.Select(g => g.id));
	}

	[Fact]
	public void MenuPilesTheServersSoundfieldsByGroup() { InOwnEngine(nameof(MenuJob)); }

	[Fact]
	public void SortButtonsReorderThePiles() { InOwnEngine(nameof(SortJob)); }

	[Fact]
	public void ClickingAPileOpensItAndClickingABoxLoadsItsPreview() { InOwnEngine(nameof(PreviewJob)); }

	[Fact]
	public void ClickingTheBoxAgainDownloadsTheSoundfieldToWalkUntilExit() { InOwnEngine(nameof(WalkJob)); }

	//-------------------------------------------------------------------------
	// The jobs, each in its own engine

	static void MenuJob() {
		FieldBoxMenu menu = StartMenu();

		Assert.Equal(new[] { "Bakkeskolen", "Nordskolen" }, PilesFromLeft(menu));
		FieldBoxPartGroup nord = Pile(menu, "Nordskolen");
		Assert.Equal(new[] { "Skoven", "Stranden" }, nord.parts.Select(p => p.remoteSoundfield.title));
		Assert.Equal(new[] { "Byen" }, Pile(menu, "Bakkeskolen").parts.Select(p => p.remoteSoundfield.title));
		// Boxes in a pile share its x and stack upward, the second above the first.
		Assert.All(nord.parts, p => Assert.Equal(nord.transform.position.x, p.transform.position.x, 3));
		Assert.True(nord.parts[1].transform.position.y > nord.parts[0].transform.position.y);
		Assert.Equal("http://soundfields.example/lydfelt/fields/skoven", nord.parts[0].remoteSoundfield.url);
		Assert.False(HadException());
	}

	static void SortJob() {
		FieldBoxMenu menu = StartMenu();

		ClickScreen(160, 27);	// lærer
		// Teacher order puts Nordskolen's pile on the left; school order swaps them back.
		Assert.Equal(new[] { "Nordskolen", "Bakkeskolen" }, PilesFromLeft(menu));
		ClickScreen(220, 27);	// skole
		Assert.Equal(new[] { "Bakkeskolen", "Nordskolen" }, PilesFromLeft(menu));
		Assert.False(HadException());
	}

	static void PreviewJob() {
		FieldBoxMenu menu = StartMenu();
		FieldBoxPart box = OpenPileAndBox(menu);

		// Opening a box leaves the menu in FIELD state with both 256-pixel-wide preview maps
		// loaded.
		Assert.Equal(FieldBoxMenu.State.FIELD, menu.state);
		Assert.Equal(256, box.remoteSoundfield.heightmap.width);
		Assert.Equal(256, box.remoteSoundfield.colormap.width);
		Assert.False(HadException());
	}

	static void WalkJob() {
		FieldBoxMenu menu = StartMenu();
		FieldBoxPart box = OpenPileAndBox(menu);
		// A soundfield the server does not have brings the menu back, and the box can be clicked again.
		string url = box.remoteSoundfield.url;
		box.remoteSoundfield.url = url + "-missing";
		Click(box.transform);
		// The failed load is waited out, then 120 frames, two seconds at 1/60 s a frame, give the
		// menu time to come back.
		FramesUntil(() => !ExplorerManager.m.isLoading);
		Frames(120);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Null(Global.activeSoundfield);
		// With the real url restored, the same box loads and the walk camera turns on.
		box.remoteSoundfield.url = url;
		Click(box.transform);
		FramesUntil(() => Global.activeSoundfield != null && Global.walkCamera.enabled);

		Soundfield field = box.remoteSoundfield.soundfield;
		Assert.Same(field, Global.activeSoundfield);
		Assert.False(menu.gameObject.activeSelf);
		// One player per sound, each with a decoded clip holding samples.
		Assert.Equal(field.sounds.Count, ExplorerManager.conductor.players.Count);
		Assert.All(ExplorerManager.conductor.players, p => Assert.True(p.sound.clip.samples > 0));

		ClickScreen(Screen.width / 2, Screen.height / 2);	// takes the controls
		Vector3 start = ExplorerManager.walker.position;
		// Up arrow is held for 60 frames, one second of engine time; only the ground-plane
		// distance in x and z is checked, so height changes do not count.
		Input.SetKey(KeyCode.UpArrow, true);
		Frames(60);
		Input.SetKey(KeyCode.UpArrow, false);
		Vector3 end = ExplorerManager.walker.position;
		Assert.True(new Vector2(end.x - start.x, end.z - start.z).magnitude > 1f);

		ClickScreen(40, 36);	// exit
		// Five frames are enough for the menu to return and the walk camera to switch off.
		Frames(5);
		Assert.True(menu.gameObject.activeSelf);
		Assert.False(Global.walkCamera.enabled);
		Assert.False(HadException());
	}

	//-------------------------------------------------------------------------
	// Driving the scene as a user would

	static FieldBoxMenu StartMenu() {
		ExplorerScene.Build(Path.GetTempPath());
		// Frames run until the manager and database exist and the list is pulled; the 200 frames
		// after are about 3.3 s at 1/60 s, just past the camera's lock.
		FramesUntil(() => ExplorerManager.m != null && ExplorerManager.database != null && !ExplorerManager.database.isPulling);
		Frames(200);	// the camera's first tween locks the menu for three seconds
		return ExplorerManager.gui.boxMenu;
	}

	static FieldBoxPart OpenPileAndBox(FieldBoxMenu menu) {
		// The first click on a pile's top box opens the pile into GROUP state, the second on the
		// same box opens the box; a second of frames passes after each.
		FieldBoxPartGroup pile = Pile(menu, "Nordskolen");
		Click(pile.parts[0].transform);
		Frames(60);
		Assert.Equal(FieldBoxMenu.State.GROUP, menu.state);

		FieldBoxPart box = pile.parts[0];
		Click(box.transform);
		FramesUntil(() => box.isOpened);
		Frames(60);
		return box;
	}

	static FieldBoxPartGroup Pile(FieldBoxMenu menu, string name) {
		// First throws if no pile has that name, failing the test.
		return menu.boxGroups.First(g => g.Key.name == name).Value;
	}

	static string[] PilesFromLeft(FieldBoxMenu menu) {
		// Piles are read left to right by their world x.
		return menu.boxGroups.OrderBy(g => g.Value.transform.position.x).Select(g => g.Key.name).ToArray();
	}

	static void Click(Transform target) {
		// WorldToScreenPoint measures y from the bottom and ClickScreen from the top, hence
		// Screen.height − y.
		Vector3 screen = Camera.main.WorldToScreenPoint(target.position);
		ClickScreen(screen.x, Screen.height - screen.y);
	}

	// x, y from the top-left, as the player's commands give them.
	static void ClickScreen(float x, float y) {
		// Move, press and release land on separate frames: two after the move, one with the button
		// down, two after release, so hover, press and release can each be seen.
		Input.SetMousePosition(x, y);
		Frames(2);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(2);
	}

	static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	static void FramesUntil(Func<bool> done) {
		// The limit is 30 s of real time, not engine time, so a hang fails with timed out instead
		// of blocking the run.
		Stopwatch clock = Stopwatch.StartNew();
		while (!done()) {
			Assert.True(clock.Elapsed.TotalSeconds < 30, "timed out");
			Engine.Frame();
		}
	}

	static bool HadException() {
		// Inside a job typeof(Engine) is the job's own engine, so this reads that engine's private
		// hadException flag.
		return (bool)typeof(Engine).GetField("hadException", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	// The engine keeps its scene in statics, so each job loads its own engine, project and player.
	static void InOwnEngine(string job) {
		// The test assembly is loaded again into the new context, so the job's references to the
		// engine, program and player go through SceneContext.Load to fresh copies with fresh
		// statics.
		SceneContext context = new SceneContext();
		Assembly tests = context.LoadFromAssemblyPath(typeof(ExplorerTests).Assembly.Location);
		// The engine's type names read from files (by the serializer) are looked up in this job's engine, not the first one loaded.
		Assembly engine = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
		ResolveEventHandler resolve = (sender, e) => engine.GetType(e.Name) != null ? engine : null;
		// The handler is removed in finally so later jobs never resolve names into this job's
		// engine.
		AppDomain.CurrentDomain.TypeResolve += resolve;
		try {
			// Invoke wraps the job's exceptions; the catch rethrows the inner one with its own
			// stack, so a failing Assert reads as the job's failure.
			tests.GetType(nameof(ExplorerTests)).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		} finally {
			AppDomain.CurrentDomain.TypeResolve -= resolve;
		}
	}

	sealed class SceneContext : AssemblyLoadContext {
		/// <summary>
		/// Names here must match .dll files in the test output folder; any other name gets null
		/// from Load and comes from the default context, so framework and xUnit types stay shared
		/// with the runner.
		/// </summary>
		static readonly string[] OWN = { "UnityEngine", "Program", "Player", "Program.Tests" };

		protected override Assembly Load(AssemblyName name) {
			return Array.IndexOf(OWN, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}
}
