// Stand-in for the soundfield server: serves a folder of files over HTTP on 127.0.0.1 (also to requests in a proxy's form) and makes its soundfields on first start.
// Usage: Server [--port N] [--data DIR]   (N 0 picks a free port; DIR defaults to run/server)
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using UnityEngine;

static class ServerProgram {
	static int Main(string[] args) {
		int port = 8642;
		string dir = "run/server";
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			if (args[i] == "--data") dir = args[i + 1];
		}
		SoundfieldData.MakeIfMissing(dir);
		using (var server = new SoundfieldServer(dir, port, Console.Out)) {
			Console.WriteLine("Serving " + Path.GetFullPath(dir) + " at http://127.0.0.1:" + server.port + "/ (point http_proxy there to reach it under the explorer's address)");
			Thread.Sleep(Timeout.Infinite);
		}
		return 0;
	}
}

// Answers GET and HEAD with the files under root, one request a connection; a full address in the request line (a proxy's form) is served by its path.
public sealed class SoundfieldServer : IDisposable {
	readonly TcpListener _listener;
	readonly string _root;
	readonly TextWriter _log;
	public readonly int port;

	public SoundfieldServer(string root, int port, TextWriter log) {
		_root = Path.GetFullPath(root);
		_log = log;
		_listener = new TcpListener(IPAddress.Loopback, port);
		_listener.Start();
		this.port = ((IPEndPoint)_listener.LocalEndpoint).Port;
		Task.Run(Accept);
	}

	public void Dispose() { _listener.Stop(); }

	async Task Accept() {
		while (true) {
			TcpClient client;
			try {
				client = await _listener.AcceptTcpClientAsync();
			} catch (Exception e) when (e is ObjectDisposedException || e is SocketException) {
				return;
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client) {
		using (client)
		using (NetworkStream stream = client.GetStream()) {
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }

			string target = request.Length == 3 ? request[1] : "";
			if (!target.StartsWith("/") && Uri.TryCreate(target, UriKind.Absolute, out Uri address)) target = address.PathAndQuery;
			int query = target.IndexOf('?');
			if (query >= 0) target = target.Substring(0, query);
			string path = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(target).TrimStart('/')));

			string status = "200 OK";
			byte[] body = new byte[0];
			if (!target.StartsWith("/")) status = "400 Bad Request";
			else if (request[0] != "GET" && request[0] != "HEAD") status = "405 Method Not Allowed";
			else if (!path.StartsWith(_root + Path.DirectorySeparatorChar) || !File.Exists(path)) status = "404 Not Found";
			else body = File.ReadAllBytes(path);

			string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + ContentType(path) + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			if (request[0] != "HEAD") stream.Write(body);
			if (_log != null) _log.WriteLine(request[0] + " " + target + " " + status);
		}
	}

	static string ContentType(string path) {
		switch (Path.GetExtension(path)) {
		case ".xml": return "text/xml; charset=utf-8";
		case ".png": return "image/png";
		case ".ogg": return "audio/ogg";
		default: return "application/octet-stream";
		}
	}
}

// The served data: the list of groups at the explorer's address and each soundfield's folder as the studio exports it (soundfield.xml, textures/*.png, sounds/*.ogg).
public static class SoundfieldData {
	class Field {
		public int id;
		public string folder, title, artist, description;
		public string[] sounds;
	}

	class Group {
		public int id;
		public string name, className, teacher, deadline;
		public Field[] fields;
	}

	static readonly Group[] GROUPS = {
		new Group { id = 1, name = "Nordskolen", className = "4.b", teacher = "Anne Berg", deadline = "2014-03-14", fields = new[] {
			new Field { id = 1, folder = "skoven", title = "Skoven", artist = "Ida og Emil", description = "Fugle og vind mellem træerne.", sounds = new[] { "Fugle", "Vind" } },
			new Field { id = 2, folder = "stranden", title = "Stranden", artist = "Sara", description = "Bølger og måger ved vandkanten.", sounds = new[] { "Havet", "Maager" } },
		} },
		new Group { id = 2, name = "Bakkeskolen", className = "6.a", teacher = "Peter Holm", deadline = "2014-11-20", fields = new[] {
			new Field { id = 3, folder = "byen", title = "Byen", artist = "Jonas og Ali", description = "Biler og stemmer på torvet.", sounds = new[] { "Torvet", "Klokken" } },
		} },
	};

	// Makes the data under root when the list is missing; the list is written last.
	public static void MakeIfMissing(string root) {
		string list = Path.Combine(root, new Uri(Database.URL).AbsolutePath.TrimStart('/'));
		if (File.Exists(list)) return;
		string dir = Path.GetDirectoryName(list);
		var groups = new XElement("groups");
		int seed = 0;
		foreach (Group g in GROUPS) {
			var group = new XElement("group", new XAttribute("id", g.id), new XAttribute("name", g.name), new XAttribute("className", g.className),
				new XAttribute("teacher", g.teacher), new XAttribute("deadline", g.deadline));
			foreach (Field f in g.fields) {
				MakeSoundfield(Path.Combine(dir, "fields", f.folder), f, ++seed);
				group.Add(new XElement("soundfield", new XAttribute("id", f.id), new XAttribute("title", f.title), new XAttribute("artist", f.artist),
					new XAttribute("url", "fields/" + f.folder), new XElement("description", f.description)));
			}
			groups.Add(group);
		}
		new XDocument(groups).Save(list);
	}

