using UnityEngine;

/// <summary>
/// Paints into a CPU copy of the canvas pixels and uploads the whole array after every stroke. The
/// brush shape comes only from the brush texture's alpha, cached at the current pixel size.
/// </summary>
public class Painter
{
	private const int MIN_BRUSH_PIXEL_SIZE = 2; // the min size of painters brush in pixels (BRUSH_PIXEL_SIZE is actually the diameter, so two is a 1px brush)
	private const float MAX_BRUSH_SIZE = 0.6f; // what percentage of the texture should the max brush size represent
	
	public const float SPRAY_PARTICLE_SIZE_MIN = 0.05f;
	public const float SPRAY_PARTICLE_SIZE_MAX = 0.5f;
	
	// The painter's color, the higher the factor, the more contribution the brush color has on the texture
	private Color _color = Color.white;
	private float _factor = 1f;	

	// the painter tool enum
	public enum Tool {PAINT, ERASE, SPRAY, BLUR, SHARPEN};
	// The tool the painter is using to paint with, uses painter.Tool,
	// is a property that updates the brush preview
	private Tool _tool;
	
	private Texture2D _canvas; // Texture2D that is the canvas for the painter
	private Texture2D _brush; // the brush texture
	private Texture2D _brushPreview; // brush preview texture 
	
	private Color[] canvasPixels;
	private Color[] brushPreviewPixels;
	private float[] brushAlphaValues;
	private float[] sprayAlphaValues;
	
	private int _brushPixelSize; // the size in pixels of the painters brush
	private int brushPixelExtent;//half the brush pixel size
				
	private float _sprayParticleSize; // the size of spray particle 0 - 1 percentage of half brush size
	private int _sprayParticlePixelSize; // the size of the spray particle in pixels, sqr type
	
	private PixelRect canvasRect;
	
	private Vect2[] sprayPreviewUV;


	// the painter's constructor, the painter needs a canvas and a brush to construct
	public Painter(Texture2D theCanvas, Texture2D theBrush)
	{	
		// debug message if one or the other is null
		if(theCanvas == null || theBrush == null)
			Debug.Log("The painter did not get his canvas and brush ... he is not happy with you");
			
		// The extent is stored and then doubled, so the brush size is always even and a stroke
		// rect is centred on its pixel.
		brushPixelExtent = 20; // default brush extent, half of the brush diameter
		_brushPixelSize = brushPixelExtent * 2; // real brush size
		
		_sprayParticleSize = Mathf.Lerp(SPRAY_PARTICLE_SIZE_MIN, SPRAY_PARTICLE_SIZE_MAX, 0.5f); // half size spray particle
		// Default particle: t = 0.275, the midpoint of 0.05..0.5. This gives lerp(2, 20, 0.275) =
		// 6.95, rounded to 7 pixels for the 40-pixel brush.
		_sprayParticlePixelSize = Mathf.RoundToInt(Mathf.Lerp(SPRAY_PARTICLE_SIZE_MIN*_brushPixelSize, SPRAY_PARTICLE_SIZE_MAX*_brushPixelSize, _sprayParticleSize));
		
		_canvas = theCanvas; // set the local canvase to the texture passed into the construct
		_brush = theBrush; // same as above
		
		// The preview covers 60% of the canvas on each axis, the largest brush that brushSize
		// allows.
		_brushPreview = new Texture2D( Mathf.CeilToInt(MAX_BRUSH_SIZE*_canvas.width), Mathf.CeilToInt(MAX_BRUSH_SIZE*_canvas.height) ); // brush preview		
		_brushPreview.name = "Painters brush preview";
		canvasPixels = _canvas.GetPixels(); // set the canvas pixels to the current pixel array
		brushPreviewPixels = new Color[_brushPreview.width * _brushPreview.height]; // col array for the brush preview size
		
		UpdateBrushPixels(); // set up the brush alph values
		UpdateSprayPixels(); // same as above
		// The default tool is PAINT, so this pass skips the spray branch, which reads
		// sprayPreviewUV. That array is only filled below.
		UpdateBrushPreview(); // set the brush preview so we are ready to paint
		
		canvasRect = new PixelRect(0, 0, _canvas.width, _canvas.height);

        
        
        // Fixed spray preview layout. Entry 0 sits near the brush centre. Entries 1 to 6 use
        // angles 0 to 5π/3 in steps of π/3, scaled by 0.2 around (0.5, 0.5). Each entry is
        // jittered by up to 0.005.
        sprayPreviewUV = new Vect2[7];
		float sz = 0.005f;
		sprayPreviewUV[0] = new Vect2( 0.5f + Random.Range(-sz,sz), 0.5f);
		for(int i = 1; i < sprayPreviewUV.Length; i++)
		{
			float angle = ((float)(i-1) / ((float)sprayPreviewUV.Length-1))*(Mathf.PI*2f);
			
			sprayPreviewUV[i] = new Vect2(angle).Scaled(.2f).Added(0.5f,0.5f);
			sprayPreviewUV[i].Add(Random.Range(-sz,sz), Random.Range(-sz,sz));
		}
	}
	
