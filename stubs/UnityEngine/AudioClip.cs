// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

// Holds the decoded samples in memory, channels interleaved.
public sealed partial class AudioClip : Object {
	private float[] _data = new float[0];

	public int channels { get; private set; }
	public int frequency { get; private set; }
	public float length { get { return frequency == 0 ? 0f : samples / (float)frequency; } }
	public AudioDataLoadState loadState { get; private set; }
	public int samples { get { return channels == 0 ? 0 : _data.Length / channels; } }

	// Fills data from the frame offsetSamples on, wrapping around the clip's end.
	public bool GetData(float[] data, int offsetSamples) {
		if (_data.Length == 0) return false;
		int start = offsetSamples * channels % _data.Length;
		for (int i = 0; i < data.Length; i++)
			data[i] = _data[(start + i) % _data.Length];
		return true;
	}

	internal float Sample(int frame, int channel) { return _data[frame * channels + channel % channels]; }

	/// <summary>
	/// Decoding here is whole and synchronous, so loadState is already Loaded or Failed when this
	/// returns; in Unity a clip can load in the background and pass through a Loading state, which
	/// this stub's AudioDataLoadState lacks.
	/// </summary>
	internal static AudioClip Decode(byte[] bytes, AudioType type) {
		var clip = new AudioClip();
		try {
			using (var stream = new MemoryStream(bytes)) {
				switch (type) {
				case AudioType.OGGVORBIS:
					using (var reader = new NVorbis.VorbisReader(stream, false))
						clip.Fill(reader.Channels, reader.SampleRate, reader.ReadSamples);
					break;
				case AudioType.MPEG:
					var mpeg = new NLayer.MpegFile(stream);
					clip.Fill(mpeg.Channels, mpeg.SampleRate, mpeg.ReadSamples);
					break;
				default:
					using (NAudio.Wave.WaveStream reader = type == AudioType.AIFF ? new NAudio.Wave.AiffFileReader(stream) : new NAudio.Wave.WaveFileReader(stream)) {
						var provider = NAudio.Wave.WaveExtensionMethods.ToSampleProvider(reader);
						clip.Fill(provider.WaveFormat.Channels, provider.WaveFormat.SampleRate, (buffer, offset, count) => provider.Read(new Span<float>(buffer, offset, count)));
					}
					break;
				}
			}
			clip.loadState = AudioDataLoadState.Loaded;
		} catch (Exception e) {
			Debug.LogError("Could not decode " + type + " audio: " + e.Message);
			clip.loadState = AudioDataLoadState.Failed;
		}
		return clip;
	}

	private void Fill(int channelCount, int sampleRate, Func<float[], int, int, int> read) {
		var all = new List<float>();
		var buffer = new float[4096 * channelCount];
		int count;
		while ((count = read(buffer, 0, buffer.Length)) > 0)
			for (int i = 0; i < count; i++) all.Add(buffer[i]);
		channels = channelCount;
		frequency = sampleRate;
		_data = all.ToArray();
	}
}

}
