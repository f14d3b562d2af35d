/*
 * Writes a texture to a PNG file, or builds a new texture from its pixels, either unchanged or
 * resampled to a new size.
 */
using System.IO;
using UnityEngine;

namespace Helpers
{
	public static class Texture
	{
		public static void Save(Texture2D texture, string filePath)
		{
			File.WriteAllBytes(filePath, texture.EncodeToPNG());
		}

		/// <summary>
		/// GetPixels needs the source texture to be readable.
		/// </summary>
		public static Texture2D Copy(Texture2D texture)
		{
			Texture2D copy = new Texture2D(texture.width, texture.height);
			copy.SetPixels(texture.GetPixels());
			copy.Apply();
			return copy;
		}

		/// <summary>
		/// A bilinearly resampled copy of the texture at width x height.
		/// </summary>
		public static Texture2D Scaled(Texture2D texture, int width, int height)
		{
			Color[] pixels = new Color[width * height];
			// Dividing (x + 0.5) by width samples each target pixel's centre: for width 2, u is
			// 0.25 and then 0.75.
			for(int y = 0; y < height; y++) {
				for(int x = 0; x < width; x++)
					pixels[y * width + x] = texture.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height);
			}
			Texture2D scaled = new Texture2D(width, height);
			scaled.SetPixels(pixels);
			scaled.Apply();
			return scaled;
		}
	}
}