	// the painter's tool property has is used to update and show the brush preview
	public Tool tool
	{
		get{return _tool;} 		
		set
		{
			_tool = value;
			UpdateBrushPreview();
		}
	}
	
	// the painter canvas's property to get and set the current drawing surface's texture2d object - PUBLIC - 
	public Texture2D canvas
	{
		get{return _canvas;}
		set 
		{
			_canvas = value; //set canvas to value passed into the the setter
			
			// The brush pixel size is kept, so brushSize reads differently against the new canvas
			// height.
			canvasRect =  new PixelRect(0,0, _canvas.width, _canvas.height);
			
			canvasPixels = _canvas.GetPixels(); //update the local canvas pixels object to the new canvas
			
			// Resizing discards the preview's pixels; UpdateBrushPreview refills them.
			_brushPreview.Resize( Mathf.CeilToInt(MAX_BRUSH_SIZE*_canvas.width), Mathf.CeilToInt(MAX_BRUSH_SIZE*_canvas.height) ); //resize the brush preview size based on new canvas
			brushPreviewPixels = new Color[_brushPreview.width * _brushPreview.height]; // reset the brush pixels object's array
			UpdateBrushPreview(); // need to update the brush preview when painting a new area
		}
	}
	
	// brush is the coloring texture2d Property - PUBLIC - 
	public Texture2D brush
	{
		get{return _brush;}
		set
		{
			_brush = value;
			UpdateBrushPixels();
			UpdateSprayPixels();
			UpdateBrushPreview();
		}
	}
	
	// brush preview is a texture2d for visual feedback in the GUI
	public Texture2D brushPreview{get{return _brushPreview;}}
	
	// The float ranging from 0 - 1 the represents your brushes size
	public float brushSize
	{ 
		get
		{	
			// Reads back from the even, rounded pixel size, so setting and then getting may not
			// return the same value.
			return Mathf.InverseLerp(MIN_BRUSH_PIXEL_SIZE, MAX_BRUSH_SIZE*_canvas.height, _brushPixelSize);
		}
		
		set
		{	
			// Example on a 512-high canvas: value 1 gives lerp(2, 307.2) = 307.2, an extent of 154
			// and a size of 308.
			brushPixelExtent = Mathf.RoundToInt(Mathf.Lerp(MIN_BRUSH_PIXEL_SIZE, _canvas.height * MAX_BRUSH_SIZE, value) * 0.5f);
			_brushPixelSize = brushPixelExtent * 2;
			UpdateBrushPixels();
			_sprayParticlePixelSize = Mathf.RoundToInt(Mathf.Lerp(SPRAY_PARTICLE_SIZE_MIN*_brushPixelSize, SPRAY_PARTICLE_SIZE_MAX*_brushPixelSize, _sprayParticleSize));            
			UpdateSprayPixels();
			UpdateBrushPreview();
		}
	}

	// float property (0-1) that represents the the particle size for the spray paint tool
	public float sprayParticleSize
	{
		get { return _sprayParticleSize; }
		set
		{
            _sprayParticleSize = value;
            // The value is the lerp t between 5% and 50% of the brush diameter.
            _sprayParticlePixelSize = Mathf.RoundToInt(Mathf.Lerp(SPRAY_PARTICLE_SIZE_MIN * _brushPixelSize, SPRAY_PARTICLE_SIZE_MAX * _brushPixelSize, _sprayParticleSize));
            UpdateSprayPixels();
			UpdateBrushPreview();
		}
	}

	// painter's paint color the painter cant have more than one color
	public Color color
	{
		get { return _color; }
		set
		{
			_color = value;
			UpdateBrushPreview();
		}
	}
	