	static void MakeSoundfield(string dir, Field f, int seed) {
		Directory.CreateDirectory(Path.Combine(dir, Soundfield.TEXTURE_DIRECTORY_NAME));
		Directory.CreateDirectory(Path.Combine(dir, Soundfield.SOUND_DIRECTORY_NAME));

		var soundfield = new Soundfield(f.title);
		soundfield.artistName = f.artist;
		soundfield.description = f.description;
		soundfield.startPosition = new Vect2(0.5f, 0.6f);
		soundfield.startRotation = new Vector3(0, 20 * seed, 0);
		for (int i = 0; i < f.sounds.Length; i++) {
			var sound = new Sound(f.sounds[i] + ".wav", soundfield);
			sound.normalizedPosition = new Vect2(0.3f + 0.4f * i, 0.4f + 0.1f * seed);
			sound.normalizedRadius = 0.25f;
			soundfield.sounds.Add(sound);
			MakeOgg(Path.Combine(dir, Soundfield.SOUND_DIRECTORY_NAME, f.sounds[i] + ".ogg"), 220f * (seed + i + 1));
		}
		new GreedyXmlSerializer().Serialize(soundfield, Path.Combine(dir, Soundfield.FILE_NAME));

		string textures = Path.Combine(dir, Soundfield.TEXTURE_DIRECTORY_NAME);
		File.WriteAllBytes(Path.Combine(textures, Soundfield.HEIGHTMAP_FILE_NAME), Map(seed, (u, v, h) => new Color(h, h, h, 1)).EncodeToPNG());
		File.WriteAllBytes(Path.Combine(textures, Soundfield.SURFACE_COLORMAP_FILE_NAME), Map(seed, (u, v, h) => new Color(0.2f + 0.6f * h, 0.5f + 0.3f * h, 0.2f + 0.2f * h, 1)).EncodeToPNG());
		File.WriteAllBytes(Path.Combine(textures, Soundfield.SKY_COLORMAP_FILE_NAME), Map(seed, (u, v, h) => new Color(0.4f + 0.5f * v, 0.6f + 0.4f * v, 1, 1)).EncodeToPNG());
	}

	// A map the size the studio makes (256 pixels square) of rolling hills h in 0..1.
	static Texture2D Map(int seed, Func<float, float, float, Color> color) {
		const int SIZE = 256;
		var texture = new Texture2D(SIZE, SIZE);
		for (int y = 0; y < SIZE; y++) {
			for (int x = 0; x < SIZE; x++) {
				float u = x / (SIZE - 1f), v = y / (SIZE - 1f);
				float h = 0.5f + 0.25f * Mathf.Sin(u * (4 + seed) + seed) * Mathf.Cos(v * (3 + seed)) + 0.15f * Mathf.Sin((u + v) * 9);
				texture.SetPixel(x, y, color(u, v, h));
			}
		}
		return texture;
	}

	// Two seconds of a fading tone, encoded as the studio does with oggenc.
	static void MakeOgg(string path, float frequency) {
		const int RATE = 22050, COUNT = RATE * 2;
		string wav = path + ".wav";
		using (var writer = new BinaryWriter(File.Create(wav))) {
			writer.Write(Encoding.ASCII.GetBytes("RIFF"));
			writer.Write(36 + COUNT * 2);
			writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)1);
			writer.Write(RATE);
			writer.Write(RATE * 2);
			writer.Write((short)2);
			writer.Write((short)16);
			writer.Write(Encoding.ASCII.GetBytes("data"));
			writer.Write(COUNT * 2);
			for (int i = 0; i < COUNT; i++)
				writer.Write((short)(12000 * (1 - i / (float)COUNT) * Math.Sin(2 * Math.PI * frequency * i / RATE)));
		}
		var start = new ProcessStartInfo("oggenc") { RedirectStandardError = true };
		foreach (string arg in new[] { "-Q", "--resample", "44100", "-o", path, wav }) start.ArgumentList.Add(arg);
		Process oggenc;
		try {
			oggenc = Process.Start(start);
		} catch (System.ComponentModel.Win32Exception) {
			throw new InvalidOperationException("oggenc is missing: install Debian's vorbis-tools");
		}
		string error = oggenc.StandardError.ReadToEnd();
		oggenc.WaitForExit();
		File.Delete(wav);
		if (oggenc.ExitCode != 0) throw new InvalidOperationException("oggenc failed: " + error);
	}
}
