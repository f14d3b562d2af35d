/*
 * Draws amplitude buffers into compressed textures with immediate-mode GL on a temporary render
 * texture. The constructor builds an alpha-blended material from inline shader source. Render sets
 * a pixel matrix with y pointing down, then for each buffer clears the target, draws a triangle
 * strip mirrored about the middle row plus a centre line, and reads the pixels into a new texture.
 * Every texture reuses the same temporary target.
 */
using UnityEngine;

public class WaveRenderer
{
	public int width;
	public int height;
	
	private Material material;
	
	public WaveRenderer(int width, int height)
	{
		this.width = width;
		this.height = height;
		
		material = new Material("Shader \"Draw/Colored Blended\" {" +
			"\tSubShader {" +
			"\t\tTags {\"Queue\" = \"Transparent\" }" +
			"\t\tPass {" +
			"\t\tBindChannels { Bind \"Color\",color }" +
			"\t\t\tBlend SrcAlpha" +
			"\t\t\tOneMinusSrcAlpha" +
			"\t\t\tZWrite Off" +
			"\t\t\tCull" +
			"\t\t\tOff Fog { Mode Off }} } }");
	}
	
	public Texture2D[] Render(FloatBuffer[] buffers)
	{
		RenderTexture tmp = RenderTexture.GetTemporary(width, height, 0);
		RenderTexture.active = tmp;
		
		GL.PushMatrix();
		GL.LoadPixelMatrix(0, width, height, 0);
		
		Texture2D[] waveTextures = new Texture2D[buffers.Length];
		
		for(int i=0; i<buffers.Length; i++)
		{
			GL.Clear(true, true, Color.clear);
			material.SetPass(0);
			
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			
			for(int x=0; x<width; x++)
			{
				// Each column samples the buffer at x/width, from 0 up to just below 1. A value of
				// 1 spans the full height; with height 64, a value of 0.5 covers rows 16 to 48.
				float y = buffers[i].GetInterpolated((float)x / width);
				float yFrom = height * 0.5f - y * height * 0.5f;
				float yTo = height * 0.5f + y * height * 0.5f;
				
				GL.Vertex(new Vector3(x, yFrom, 0));
				GL.Vertex(new Vector3(x, yTo, 0));
			}
			
			GL.End();
			
			GL.Begin(GL.LINES);
			GL.Vertex(new Vector3(0, height * 0.5f));
			GL.Vertex(new Vector3(width, height * 0.5f));
			GL.End();
			
			bool dontMipMap = false;
			waveTextures[i] = new Texture2D(width, height, TextureFormat.ARGB32, dontMipMap);
			// ReadPixels copies from RenderTexture.active, which is why tmp is made active before
			// any drawing.
			waveTextures[i].ReadPixels(new Rect(0, 0, width, height), 0, 0);
			waveTextures[i].name = "waveform" + i;
			waveTextures[i].Apply(dontMipMap);
			bool highQuality = true;
			waveTextures[i].Compress(highQuality);
		}
		
		GL.PopMatrix();
		
		RenderTexture.active = null;
		// Released back to the temporary pool, which keeps it for the next request.
		RenderTexture.ReleaseTemporary(tmp);
		
		return waveTextures;
	}
}