	// the painter's factor that represents the influence of the painters color on the canvas
	public float factor
	{
		get {return _factor;}
		set
		{
			_factor = value;
			UpdateBrushPreview();
		}
	}
	
	// make a stroke paint
	public void Stroke(Vect2 uv)
	{
		if(_canvas != null && _brush != null) // make sure the texture and the brush are in order before paining
		{
			int canvasX  = Mathf.RoundToInt(uv.x * _canvas.width);
			// GetPixels rows run bottom to top, so v is flipped. Example: uv (0.25, 0.25) on a
			// 512×512 canvas gives pixel (128, 384).
			int canvasY = Mathf.RoundToInt((1-uv.y) * _canvas.height);
			
			PixelRect brushRect = new PixelRect(canvasX - brushPixelExtent, canvasY - brushPixelExtent, _brushPixelSize, _brushPixelSize);
			// Tools loop over the trimmed rect so writes stay on the canvas. They use the
			// untrimmed rect to find the matching brush texel.
			PixelRect trimmedBrushRect = brushRect.Trimmed(canvasRect);
			
			switch(_tool) // use the painter's tool
			{
				case Tool.PAINT: Paint(brushRect, trimmedBrushRect); break;
				case Tool.ERASE: Erase(brushRect, trimmedBrushRect); break;
				case Tool.SPRAY: Spray(brushRect, trimmedBrushRect, canvasX, canvasY); break;
				case Tool.BLUR: Blur(brushRect, trimmedBrushRect); break;
				case Tool.SHARPEN: Sharpen(brushRect, trimmedBrushRect); break;
			}
			
			_canvas.SetPixels(canvasPixels); // set the pixels on the canvase
			_canvas.Apply(); // make sure the canvase got the pixels
		}
	}
	
	///////setting up brush////////////////////////////////////////////
	
	// update the brush pixels when the brush size changes or the brush texture
	// the alpha values are cached here so the tools don't have to sample
	// the brush texture on every stroke
	private void UpdateBrushPixels()
	{
		brushAlphaValues = new float[_brushPixelSize*_brushPixelSize]; //set our float alphas object to the number of org pixels
		
		// iterative type stuffs
		int i = 0;
		float u, v;
		// Samples at x/size, so the last sample sits at (size-1)/size and the brush's far edge is
		// never read.
		float texelSize = 1f/_brushPixelSize;
		
		for(int y = 0; y < _brushPixelSize; y++)
		{
			for(int x = 0; x < _brushPixelSize; x++)
			{
				u = x * texelSize;
				v = y * texelSize;
				brushAlphaValues[i++] = _brush.GetPixelBilinear(u, v).a;
			}
		}
	}
	
	private void UpdateSprayPixels()
	{
		// Uses the same brush texture alpha, just at particle size. A zero particle size leaves
		// the array empty and spray draws nothing.
		sprayAlphaValues = new float[_sprayParticlePixelSize*_sprayParticlePixelSize];
		int i = 0;
		float u, v;
		float texelSize = 1f/_sprayParticlePixelSize;
		for(int y = 0; y < _sprayParticlePixelSize; y++)
		{
			for(int x = 0; x < _sprayParticlePixelSize; x++)
			{
				u = x * texelSize;
				v = y * texelSize;
				sprayAlphaValues[i++] = _brush.GetPixelBilinear(u, v).a;
			}
		}
	}
	
