using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Renders label text to textures with a hidden camera that sees only the label layer.
/// </summary>
public class NanoLabelPhotographer
{
	/// <summary>
	/// The camera's culling mask contains only this layer, so anything else on layer 19 would also
	/// appear in label images.
	/// </summary>
	const int LAYER = 19;
	

	GUIStyle _style;
	public GUIStyle styleTool { get { return _style; } }
	
	Camera camera;
	TextMesh textMesh;

	
	public NanoLabelPhotographer( Transform parentTransform )
	{
		_style = new GUIStyle();
		_style.normal.textColor = Color.white;

		// set up the Camera
		var go = new GameObject( "label photographer" );
		go.transform.parent = Nano.gameObject.transform;
		
		var go2 = new GameObject( "camera" );
		go2.transform.parent = go.transform;
		camera = go2.AddComponent( typeof( Camera ) ) as Camera;
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		camera.cullingMask = ( 1 << LAYER );
		camera.backgroundColor = Color.clear;
		camera.clearFlags = CameraClearFlags.SolidColor;
		// The camera stays disabled and is drawn only through explicit Render calls.
		camera.enabled = false;
		
		go2 = new GameObject( "label" );
		go2.transform.parent = go.transform;
		
		// Renderer needs to be on another layer because the only way to get a transparent alpha channel is to clear and disable the camera first!
		go2.layer = LAYER;

		// add a TextMesh to the TextRenderer game object
		textMesh = go2.AddComponent( typeof( TextMesh ) ) as TextMesh;
		textMesh.text = "noget";

		// set up TextMesh
		if( go2.GetComponent<MeshRenderer>() == null )
			go2.AddComponent<MeshRenderer>();
		textMesh.GetComponent<Renderer>().enabled = false;
	}
	
	
	public void UpdateShots( List<NanoLabel> labels )
	{
		// enable the renderer
		textMesh.GetComponent<Renderer>().enabled = true;
		
		// loop through any dirty labels and generate the images
		foreach( var label in labels )
		{
			// Empty dirty labels keep their old texture and stay dirty.
			if( label.isDirty && label.text.Length > 0 )
			{
				// destroy the old texture
				if( label.nanoTexture.texture != null )
					GameObject.Destroy( label.nanoTexture.texture );
				
				// create the new image.
				var font = label.font == null ? Nano.defaultFont : label.font;
				label.nanoTexture.texture = ShootLabel( label.text, label.wrap, label.targetWidth, font );
				
				// update the label and renderer
				label.OnTextureUpdated();
			}
		}
		
		// disable the renderer
		RenderTexture.active = null;
		textMesh.GetComponent<Renderer>().enabled = false;
	} //UpdateShots()
	
	
	Texture2D ShootLabel( string text, bool wrap, int targetWidth, Font font )
	{
		var isMipMap = false;

		// set up some components
		_style.font = font;
		_style.wordWrap = wrap;
		textMesh.font = font;
		textMesh.GetComponent<Renderer>().material = font.material;
		textMesh.text = wrap ? WordWrapText( text, targetWidth ) : text;
		
		// Calculate the label size and text position
		var content = new GUIContent( text );
		var size = new PixelVect2( _style.CalcSize( content ) );
		// Example: a CalcSize height of 25 becomes ceil(22) = 22.
		size.y = Mathf.CeilToInt( size.y * Nano.LINE_HEIGHT_FACTOR ); // trim the height since the text doesn't actually go to the top
		var iTextHeight = size.y; // save off the old height so that we can use it for the vertical offset
		if( wrap )
		{
			// set the width to the desired value
			size = new PixelVect2();
			size.x = targetWidth;
			// Height is measured from the unwrapped text; the style wraps it at targetWidth, which
			// can differ from the breaks made by WordWrapText.
			size.y = (int)_style.CalcHeight( content, targetWidth );
		}

		// scale the TextMesh so that its height fits in 20 units and render at double resolution
		var scale = 20f / size.y;
		size = size.Multiplied( 2 );

		// set up the camera
		var textureToRenderTo = RenderTexture.GetTemporary( size.x, size.y );
		camera.targetTexture = textureToRenderTo;
		camera.pixelRect = new Rect( 0, 0, size.x, size.y );

		// position the label at the top left of the camera, extended upward to account for dangling bits
		var offset = new PixelVect2( 0, size.y + Mathf.RoundToInt( iTextHeight * 0.15f * 2 + 2 ) );
		textMesh.transform.position = camera.ScreenToWorldPoint( new Vector3( 0, offset.y, 10 ) );
		textMesh.transform.localScale = Vector3.one * scale;
        camera.Render();
        
        // create a new Texture2D and copy the pixels from the RenderTexture into it
        var label = new Texture2D( size.x, size.y, TextureFormat.ARGB32, isMipMap );
        
        // name it while cutting text to keep it to one reasonable length
        label.name = "Nano Label: ";
        label.name += text.Length > 20 ? text.Substring( 0, 20 ) + ".." : text;

        // ReadPixels reads from the active RenderTexture, so it has to be made active first;
        // UpdateShots clears it afterwards.
        RenderTexture.active = textureToRenderTo;
        label.ReadPixels( new Rect( 0, 0, size.x, size.y ), 0, 0, isMipMap );
        label.Apply( isMipMap );
		label.wrapMode = TextureWrapMode.Clamp;
		
        // release the temporary texture
        RenderTexture.ReleaseTemporary( textureToRenderTo );

        return label;
	} //ShootLabel
	
	
	/// Word wrap inserts line breaks (\n) intelligently on a GUIStyle. Note that long words such as URLs will be moved to their own line.
	public string WordWrapText( string text, int targetWidth )
	{
		// get rid of all the line feeds in the text so we only wrap exactly the number we need
		text = text.Replace("\n", " ");
		
		string result = string.Empty;
		string temp = string.Empty;
		
		string[] strs = text.Split( new char[] { ' ' } );
		GUIContent content = new GUIContent();
		
		foreach (string str in strs)
		{
			content.text = temp.Length == 0 ? str : temp + " " + str;
			// Width is measured with the current _style font, so ShootLabel must set the font
			// before calling this. A first word wider than the target starts the text as it is.
			if( temp.Length != 0 && _style.CalcSize( content ).x >= targetWidth )
			{
				result = result + temp + "\n";
				temp = str;
			}
			else
			{
				temp = content.text;
			}
		}
		
		result += temp;
		return result;
	} //WordWrapText()
	
} //class NanoLabelPhotographer
