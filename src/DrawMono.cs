/*
 * Sits on a camera and collects Drawables into a clean bin and an effect bin, drawing them through
 * GL immediate mode in pixel coordinates with the origin at the top left. After the camera renders
 * it draws the effect bin, then waits for the end of the frame and draws the clean bin. After
 * drawing, drawables not flagged as sprites are dropped, so they must be issued again each frame
 * while sprites stay. Both bins are re-sorted by index whenever something has been added.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.GZip;



public class DrawMono : MonoBehaviour
{
	private List<Drawable> cleanBin;
	private List<Drawable> effectBin;
	
	private Material material;
	
	private bool dirtySorting = false;
	
	public int drawableCount
	{
		get
		{
			return cleanBin.Count + effectBin.Count;
		}
	}
	
	// Use this for initialization
	void Awake()
	{
		cleanBin = new List<Drawable>();
		effectBin = new List<Drawable>();
		
		cleanBin.Capacity = 20;
		effectBin.Capacity = 20;
		
		// Builds the material from shader source with alpha blending, depth writes off and culling
		// off, so shapes blend in draw order whatever their winding.
		material = new Material
		(
			"Shader \"Draw/Colored Blended\" {" +
			"\tSubShader {" +
			"\t\tTags {\"Queue\" = \"Transparent\" }" +
			"\t\tPass {" +
			"\t\tBindChannels { Bind \"Color\",color }" +
			"\t\t\tBlend SrcAlpha" +
			"\t\t\tOneMinusSrcAlpha" +
			"\t\t\tZWrite Off" +
			"\t\t\tCull" +
			"\t\t\tOff Fog { Mode Off }} } }"
		);
		
		// HideAndDontSave keeps the runtime material and shader out of the hierarchy and out of
		// saved scenes.
		material.hideFlags = HideFlags.HideAndDontSave;
		
		material.shader.hideFlags = HideFlags.HideAndDontSave;
	}
	
	/// <summary>
	/// List.Sort is not stable, so drawables with equal index may swap order between sorts.
	/// </summary>
	void Sort()
	{
		if (cleanBin.Count > 0)
		{
			cleanBin.Sort(delegate(Drawable d1, Drawable d2){return d1.index.CompareTo(d2.index);});
		}
		
		if (effectBin.Count > 0)
		{
			effectBin.Sort(delegate(Drawable d1, Drawable d2){return d1.index.CompareTo(d2.index);});
		}
		
		dirtySorting = false;
	}
	
	IEnumerator OnPostRender()
	{
		if (Draw.enabled)
		{
			if (dirtySorting)
			{
				Sort();
			}

			if (effectBin.Count > 0)
			{
				Render(effectBin);
				
				effectBin.RemoveAll(delegate(Drawable drawable){return !drawable.isSprite;});
			}
			
			// The clean bin is drawn only after the end of the frame, after the effect bin and the
			// rest of the frame's rendering.
			yield return new WaitForEndOfFrame();
			
			if (cleanBin.Count > 0)
			{
				Render(cleanBin);
				
				cleanBin.RemoveAll(delegate(Drawable drawable){return !drawable.isSprite;});
			}
			
			// Resets the matrix stack only when sprites remain in a bin.
			if (cleanBin.Count > 0 || effectBin.Count > 0)
			{
				Draw.ResetMatrix();
			}
		}
		else
		{
			yield return 0;
		}
	}

	void Render(List<Drawable> renderBin)
	{		
		material.SetPass(0);
		
		GL.PushMatrix();
		
		// The arguments are left, right, bottom, top; bottom is the pixel height and top 0, so y =
		// 0 is the top edge and y grows downward.
		GL.LoadPixelMatrix(0f, GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight, 0f);
		
		GL.Viewport(GetComponent<Camera>().pixelRect);
		
		GL.Begin(GL.TRIANGLES);
		
		foreach (Drawable drawable in renderBin)
		{
			if (!drawable.hidden)
			{
				// Stroke geometry, then the transform, are recomputed only when flagged dirty.
				if (drawable.dirtyStroke)
				{
					drawable.UpdateStroke();
				}
				
				if (drawable.dirtyTransform)
				{
					drawable.Transform();
				}
				
				// Fill goes before stroke so each drawable's stroke lies on its own fill; each
				// index triple forms one triangle of the single GL.TRIANGLES batch.
				if (!drawable.noFill)
				{
					GL.Color(drawable.fill);

					for (int i=0;i<drawable.triangles.Length;i++)
					{
						GL.Vertex3(drawable.transformedFill[drawable.triangles[i]].x,drawable.transformedFill[drawable.triangles[i]].y,0);
					}
				}

					if (!drawable.noStroke)
					{
						GL.Color(drawable.stroke);

						for (int i=0;i<drawable.strokeTriangles.Length;i++)
						{
							GL.Vertex3(drawable.transformedStroke[drawable.strokeTriangles[i]].x,drawable.transformedStroke[drawable.strokeTriangles[i]].y,0);
						}
					}
			}
		}
		
		GL.End();
		GL.PopMatrix();
	}
	
    
	// called by Draw
	public void AddToCleanLayer(Drawable drawable)
	{
		dirtySorting = true;
		
		cleanBin.Add(drawable);
	}
	
	// called by Draw
	public void AddToEffectLayer(Drawable drawable)
	{
		dirtySorting = true;

		effectBin.Add(drawable);
	}

	public void DestroySprites()
	{
		cleanBin.RemoveAll(delegate(Drawable drawable){return drawable.isSprite;});
		effectBin.RemoveAll(delegate(Drawable drawable){return drawable.isSprite;});
	}

	public void ForceRender()
	{
		// Draws clean before effect, the reverse of OnPostRender, and removes nothing.
		Render(cleanBin);
		Render(effectBin);
	}

	public void ForceClear()
	{
		effectBin.RemoveAll(delegate(Drawable drawable){return !drawable.isSprite;});
		cleanBin.RemoveAll(delegate(Drawable drawable){return !drawable.isSprite;});
	 
		Draw.ResetMatrix();
	}
}