	// update the brush preview - tons of iterating going on when ya need it
	private void UpdateBrushPreview()
	{		
		// These offsets centre the brush in the preview, one for columns and one for rows.
		int originX  = Mathf.CeilToInt(((float)_brushPreview.width - (float)_brushPixelSize) * 0.5f);
		int originY  = Mathf.CeilToInt(((float)_brushPreview.height - (float)_brushPixelSize) * 0.5f);
			
		Color col;
		switch(_tool)
		{
			// PAINT and SPRAY preview the paint colour and the other tools preview white, all
			// scaled by factor.
			case Tool.PAINT: col = _color * factor; break;
			case Tool.SPRAY: col = _color * factor; break;
			default: col = Color.white * factor; break;
		}
		
		if(_tool != Tool.SPRAY)
		{
			for(int y = 0; y < _brushPreview.height; y++)
			{
				for(int x = 0; x < _brushPreview.width; x++)
				{
					int canvasI = y*_brushPreview.width+x;
					
					if(x > originX && x < _brushPreview.width - originX && y > originY && y < _brushPreview.height - originY)
					{
						int brushY = y - originY;
						int brushX = x - originX;
						int brushI = brushY * _brushPixelSize + brushX;

						brushPreviewPixels[canvasI] = col * brushAlphaValues[brushI];
					}
					else
					{
						brushPreviewPixels[canvasI] = Color.clear;
					}
				}
			}
		}
		else
		{
			// reset all alphas to 0
			for(int i = 0; i < brushPreviewPixels.Length; i++)
			{
				brushPreviewPixels[i] = Color.clear;
			}
			
			PixelRect brushRect = new PixelRect(originX, originY, _brushPixelSize, _brushPixelSize);
			// A brush wider than the preview is cut to it.
			brushRect.Trim(new PixelRect(0, 0, _brushPreview.width, _brushPreview.height));
			
			int halfParticleWidth = (int)(_sprayParticlePixelSize*0.5f);
			for(int i = 0; i < sprayPreviewUV.Length; i++)
			{
				int particleCenterX = (int)(sprayPreviewUV[i].x * _brushPixelSize) + originX;
				int particleCenterY = (int)(sprayPreviewUV[i].y * _brushPixelSize) + originY;
		        
				PixelRect particleRect = 
				new PixelRect(particleCenterX - halfParticleWidth, particleCenterY - halfParticleWidth, _sprayParticlePixelSize, _sprayParticlePixelSize);
		        // Trimming to the brush rect keeps both the brush index and the preview index in
		        // range. Overlapping particles add up.
		        particleRect.Trim(brushRect);
 
				// for each pixel in the canvase
				for(int y = particleRect.yMin; y < particleRect.yMax; y++)
				{
					for(int x = particleRect.xMin; x < particleRect.xMax; x++)
					{
					    int canvasI = y*_brushPreview.width+x; // get the actual canvas pixel object
					    int brushI = (y - originY)*_brushPixelSize+(x - originX);
					    int particleI = (y - particleRect.yMin) * _sprayParticlePixelSize + (x - particleRect.xMin); // get the current pixel associated index in the brush

                        brushPreviewPixels[canvasI] += col * sprayAlphaValues[particleI] * brushAlphaValues[brushI];
					}
				}
			}
			
		}

		// set the pixles and apply to the datat
		_brushPreview.SetPixels(brushPreviewPixels);
		_brushPreview.Apply();
	}
	 
	//// paint brush tool
	private void Paint(PixelRect brushRect, PixelRect trimmedBrushRect)
	{
		// Scaled by frame time. Example: factor 1 at 0.02 s gives 0.5, so a full-alpha texel moves
		// halfway to the colour per stroke. Color.Lerp clamps t at 1.
		float realFactor = _factor * Time.deltaTime * 25f;
		
		int canvasI, brushI, brushX, brushY;

		// nested for loops over the trimmed brush area
		for(int y = trimmedBrushRect.yMin; y < trimmedBrushRect.yMax; y++)
		{
			for(int x = trimmedBrushRect.xMin; x < trimmedBrushRect.xMax; x++)
			{
				brushX = Mathf.Clamp(x - brushRect.xMin, 0, _brushPixelSize);
				brushY = Mathf.Clamp(y - brushRect.yMin, 0, _brushPixelSize);
				
				canvasI = y*_canvas.width+x;
				brushI = brushY * _brushPixelSize + brushX;

				// lerp the pixel color towards the paint color by the brush alpha and the realfactor
				canvasPixels[canvasI] = Color.Lerp(canvasPixels[canvasI], _color, realFactor * brushAlphaValues[brushI]);
			}
		}			
	}
	
	//// erase brush tool
	private void Erase(PixelRect brushRect, PixelRect trimmedBrushRect)
	{
		float realFactor = _factor * Time.deltaTime * 5f;
		
		int canvasI, brushI, brushX, brushY;
		for(int y = trimmedBrushRect.yMin; y < trimmedBrushRect.yMax; y++)
		{
			for(int x = trimmedBrushRect.xMin; x < trimmedBrushRect.xMax; x++)
			{
				brushX = Mathf.Clamp(x - brushRect.xMin, 0, _brushPixelSize);
				brushY = Mathf.Clamp(y - brushRect.yMin, 0, _brushPixelSize);

				canvasI = y*_canvas.width+x;
				brushI = brushY * _brushPixelSize + brushX;
				// White is subtracted from all four channels, alpha included, and each is then
				// floored at 0. Factor 1 at 0.02 s removes 0.1 per stroke at full alpha.
				canvasPixels[canvasI] -= Color.white * brushAlphaValues[brushI] * realFactor;

				if(canvasPixels[canvasI].r < 0)
					canvasPixels[canvasI].r = 0;
				if(canvasPixels[canvasI].g < 0)
					canvasPixels[canvasI].g = 0;
				if(canvasPixels[canvasI].b < 0)
					canvasPixels[canvasI].b = 0;
				if(canvasPixels[canvasI].a < 0)
					canvasPixels[canvasI].a = 0;
			}
		}
	}
	
