/*
 * Loads three test sounds (aif, wav, mp3) from a fixed path under the project's data folder,
 * averages each into buckets of consecutive samples, and renders each bucket array as a
 * 128-pixel-high texture with WaveRenderer. Start runs as a coroutine that yields on every load,
 * so textures stays null, and OnGUI draws nothing, until all three sounds are done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveRendererTest : MonoBehaviour
{
	Texture2D[] textures;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		var assets = new Dictionary<string, AudioType>
		{
			{"aif"	, AudioType.AIFF	},
			{"wav"	, AudioType.WAV		},
			{"mp3"	, AudioType.MPEG	}
		};
		
		FloatBuffer[] floatBuffers = new FloatBuffer[3];
		int i = 0;
		
		foreach(KeyValuePair<string, AudioType> asset in assets)
		{
			string file = "file://" + Application.dataPath + "/SoundObjectStudio/UI/ZonesSoundProvider/test/sound." + asset.Key;
			
			WWW www = new WWW(file);
			yield return www;

			AudioClip clip = www.GetAudioClipCompressed(false, asset.Value);
			
			while(clip.loadState != AudioDataLoadState.Loaded)
				yield return null;
			
			// GetData fills channels interleaved, so the buckets below average across channels.
			float[] tmpSamples = new float[clip.samples * clip.channels];
			
			clip.GetData(tmpSamples, 0);
			
			const int PREFERRED_RES = 512;
			// Bucket width comes from integer division: 100000 samples give res 195, and length =
			// ceil(100000 / 195) = 513 buckets.
			int res = tmpSamples.Length / PREFERRED_RES;
			int length = NumberUtil.TruncateToInt(Mathf.Ceil((float)tmpSamples.Length / res));
			floatBuffers[i] = new FloatBuffer(new float[length], 0);

			int j = 0;
		
			for(int x = 0; x < tmpSamples.Length; x += res)
			{
				for(int w = x, l = Mathf.Min(x + res, tmpSamples.Length); w < l; w++)
				{
					floatBuffers[i].values[j] += tmpSamples[w];
				}
				
				floatBuffers[i].values[j] /= res;

				Debug.Log("!!! " + j + ", " + floatBuffers[i].values[j]);
				
				j++;
			}
			
			++i;
		}
		
		textures = new Texture2D[3];
		
		i = 0;

		foreach(FloatBuffer floatBuffer in floatBuffers)
		{
			// Texture width is one pixel per bucket.
			int width = floatBuffer.values.Length;
			int height = 128;

			WaveRenderer renderer = new WaveRenderer(width, height);
			textures[i] = renderer.Render(new FloatBuffer[] { floatBuffer })[0];

			++i;
		}

		yield return null;
	}
	
	void OnGUI()
	{
		if(textures == null)
			return;

		GUILayout.BeginVertical();

		foreach(Texture2D texture in textures)
			GUILayout.Label(texture, GUILayout.Width(texture.width * 0.5f));

		GUILayout.EndVertical();
	}
}
