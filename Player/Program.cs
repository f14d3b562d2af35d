// The player program: does the engine's part (frame loop, input, quitting) for one scene.
// Usage: Player SCENE [--data DIR], SCENE being studio, explorer or the class name of a MonoBehaviour of the Program assembly.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class PlayerProgram {
	static readonly BlockingCollection<string> _commands = new BlockingCollection<string>();
	static readonly Queue<string> _next = new Queue<string>();	// commands that follow the last one a frame apart (the press and release of a click, the release of a key)
	static int _wait;

	static int Main(string[] args) {
		string scene = args.Length > 0 ? args[0] : null, dataDir = "run";
		for (int i = 1; i + 1 < args.Length; i++)
			if (args[i] == "--data") dataDir = args[i + 1];
		if (scene == null) {
			Console.Error.WriteLine("usage: Player SCENE [--data DIR]");
			return 2;
		}
		dataDir = Path.GetFullPath(dataDir);
		Application.dataPath = Path.Combine(dataDir, "Program.app", "Contents");
		Directory.CreateDirectory(Application.dataPath);
		if (scene == "studio") StudioScene.Build(dataDir);
		else if (scene == "explorer") ExplorerScene.Build(dataDir);
		else {
			Type type = System.Reflection.Assembly.Load("Program").GetType(scene);
			if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour))) {
				Console.Error.WriteLine("no scene or MonoBehaviour named " + scene);
				return 2;
			}
			new GameObject("Main Camera").AddComponent<Camera>();
			SceneSetup.Prepare(new GameObject(scene).AddComponent(type), dataDir);
		}
		new Thread(ReadCommands) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		for (long frame = 0; !Engine.hasQuit; frame++) {
			while (_wait == 0 && (_next.TryDequeue(out string command) || _commands.TryTake(out command))) {
				try {
					Apply(command);
				} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
					Console.Error.WriteLine("bad command: " + command);
				}
			}
			Engine.Frame();
			if (_wait > 0) _wait--;
			long due = (frame + 1) * 1000 / 60 - clock.ElapsedMilliseconds;
			if (due > 0) Thread.Sleep((int)due);
		}
		return Engine.hadException ? 1 : 0;
	}

	static void ReadCommands() {
		string line;
		while ((line = Console.In.ReadLine()) != null)
			if (line.Trim().Length > 0) _commands.Add(line.Trim());
		// At the end of input the window is closed, and closed again every 3 s while a script keeps the program open.
		for (;;) {
			_commands.Add("quit");
			Thread.Sleep(3000);
		}
	}

	static void Apply(string command) {
		string[] words = command.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		string[] numbers = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		_wait = 1;
		switch (words[0]) {
		case "frames": _wait = int.Parse(rest); break;
		case "mouse": Input.SetMousePosition(float.Parse(numbers[0]), float.Parse(numbers[1])); break;
		case "down": Input.SetMouseButton(0, true); break;
		case "up": Input.SetMouseButton(0, false); break;
		case "click":
			Input.SetMousePosition(float.Parse(numbers[0]), float.Parse(numbers[1]));
			_next.Enqueue("down");
			_next.Enqueue("up");
			break;
		case "scroll": Input.AddScroll(float.Parse(rest)); break;
		case "pause": Engine.SendToAll("OnApplicationPause", true); break;
		case "resume": Engine.SendToAll("OnApplicationPause", false); break;
		case "key": Input.SetKey(Key(rest), true); _next.Enqueue("release " + rest); break;
		case "hold": Input.SetKey(Key(rest), true); break;
		case "release": Input.SetKey(Key(rest), false); break;
		case "type": Input.AddText(rest); break;
		case "resize": Screen.SetResolution(int.Parse(numbers[0]), int.Parse(numbers[1]), false); break;
		case "quit": Engine.Quit(); break;
		default: Console.Error.WriteLine("unknown command: " + command); break;
		}
	}

	static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }
}