	//// spray paint tool
	private void Spray(PixelRect brushRect, PixelRect trimmedBrushRect, int brushCenterX, int brushCenterY)
	{		
		// Factor 1 at 0.02 s gives 2, and Color.Lerp clamps t, so dense brush areas take the
		// colour outright.
		float realFactor = _factor * Time.deltaTime * 100f;
		
		int canvasI, particleI, particleX, particleY, brushI, brushX, brushY;
    
        // One particle per stroke. These values are the particle's corner, not its centre. The
        // exclusive upper bound keeps the whole particle inside the brush rect, so brush indices
        // stay valid.
        int particleCornerX = Random.Range(brushRect.xMin, brushRect.xMax-_sprayParticlePixelSize);
        int particleCornerY = Random.Range(brushRect.yMin, brushRect.yMax-_sprayParticlePixelSize);
        
        PixelRect particleRect = 
            new PixelRect(particleCornerX, particleCornerY, _sprayParticlePixelSize, _sprayParticlePixelSize);
        PixelRect trimmedParticleRect = particleRect.Trimmed(canvasRect);
        
        // for each pixel in the canvase
		for(int y = trimmedParticleRect.yMin; y < trimmedParticleRect.yMax; y++)
		{
			for(int x = trimmedParticleRect.xMin; x < trimmedParticleRect.xMax; x++)
			{
				particleX = Mathf.Clamp(x - particleRect.xMin, 0, _sprayParticlePixelSize);
				particleY = Mathf.Clamp(y - particleRect.yMin, 0, _sprayParticlePixelSize);
				brushX = Mathf.Clamp(x - brushRect.xMin, 0, _brushPixelSize);
				brushY = Mathf.Clamp(y - brushRect.yMin, 0, _brushPixelSize);

				canvasI = y * _canvas.width + x; // get the actual canvas pixel object
				brushI = brushY * _brushPixelSize + brushX;
				particleI = particleY * _sprayParticlePixelSize + particleX; // get the current pixel associated index in the brush

				// lerp the pixel color towards the paint color by the particle and brush alphas and the realfactor
				canvasPixels[canvasI] = Color.Lerp(canvasPixels[canvasI], _color, realFactor * sprayAlphaValues[particleI] * brushAlphaValues[brushI]);
			}
		}	
	}
	
	//// blur brush tool
	//// we use a blur kernel and at each pixel along the canvase we standard convolution across it the current pixel
	//// then find the average and then lerp it with the canvase colors based on the factor of the brush texture
	private void Blur(PixelRect brushRect, PixelRect trimmedBrushRect)
	{
		// Moves each pixel by the summed differences to its clipped 5×5 window divided by 25. The
		// result is scaled by brush alpha and factor, but not by frame time. Off-canvas window
		// pixels are dropped while the divisor stays 25, so edge pixels move less. Example: a 0
		// pixel among 24 neighbours at 1 rises by 0.96.
		const int r = 2; // this is the blur kernel radius
		const int diameter = r*2+1;
		const float inverseDiameterSq = 1f/(diameter*diameter);
		
		Color col;
		int canvasI,  canvasY_off, canvasX_off, windowI, iMax, jMax, brushI, brushX, brushY;
		float scale;
		for(int y = trimmedBrushRect.yMin; y < trimmedBrushRect.yMax; y++)
		{
			for(int x = trimmedBrushRect.xMin; x < trimmedBrushRect.xMax; x++)
			{
				/////////// convolution start
				canvasX_off = x-r;
				canvasY_off = y-r;
				iMax = x+r+1;
				jMax = y+r+1;
				
				if(canvasX_off < 0)
					canvasX_off = 0;
				else if(iMax > canvas.width)
					iMax = canvas.width;
				
				if(canvasY_off < 0)
   					canvasY_off = 0;
				else if(jMax > canvas.height)
	            jMax = canvas.height;
				
				// Updated in place, so pixels already processed in this stroke feed into later
				// ones.
				canvasI = y*_canvas.width+x;
				col = Color.clear;

				for(int j = canvasY_off; j < jMax; j++)
				{
					for(int i = canvasX_off; i < iMax; i++)
					{
						windowI = j*canvas.width+i;
                		col += canvasPixels[windowI] - canvasPixels[canvasI];
					}
				}
				
				brushX = Mathf.Clamp(x - brushRect.xMin, 0, _brushPixelSize);
				brushY = Mathf.Clamp(y - brushRect.yMin, 0, _brushPixelSize);
				brushI = brushY * _brushPixelSize + brushX;
				scale = brushAlphaValues[brushI] * factor;
				/////////// convolution end
		
				canvasPixels[canvasI] += col * inverseDiameterSq * scale;
			}
		}
	}
	
