/*
 * Holds one texture and reports its size; only subclasses can construct it.
 */
using UnityEngine;

public class NanoAtlas
{
	public Texture2D texture;
	
	protected NanoAtlas ()
	{
	}
	
	public int width { get { return texture.width; } }
	public int height { get { return texture.height; } }
}
