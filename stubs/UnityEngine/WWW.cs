// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

// Downloads in the background: file:// (or a plain path) from disk, http(s):// through HttpClient and the system's proxy.
public sealed partial class WWW : IDisposable {
	private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = true });

	private readonly string _url;
	private readonly Task _task;
	private volatile bool _isDone;
	private float _progress;
	private byte[] _bytes = new byte[0];
	private string _error;
	private string _text;
	private Texture2D _texture;
	private AudioClip _audioClip;

	public WWW(string url) {
		_url = url;
		_task = Task.Run(Download);
	}

	public AudioClip audioClip {
		get {
			if (_audioClip is null) _audioClip = GetAudioClip(false, false, TypeOfExtension());
			return _audioClip;
		}
	}
	public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return AudioClip.Decode(bytes, audioType); }
	public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType) { return AudioClip.Decode(bytes, audioType); }
	public bool isDone { get { return _isDone; } }
	public float progress { get { return _isDone ? 1f : _progress; } }
	/// <summary>
	/// Reading error, bytes or anything built from them blocks until the download ends, for web
	/// addresses too; Unity waits this way only for local files and does not block on an unfinished
	/// web download.
	/// </summary>
	public string error { get { Wait(); return _error; } }
	public byte[] bytes { get { Wait(); return _bytes; } }
	public string text {
		get {
			if (_text is null)
				using (var reader = new StreamReader(new MemoryStream(bytes), true))
					_text = reader.ReadToEnd();
			return _text;
		}
	}
	public Texture2D texture {
		get {
			if (_texture is null) {
				_texture = new Texture2D(8, 8);
				_texture.LoadImage(bytes);
			}
			return _texture;
		}
	}

	// Lets go of the downloaded data; what was read from it stays with its reader.
	public void Dispose() {
		// Waits for the download to end before clearing; Unity's Dispose aborts a download still
		// running.
		Wait();
		_bytes = new byte[0];
		_text = null;
		_texture = null;
	}

	private void Wait() {
		if (!_isDone) _task.Wait();
	}

	private async Task Download() {
		try {
			if (_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || _url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				await Fetch();
			else
				_bytes = await File.ReadAllBytesAsync(LocalPath());
		} catch (Exception e) {
			_error = e.Message;
		}
		_isDone = true;
	}

	private async Task Fetch() {
		using (var response = await Client.GetAsync(_url, HttpCompletionOption.ResponseHeadersRead))
		using (var body = await response.Content.ReadAsStreamAsync())
		using (var memory = new MemoryStream()) {
			long total = response.Content.Headers.ContentLength ?? 0;
			var buffer = new byte[65536];
			int count;
			while ((count = await body.ReadAsync(buffer, 0, buffer.Length)) > 0) {
				memory.Write(buffer, 0, count);
				if (total > 0) _progress = Math.Min(1f, memory.Length / (float)total);
			}
			_bytes = memory.ToArray();
			if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
		}
	}

	private string LocalPath() {
		string path = _url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? _url.Substring(7) : _url;
		return File.Exists(path) ? path : Uri.UnescapeDataString(path);
	}

	private AudioType TypeOfExtension() {
		string path = _url;
		int query = path.IndexOf('?');
		if (query >= 0) path = path.Substring(0, query);
		switch (Path.GetExtension(path).ToLowerInvariant()) {
		case ".ogg": return AudioType.OGGVORBIS;
		case ".mp3": return AudioType.MPEG;
		case ".aif": case ".aiff": return AudioType.AIFF;
		default: return AudioType.WAV;
		}
	}
}

}