	//// sharpen brush tool
	private void Sharpen(PixelRect brushRect, PixelRect trimmedBrushRect)
	{
		float realFactor =  _factor * Time.deltaTime * 5f;

		int canvasI, brushI, brushX, brushY;
		// The mean is taken over the whole trimmed area before any pixel changes. Every pixel is
		// pushed away from that same value and then clamped to 0..1.
		Color mean = Color.clear;
		
		for(int y = trimmedBrushRect.yMin; y < trimmedBrushRect.yMax; y++)
		{
			for(int x = trimmedBrushRect.xMin; x < trimmedBrushRect.xMax; x++)
			{	
				canvasI = y*_canvas.width+x;
                mean += canvasPixels[canvasI];
			}
		}
        // With the brush fully off the canvas the area is zero and the mean is not finite, but the
        // loop below does not run, so nothing changes.
        mean /= (trimmedBrushRect.width * trimmedBrushRect.height);
        
        
		for(int y = trimmedBrushRect.yMin; y < trimmedBrushRect.yMax; y++)
		{
			for(int x = trimmedBrushRect.xMin; x < trimmedBrushRect.xMax; x++)
			{	
				brushX = Mathf.Clamp(x - brushRect.xMin, 0, _brushPixelSize);
				brushY = Mathf.Clamp(y - brushRect.yMin, 0, _brushPixelSize);

				canvasI = y*_canvas.width+x;
				brushI = brushY * _brushPixelSize + brushX;
				canvasPixels[canvasI] += (canvasPixels[canvasI] - mean) * realFactor * brushAlphaValues[brushI];

				canvasPixels[canvasI].r = Mathf.Clamp01(canvasPixels[canvasI].r);
				canvasPixels[canvasI].g = Mathf.Clamp01(canvasPixels[canvasI].g);
				canvasPixels[canvasI].b = Mathf.Clamp01(canvasPixels[canvasI].b);
				canvasPixels[canvasI].a = Mathf.Clamp01(canvasPixels[canvasI].a);
			}
		}
	}

	// blur the whole canvas
	public void Blur()
	{
		// Whole-canvas version: a clipped 3×3 window with divisor 9, updated in place and uploaded
		// once at the end.
		const int r = 1;
		const int diameter = r*2+1;
		const float inverseDiameterSq = 1f/(diameter*diameter);
		
		Color col;
		int i, x, y, i_off, j_off, windowI, iMax, jMax;
		for(i = 0; i < canvasPixels.Length; i++)
		{
			x = i % canvas.width;
          	y = i / canvas.width;
            col = Color.clear;
			
            i_off = x - r;
            j_off = y - r;
            
            iMax = x + r + 1;
            jMax = y + r + 1;
        
              
            if(i_off < 0)
                i_off = 0;
            if(j_off < 0)
                j_off = 0;
        
            if(iMax > canvas.width)
                iMax = canvas.width;
            if(jMax > canvas.height)
                jMax = canvas.height;

			for(int j = j_off; j < jMax; j++)
			{
				for(int ii = i_off; ii < iMax; ii++)
				{
					windowI = j*canvas.width+ii;
                    col += canvasPixels[windowI] - canvasPixels[i];
				}
			}
			canvasPixels[i] += col * inverseDiameterSq;
		}
			
		_canvas.SetPixels(canvasPixels);
		_canvas.Apply();
	}
}
