using UnityEngine;


[AddComponentMenu("")]
public class NanoMonoWindow : MonoBehaviour
{
	[HideInInspector]
	public NanoWindow window;



	#region Nano rendering
	
	void OnPostRender()
	{
		// don't render till the atlas is built
		if( !Nano.dirtyLabelAtlasFlag && !window.isHidden )
			RenderWindow();
	}
	
	
	void Update()
	{
		if( Nano.enabled )
			if( Nano.debug )
				Nano.mono.DrawDebugVertices( window.renderBin );
	}


	void RenderWindow()
	{
		GL.PushMatrix();
		// The camera rect is set from the window each frame, so moving or resizing the window
		// takes effect on the next render.
		// The rect counts y from the bottom, as the viewport below does.
		GetComponent<Camera>().pixelRect = new Rect( window.absoluteX, Screen.height - window.absoluteY - window.height, window.width, window.height );
		GL.LoadPixelMatrix( window.absoluteX, window.absoluteX + window.width, window.absoluteY + window.height, window.absoluteY );
		// GL.Viewport counts y from the bottom; a window at y 100, height 200 on a 1080 screen
		// starts at 1080 - 100 - 200 = 780.
		GL.Viewport( new Rect( window.absoluteX, Screen.height - window.absoluteY - window.height, window.width, window.height ) );

		// delegate to the mono to do the rendering
		Nano.mono.RenderBin( window.renderBin );
		
		GL.PopMatrix();
	}
	#endregion
}
