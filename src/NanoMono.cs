/*
 * Runs the UI from a Unity camera component in three phases each frame: Update advances Nano's
 * state and, in debug mode, marks vertices of the root bin; OnGUI forwards GUI events and draws
 * the fake objects of the root bin and every window bin; OnPostRender draws the root render bin
 * with GL after the camera has rendered. RenderBin is public so a window's component can reuse it
 * for its own bin after setting its own viewport. Awake has to run first, because it creates the
 * four materials RenderBin draws with.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class NanoMono : MonoBehaviour
{
	[HideInInspector]
	public Nano n;
	public Material imageMaterial;
	public Material staticLabelMaterial;
	public Material dynamicLabelMaterial;
	public Material debugMaterial;
	
	/// <summary>
	/// Rect of the empty label that receives focus when Nano needs to drop element focus; x = -20
	/// with a 1x1 size places it left of the screen, so it never shows.
	/// </summary>
	private readonly Rect UNFOCUS_ELEMENT_RECT = new Rect( -20, 0, 1, 1 );
	
	private void Awake()
	{
		// These shader sources go straight to the Material constructor that takes a shader string;
		// this one multiplies vertex color by the texture and then by _Color.
		string imageMaterialShaderScript = @"Shader ""NanoImages"" {
	Properties {
		_MainTex (""Texture (RGB)"", 2D) = ""white"" {}
		_Color (""Main Color"", Color) = (1,1,1,1)
	}
	SubShader {
	Tags {""Queue"" = ""Transparent"" }
		Pass{
			Lighting Off
			Blend SrcAlpha OneMinusSrcAlpha
			BindChannels {
				Bind ""Vertex"", vertex
				Bind ""TexCoord"", texcoord
				Bind ""Color"", color
			}
			SetTexture[_MainTex]{
				combine primary * texture
			}
			SetTexture[_MainTex]{
				constantColor[_Color]
				combine previous * constant
			}
		}
	}}";
		
		string labelMaterialShaderScript = @"Shader ""NanoText"" {
	Properties {
		_MainTex (""Texture (RGB)"", 2D) = ""white"" {}
		_Color (""Text Color"", Color) = (1,1,1,1)
	}
		
	SubShader {
		Tags { ""Queue""=""Transparent"" }
		Pass {
			Lighting Off Cull Off ZTest Always ZWrite Off Fog { Mode Off }
			Blend SrcAlpha OneMinusSrcAlpha
			BindChannels {
				Bind ""Vertex"", vertex
				Bind ""TexCoord"", texcoord
				Bind ""Color"", color
			}
			SetTexture [_MainTex] {
				combine primary DOUBLE, texture * primary DOUBLE
			}
		}
	}}";
		
		string debugMaterialShaderScript = @"Shader ""NanoDebug"" {
	SubShader {
		Tags {""Queue"" = ""Transparent"" }
		Pass {
		BindChannels { Bind ""Color"",color }
			Blend SrcAlpha
			OneMinusSrcAlpha
			ZWrite Off
			Cull
			Off Fog { Mode Off }} } }";
		
		imageMaterial = new Material( imageMaterialShaderScript );
		// HideAndDontSave keeps the runtime-built material and its shader out of the hierarchy,
		// out of saved scenes and out of unused-asset cleanup.
		imageMaterial.hideFlags = HideFlags.HideAndDontSave;
		imageMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		
		staticLabelMaterial = new Material( labelMaterialShaderScript );
		staticLabelMaterial.hideFlags = HideFlags.HideAndDontSave;
		staticLabelMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		
		// Built as a separate material from the same source so that RenderBin's per-label
		// mainTexture changes for dynamic labels leave staticLabelMaterial untouched.
		dynamicLabelMaterial = new Material( labelMaterialShaderScript );
		dynamicLabelMaterial.hideFlags = HideFlags.HideAndDontSave;
		dynamicLabelMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		
		debugMaterial = new Material( debugMaterialShaderScript );
		debugMaterial.hideFlags = HideFlags.HideAndDontSave;
		debugMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
	}
	
	void Update()
	{
		if( Nano.enabled )
		{
			n.Update();
			// Only the root bin is marked here; each window's component calls DrawDebugVertices
			// for its own bin.
			if( Nano.debug )
				DrawDebugVertices( Nano.rootRenderBin );
		}
	}
	
	void OnGUI()
	{
		if( Nano.enabled )
		{
			n.OnGUI();
			
			// GUI.skin is only usable inside OnGUI, so the default font is filled in lazily here
			// on the first GUI pass.
			if( Nano.defaultFont == null )
				Nano.defaultFont = GUI.skin.font;
			
			// gather and draw all fake objects from our rootRenderBin and any windows
			foreach( NanoFakeObject fo in Nano.rootRenderBin.fakeObjects )
			{
				if( !fo.isHidden )
					fo.OnGUI();
			}
			
			// Window fake objects are drawn after the root ones, so they land on top in GUI order.
			foreach( NanoRenderBin renderBin in Nano.windowRenderBins )
				foreach( NanoFakeObject fo in renderBin.fakeObjects )
					if( !fo.isHidden )
						fo.OnGUI();
			
			// handle the thing we draw to get rid of element focus
			if( Nano.needsUnfocusElement )
			{
				// Naming the next control gives this empty label a name that focus can be moved
				// to.
				GUI.SetNextControlName( Nano.UNFOCUS_CONTROL_NAME );
				GUI.Label( UNFOCUS_ELEMENT_RECT, string.Empty );
			}
		}
	}
	
	
	#region Nano rendering
	
	void OnPostRender()
	{
		if( Nano.enabled )
			RenderMain();
	}
	
	
	void RenderMain()
	{
		GL.PushMatrix();
		// Top is 0 and bottom is pixelHeight, so y grows downward in pixels, matching NanoMouse's
		// Screen.height - y; a point at y = 0 sits at the top edge.
		GL.LoadPixelMatrix( 0, GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight, 0 );
		
		GL.Viewport( GetComponent<Camera>().pixelRect );
	    
		RenderBin( Nano.rootRenderBin );
		
		GL.PopMatrix();
	}
	
	
	public void RenderBin( NanoRenderBin renderBin )
	{
		// start with the atlas materials
		imageMaterial.mainTexture = Nano.imageAtlas.texture;
		// One SetPass with the atlas texture bound lets every atlas image go out in a single
		// GL.QUADS batch.
		imageMaterial.SetPass( 0 );
		GL.Begin( GL.QUADS );
		
		// draw all atlasImages
		foreach( NanoImage nanoImage in renderBin.atlasImages )
			if( !nanoImage.isHidden )
				nanoImage.RenderQuads();
		
		GL.End();

		// because the label atlsa is built lazily, we need to dump out if its not built yet. ugly.
		if( !Nano.dirtyLabelAtlasFlag && renderBin.atlasLabels.Count != 0 )
		{
			// now we render labels from the atlas
			staticLabelMaterial.SetPass( 0 );
			GL.Begin( GL.QUADS );
			
			foreach( NanoAtlasLabel nanoLabel in renderBin.atlasLabels )
				if( !nanoLabel.isHidden )
					nanoLabel.RenderQuads();
			
			GL.End();
		}
		
		
		// standalone images next
		if( renderBin.images.Count != 0 )
		{
			// Each standalone image has its own texture, so mainTexture is set and SetPass called
			// again per image; SetPass must follow the texture change for it to take effect.
			foreach( NanoImage nanoImage in renderBin.images )
			{
				if( !nanoImage.isHidden && nanoImage.style.hasTexture )
				{
					// since these are standard images, we have a texture to bind
					NanoTexture targetTexture = nanoImage.GetCurrentNanoTexture();
					imageMaterial.mainTexture = targetTexture.texture;
					imageMaterial.SetPass( 0 );
					GL.Begin( GL.QUADS );
					nanoImage.RenderQuadsWithTexture( targetTexture );
					GL.End();
				}
			}
		}


		// standalone labels next
		if( renderBin.labels.Count != 0 )
		{
			foreach( NanoDynamicLabel nanoLabel in renderBin.labels )
			{
				// Labels flagged dirty are skipped rather than drawn with their current texture.
				if( !nanoLabel.isHidden && !nanoLabel.isDirty )
				{
					dynamicLabelMaterial.mainTexture = nanoLabel.nanoTexture.texture;
					dynamicLabelMaterial.SetPass( 0 );
					GL.Begin( GL.QUADS );
					// standard labels have only one texture to bind
					nanoLabel.RenderQuads();
					GL.End();
				}
			}
		}
		
		
		// debug
		if( Nano.debug )
		{
			debugMaterial.SetPass( 0 );
			GL.Begin( GL.QUADS );
			// GL.Color is set once and applies to every following vertex, so all debug quads share
			// this faint green.
			GL.Color( new Color( 0.0f, 1.0f, 0.0f, 0.05f ) );
			
			foreach( NanoImage nanoImage in renderBin.atlasImages )
			{
				if( !nanoImage.isHidden && nanoImage.style.isBuilt )
				{
					// quads holds indices into vertices; under GL.QUADS each run of four indices
					// forms one quad.
					for( int i = 0; i < nanoImage.style.quads.Length; i++ )
						GL.Vertex3( nanoImage.vertices[nanoImage.style.quads[i]].x, nanoImage.vertices[nanoImage.style.quads[i]].y, 0 );
				}
			}
			
			foreach( NanoLabel nanoLabel in renderBin.atlasLabels )
			{
				if( !nanoLabel.isHidden )
				{
					for( int i = 0; i < nanoLabel.vertices.Length; i++ )
						GL.Vertex3( nanoLabel.vertices[i].x, nanoLabel.vertices[i].y, 0 );
				}
			}
			
			foreach( NanoLabel nanoLabel in renderBin.labels )
			{
				if( !nanoLabel.isHidden )
				{
					for( int i = 0; i < nanoLabel.vertices.Length; i++ )
						GL.Vertex3( nanoLabel.vertices[i].x, nanoLabel.vertices[i].y, 0 );
				}
			}
			
			foreach( NanoFakeObject fo in renderBin.fakeObjects )
			{
				if( !fo.isHidden )
				{
					// Corners go top-left, top-right, bottom-right, bottom-left from the absolute
					// rect, giving one quad per object.
					GL.Vertex3( fo.absoluteX, fo.absoluteY, 0 );
					GL.Vertex3( fo.absoluteX + fo.width, fo.absoluteY, 0 );
					GL.Vertex3( fo.absoluteX + fo.width, fo.absoluteY + fo.height, 0 );
					GL.Vertex3( fo.absoluteX,  fo.absoluteY + fo.height, 0 );
				}
			}
			
			// Bins come from the render bin passed in, so a window shows its own bins.
			foreach( NanoBin bin in renderBin.bins )
			{
				if( !bin.isHidden )
				{
					GL.Vertex3( bin.absoluteX, bin.absoluteY, 0 );
					GL.Vertex3( bin.absoluteX + bin.width, bin.absoluteY, 0 );
					GL.Vertex3( bin.absoluteX + bin.width, bin.absoluteY + bin.height, 0 );
					GL.Vertex3( bin.absoluteX,  bin.absoluteY + bin.height, 0 );
				}
			}
			
			GL.End();
		}
	}
	
	
	public void DrawDebugVertices( NanoRenderBin renderBin )
	{
		// Draw's camera is reassigned only when it differs from Nano's camera.
		if( Draw.camera != Nano.camera )
			Draw.camera = Nano.camera;
		
		Draw.NoStroke();
		Draw.Fill( Color.red );
		
		foreach( NanoImage nanoImage in renderBin.atlasImages )
		{
			if( !nanoImage.isHidden )
			{
				for( var i = 0; i < nanoImage.vertices.Length; i++ )
					Draw.Rect( nanoImage.vertices[i].x - 1, nanoImage.vertices[i].y - 1, 2, 2 );
			}
		}
		
		foreach( NanoLabel nanoLabel in renderBin.atlasLabels )
		{
			if( !nanoLabel.isHidden )
			{
				for( var i = 0; i < nanoLabel.vertices.Length; i++ )
					Draw.Rect( nanoLabel.vertices[i].x - 1, nanoLabel.vertices[i].y - 1, 2, 2 );
			}
		}
		
		foreach( NanoLabel nanoLabel in renderBin.labels )
		{
			if( !nanoLabel.isHidden )
			{
				for( var i = 0; i < nanoLabel.vertices.Length; i++ )
					Draw.Rect( nanoLabel.vertices[i].x - 1, nanoLabel.vertices[i].y - 1, 2, 2 );
			}
		}
		
		foreach( NanoBin bin in renderBin.bins )
		{
			if( !bin.isHidden )
			{
				// Bins have no vertex array, so their four absolute corners are marked instead.
				Draw.Rect( bin.absoluteX - 1, bin.absoluteY - 1, 2, 2 );
				Draw.Rect( bin.absoluteX + bin.width - 1, bin.absoluteY - 1, 2, 2 );
				Draw.Rect( bin.absoluteX + bin.width - 1, bin.absoluteY + bin.height - 1, 2, 2 );
				Draw.Rect( bin.absoluteX - 1, bin.absoluteY + bin.height - 1, 2, 2 );
			}
		}
	}
	#endregion
}
