// The player's part of a scene script's scene: what its public fields hold (blank placeholder art, a clip made here),
// the objects and components it finds or expects beside it, and the files it reads by fixed names, made by this run.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Prepare is called from the player's Main just after the scene script is added to a fresh object
/// named after its class, beside a new main camera; the helpers below make textures, clips and
/// sound files from nothing, all at the fixed Rate.
/// </summary>
public static class SceneSetup {
	const int Rate = 44100;

	/// <summary>
	/// Runs three passes in order: per-script components and files, then a placeholder for each
	/// public instance field still null, then per-script overrides, which must come last because
	/// they replace or rely on placeholder values.
	/// </summary>
	public static void Prepare(Component scene, string dataDir) {
		GameObject go = scene.gameObject;
		string data = Application.dataPath;
		switch (scene.GetType().Name) {
		case "GL2TextureExampleOLD":
		case "GUIPerformanceTest":
			go.AddComponent<Camera>();
			break;
		case "GetOutputDataTest":
		case "SoundLoopTest":
			AudioSource source = go.GetComponent<AudioSource>();
			source.clip = Clip(2, 1, 440);
			source.loop = true;
			source.Play();
			break;
		case "MouseOverTest":
			go.AddComponent<Collider>();
			go.transform.position = new Vector3(0, 0, 5);
			break;
		case "ParticleSystemTest":
			go.AddComponent<ParticleRenderer>();
			break;
		case "SoundAmplitudesTest":
			string superfly = Path.Combine(data, "Tests/SoundAmplitudes/TestFiles/superfly");
			// The WAV goes into the superfly folder and the encoded OGG into its data/sounds
			// subfolder.
			Ogg(Path.Combine(superfly, "superfly.wav"), Path.Combine(superfly, "data/sounds/superfly.ogg"), 2, 1);
			break;
		case "SoundWWWGetDataTest":
			Write(Path.Combine(data, "Test Files/EA0101_Loop_6strings.wav"), Wav(Tone(1, 2, 330), 2));
			break;
		case "UnityTerrainTest":
			go.AddComponent<Terrain>();
			break;
		case "UnityWalker":
			new GameObject("Terrain").AddComponent<Terrain>();
			break;
		case "WalkerTest":
			new GameObject("Terrain").AddComponent<PatchTerrain>();
			break;
		case "WWWStereoFileTest":
			go.AddComponent<AudioSource>();
			string testFiles = Path.Combine(data, "../TestFiles");
			Ogg(Path.Combine(testFiles, "Lead.wav"), Path.Combine(testFiles, "Lead.ogg"), 2, 2);
			break;
		case "WaveRendererTest":
			string sounds = Path.Combine(data, "SoundObjectStudio/UI/ZonesSoundProvider/test");
			// A 2 Hz tone, two slow cycles in one second, written as the same samples in WAV and
			// AIFF, beside a silent MP3 of about the same length.
			float[] tone = Tone(1, 1, 2);
			Write(Path.Combine(sounds, "sound.wav"), Wav(tone, 1));
			Write(Path.Combine(sounds, "sound.aif"), Aiff(tone, 1));
			Write(Path.Combine(sounds, "sound.mp3"), SilentMp3(1));
			break;
		case "ZipTest":
			// Unlike the other cases this writes below dataDir itself, not the app's data path,
			// with non-ASCII letters in folder and file names.
			string folder = Path.Combine(dataDir, "Lydfelter", "untitled folder ååå");
			Write(Path.Combine(folder, "lyd å.txt"), Encoding.UTF8.GetBytes("en fil i en mappe med å i navnet\n"));
			Write(Path.Combine(folder, "data", "tal.txt"), Encoding.UTF8.GetBytes("1 2 3\n"));
			break;
		}
		// A value-type field never reads as null, so it keeps its value; a reference already set
		// by an initializer is kept, and a field whose type Placeholder does not handle stays
		// null.
		foreach (FieldInfo field in scene.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (field.GetValue(scene) == null) field.SetValue(scene, Placeholder(field.FieldType, field.Name, go));
		switch (scene.GetType().Name) {
		case "NanoGUIImageTest":
			scene.GetType().GetField("imageTexture2").SetValue(scene, Blank(96, 48, "imageTexture2"));
			break;
		case "PainterTest":
			scene.GetType().GetField("outputTexture").SetValue(scene, Blank(256, 256, "outputTexture"));
			scene.GetType().GetField("colorPaletteTexture").SetValue(scene, Blank(256, 32, "colorPaletteTexture"));
			break;
		case "UnityWalker":
			scene.GetType().GetField("startAsInteractive").SetValue(scene, true);
			break;
		case "WallFader":
			((Transform)scene.GetType().GetField("walkerTransform").GetValue(scene)).position = new Vector3(90, 0, 0);
			break;
		}
	}

	// What the scene's inspector would hold for a field of this type; null for the types it leaves alone.
	static object Placeholder(Type type, string name, GameObject go) {
		// Case-insensitive, so a field named heightMap gets the round hill and one named
		// background a white square.
		if (type == typeof(Texture2D)) return name.ToLowerInvariant().Contains("height") ? Heightmap(64, name) : Blank(64, 64, name);
		if (type == typeof(Texture2D[])) {
			var textures = new Texture2D[6];
			for (int i = 0; i < textures.Length; i++) textures[i] = Blank(32, 32, name + i);
			return textures;
		}
		if (type == typeof(AudioClip)) return Clip(2, 1, 440);
		if (type == typeof(Font)) return PlaceholderFont(name);
		if (type == typeof(GUIStyle)) return new GUIStyle { font = PlaceholderFont(name) };
		if (type == typeof(GUISkin)) return new GUISkin { font = PlaceholderFont(name), name = name };
		if (type == typeof(Material)) return new Material(Shader.Find("Diffuse")) { name = name };
		if (type == typeof(GameObject)) return new GameObject(name);
		// Tested before the general Component case below, which a Transform would otherwise fall
		// into.
		if (type == typeof(Transform)) return new GameObject(name).transform;
		if (typeof(Component).IsAssignableFrom(type)) {
			var holder = new GameObject(name);
			holder.transform.parent = go.transform;
			// Other components go on a new child of the scene object, named after the field, not
			// on the scene object itself.
			return holder.AddComponent(type);
		}
		return null;
	}

	static Font PlaceholderFont(string name) {
		return new Font { name = name, material = new Material(Shader.Find("GUI/Text Shader")) };
	}

	// Opaque white.
	static Texture2D Blank(int width, int height, string name) {
		var texture = new Texture2D(width, height) { name = name };
		var pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}

	// A round hill, white and opaque in the middle, in grey and alpha alike.
	static Texture2D Heightmap(int size, string name) {
		var texture = new Texture2D(size, size) { name = name };
		var pixels = new Color[size * size];
		for (int y = 0; y < size; y++)
			for (int x = 0; x < size; x++) {
				float dx = (x + 0.5f) / size - 0.5f, dy = (y + 0.5f) / size - 0.5f;
				// Height falls from about 1 at the centre to 0 at distance 0.5, the inscribed
				// circle, and the clamp holds the corners, about 0.71 away, at 0.
				float h = Mathf.Clamp01(1 - Mathf.Sqrt(dx * dx + dy * dy) * 2);
				pixels[y * size + x] = new Color(h, h, h, h);
			}
		texture.SetPixels(pixels);
		texture.Apply();
		return texture;
	}

	static AudioClip Clip(float seconds, int channels, float frequency) {
		AudioClip clip = AudioClip.Decode(Wav(Tone(seconds, channels, frequency), channels), AudioType.WAV);
		clip.name = "tone " + frequency;
		return clip;
	}

	// A sine that swells and fades between 0.2 and 0.8, channels interleaved, the second a fifth higher.
	internal static float[] Tone(float seconds, int channels, float frequency) {
		int frames = (int)(seconds * Rate);
		var samples = new float[frames * channels];
		for (int i = 0; i < frames; i++) {
			// The envelope is 0.2 at the first frame, 0.8 halfway and back near 0.2 at the last.
			float t = i / (float)Rate, envelope = 0.2f + 0.6f * Mathf.Sin(Mathf.PI * i / frames);
			// Channel c plays frequency times 1 + c / 2; frame i's samples sit from index i *
			// channels onward.
			for (int c = 0; c < channels; c++) samples[i * channels + c] = envelope * Mathf.Sin(2 * Mathf.PI * frequency * (1 + c * 0.5f) * t);
		}
		return samples;
	}

	internal static byte[] Wav(float[] samples, int channels) {
		using (var stream = new MemoryStream())
		using (var w = new BinaryWriter(stream)) {
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			// The RIFF size counts everything after this field: 4 bytes of WAVE, 24 of fmt chunk
			// and 8 of data header make the 36.
			w.Write(36 + samples.Length * 2);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)channels);
			w.Write(Rate);
			w.Write(Rate * channels * 2);
			w.Write((short)(channels * 2));
			w.Write((short)16);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(samples.Length * 2);
			foreach (float s in samples) w.Write(Pcm(s));
			w.Flush();
			return stream.ToArray();
		}
	}

	// 16-bit big-endian PCM; the rate as an 80-bit extended float.
	static byte[] Aiff(float[] samples, int channels) {
		var b = new MemoryStream();
		Action<string> text = s => b.Write(Encoding.ASCII.GetBytes(s));
		// Writes the low bytes of value, most significant first; a negative short comes out as its
		// two's complement.
		Action<long, int> number = (value, bytes) => { for (int i = bytes - 1; i >= 0; i--) b.WriteByte((byte)(value >> (8 * i))); };
		text("FORM");
		// 4 for the AIFF tag, 26 for the whole COMM chunk, 16 for the SSND header with its offset
		// and block size, then the sample data.
		number(4 + 26 + 16 + samples.Length * 2, 4);
		text("AIFFCOMM");
		number(18, 4);
		number(channels, 2);
		number(samples.Length / channels, 4);
		number(16, 2);
		int exponent = 0;
		while ((Rate >> exponent) > 1) exponent++;
		number(16383 + exponent, 2);
		// Shifting by 63 - 15 = 48 moves that top bit to bit 63, where the extended format keeps
		// its explicit integer bit.
		number((long)Rate << (63 - exponent), 8);
		text("SSND");
		number(8 + samples.Length * 2, 4);
		number(0, 8);
		foreach (float s in samples) number(Pcm(s), 2);
		return b.ToArray();
	}

	/// <summary>
	/// Clamping before the cast stops values past ±1 from wrapping: 1.0 and 1.5 both give 32767,
	/// and the cast truncates toward zero.
	/// </summary>
	static short Pcm(float sample) { return (short)Mathf.Clamp(sample * 32767, -32768, 32767); }

	// MPEG-1 layer III frames at 44.1 kHz, 128 kbit/s, mono, whose side info and main data are all zero: silence.
	static byte[] SilentMp3(float seconds) {
		// Integer division: 144 * 128000 / 44100 is 417.96, so every frame is 417 bytes long.
		const int frameSize = 144 * 128000 / Rate;
		// Each frame covers 1152 samples; one second needs ceil(38.28) = 39 frames, 16263 bytes.
		int frames = (int)Math.Ceiling(seconds * Rate / 1152);
		var bytes = new byte[frames * frameSize];
		for (int f = 0; f < frames; f++) {
			bytes[f * frameSize] = 0xFF;
			bytes[f * frameSize + 1] = 0xFB;
			bytes[f * frameSize + 2] = 0x90;
			bytes[f * frameSize + 3] = 0xC4;
		}
		return bytes;
	}

	// Writes the tone as a WAV file and encodes it with oggenc, as the studio does.
	static void Ogg(string wavPath, string oggPath, float seconds, int channels) {
		Write(wavPath, Wav(Tone(seconds, channels, 440), channels));
		Directory.CreateDirectory(Path.GetDirectoryName(oggPath));
		var start = new ProcessStartInfo("oggenc") { RedirectStandardError = true, RedirectStandardOutput = true };
		foreach (string arg in new[] { "-Q", "-o", oggPath, wavPath }) start.ArgumentList.Add(arg);
		using (Process oggenc = Process.Start(start)) {
			oggenc.StandardOutput.ReadToEnd();
			string error = oggenc.StandardError.ReadToEnd();
			oggenc.WaitForExit();
			// Main does not catch this, so a failed encode ends the player before its frame loop
			// starts.
			if (oggenc.ExitCode != 0) throw new IOException("oggenc failed: " + error);
		}
	}

	static void Write(string path, byte[] bytes) {
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}
}
