using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Facilitates drawing different parts of a sprite to the screen. Supports a 9-sliced sprites.
/// </summary>
public struct NanoFrame
{
	// For 9-sliced sprites the borders are stored in the borders array in top, right, bottom, left order.
	// All vertices and UV calculations for 9-sliced sprites are made from the border data, the texture dimensions and the uv rect size.
	// Points are laid out in a grid; only the columns and rows for non-0 borders are created.
	//
	//              xleft    xleft2                xright2   xright
	//              |        |                     |         |
	// ytop		--+--------+---------------------+---------+--
	//              |        |  1                  |       2 |
	// ytop2		--+--------+---------------------+---------+--
	//              |        |                     |         |
	//              |        |                     |         |
	//              |        |                     |         |
	// ybottom2		--+--------+---------------------+---------+--
	//              |        |                     |         |
	//              |        |  3                  |       4 |
	// ybottom		--+--------+---------------------+---------+--
	//              |        |                     |         |
	
	#region private vars
	
	// used to decode 9-sliced frames
	private int textureWidth;
	/// <summary>
	/// Kept so GetTransformedVertices can measure how far the target rect differs from the original
	/// texture size.
	/// </summary>
	private int textureHeight;
	
	// the definition of the quads in this frame
	// vertices and uvs need to be exposed 
	private PixelVect2[] _vertices;
	public PixelVect2[] vertices { get { return _vertices; } }
	
	private Vector2[] _uvs;
	public Vector2[] uvs { get { return _uvs; } }
	
	private int[] _quads;
	public int[] quads { get { return _quads; } }
	
	#endregion


	#region public vars
	
	/// Only used with 9-sliced sprites
	public int[] borders; //0=top, 1=right, 2==bottom, 3==left
	
	public bool stretchHorizontally;
	public bool stretchVertically;
	/// <summary>
	/// Requires borders to hold at least four entries; a null array throws here.
	/// </summary>
	public bool hasBorders { get { return !( borders[0] == 0 && borders[1] == 0 && borders[2] == 0 && borders[3] == 0 ); } }
	
	#endregion
	
	
	// these arrays hold the indexes of the vertices on each edge of the frame so they can be moved quickly
	// when the element size differs from the texture dimensions.
	private int[] topPointsLookup;
	private int[] rightPointsLookup;
	private int[] bottomPointsLookup;
	private int[] leftPointsLookup;
	
	// these arrays store the number of vertices and quads for each type of 9-sliced frame. the index is the number of
	// non-0 borders.
	private readonly static int[] borderCountVertexCountLookup = new int[] { 4, 6, 8, 12, 16 };
	/// <summary>
	/// Indexed by the count of non-zero borders, 0 to 4. Two opposite borders give a 1x3 grid with
	/// 8 vertices and 3 quads. Two adjacent borders need the extra vertex and quad added below.
	/// </summary>
	private readonly static int[] borderCountQuadCountLookup = new int[] { 1, 2, 3, 6, 9 };
	
	
	#region public methods
	
	/// Recalculates the vertices, uvs and quads for the current frame.
	public bool Rebuild( int textureWidth, int textureHeight, float uvRectWidth, float uvRectHeight, PixelVect2 offset )
	{
		this.textureWidth = textureWidth;
		this.textureHeight = textureHeight;

		// start by filling out the borderCount, vertexCount and quadCount using lookup arrays
		var borderCount = 0;
		for( var i = 0; i < borders.Length; i++ )
		{
			if( borders[i] != 0 )
				borderCount++;
		}
		
		// Assumes borders has exactly four entries; with more non-zero entries the lookup index
		// would go out of range.
		var vertexCount = borderCountVertexCountLookup[borderCount];
		var quadCount = borderCountQuadCountLookup[borderCount];
		

		// special case where two adjacent sides are non-0 so there is an extra vertex and quad
		// since we already know borderCount, we don't bother with this check if it is not 2
		if( borderCount == 2 )
		{
			for( var i = 0; i < borders.Length; i++ )
			{
				// Wraps from the left border back to the top border, so left and top also count as
				// adjacent.
				var j = i == borders.Length - 1 ? 0 : i + 1;
				if( borders[i] != 0 && borders[j] != 0 )
				{
					vertexCount++;
					quadCount++;
					break;
				}
			}
		}
		
		// now determine the number of points across and down that we will use to create our grid. We will be using a simple vertical flip
		// convention with Nano so be careful as you follow the math below!
		// xyHVert and xyVVert specify how many of these points are to be used horizontally and vertically (excluding the closing edge).

 		// recalculate the left and right columns
		var xyHVert = 1;
		if( borders[3] != 0 )
			xyHVert++;
		if( borders[1] != 0 )
			xyHVert++;
		
		// recalculate the top and bottom rows
		var xyVVert = 1;
		if( borders[0] != 0 )
			xyVVert++;
		if( borders[2] != 0 )
			xyVVert++;

		// convert the borders into uv space
		float[] borders01Offsets = new float[4];
		// Converts pixels to uv units. Example: a 10px border on a 100px texture with a uv height
		// of 0.5 gives 0.05.
		borders01Offsets[0] = (float)this.borders[0] / (float)this.textureHeight * uvRectHeight;
		borders01Offsets[1] = (float)this.borders[1] / (float)this.textureWidth * uvRectWidth;
		borders01Offsets[2] = (float)this.borders[2] / (float)this.textureHeight * uvRectHeight;
		borders01Offsets[3] = (float)this.borders[3] / (float)this.textureWidth * uvRectWidth;


		// create temporary vars to facilitate new sprite generation
		var topPoints = new List<int>();
		var rightPoints = new List<int>();
		var bottomPoints = new List<int>();
		var leftPoints = new List<int>();
		
		this._uvs = new Vector2[vertexCount];
		this._vertices = new PixelVect2[vertexCount];		
		
		var u = 0f;
		var v = 0f;
		
		var uvIndex = 0; //shared index for uvs and verts
		var x = 0;
		var y = 0;
		// Rows run from y=0 with v at uvRectHeight down to the last edge with v=0, which is the
		// vertical flip. Each row holds xyHVert + 1 points.
		for( var i = 0; i < xyVVert + 1; i++ )
		{
			// rows
			if( i == 0 ) //set bottom edge
			{
				v = uvRectHeight;
				y = 0;
			}
			else if( i == xyVVert ) //set top edge
			{
				v = 0;
				y = this.textureHeight;
			}
			else if( i == 1 )
			{
				// The first inner row is the top border when there is one; otherwise it is the
				// bottom border.
				if( this.borders[0] != 0 )
				{
					v = uvRectHeight - borders01Offsets[0];
					y = this.borders[0];
				}
				else
				{
					v = borders01Offsets[2];
					y = this.textureHeight - this.borders[2];
				}
			}
			else if( i == 2 )
			{
				v = borders01Offsets[2];
				y = this.textureHeight - this.borders[2];
			}
			
			// columns
			for( var j = 0; j < xyHVert; j++ )
			{
				if( j == 0 ) // set left edge
				{
					u = 0;
					x = 0;
					leftPoints.Add( uvIndex );
				}
				else if( j == 1 )
				{
					if( this.borders[3] != 0 )
					{
						u = borders01Offsets[3];
						x = this.borders[3];
						leftPoints.Add( uvIndex );
					}
					else
					{
						u = uvRectWidth - borders01Offsets[1];
						x = this.textureWidth - this.borders[1];
						rightPoints.Add( uvIndex );
					}
				}
				else if( j == 2 )
				{
					u = uvRectWidth - borders01Offsets[1];
					x = this.textureWidth - this.borders[1];
					rightPoints.Add( uvIndex );
				}
				
				// handle top/bottom
				if( y <= this.borders[0] ) //top points
					topPoints.Add( uvIndex );
				else //bottom points
					bottomPoints.Add( uvIndex );
					
				// add the vert and uv. note that we also apply offset.x and offset.y so the frame is always rendered inside the original element
				// size/location even if the image is bigger than the element
				this._vertices[uvIndex] = new PixelVect2( x + offset.x, y + offset.y );
				this._uvs[uvIndex] = new Vector2( u, v );
				uvIndex++;
				
				
				// end the row with a point
				if (j == xyHVert - 1)
				{
					u = uvRectWidth;
					x = this.textureWidth;
					// The closing column always lies on the right edge and shifts when the width
					// changes.
					rightPoints.Add (uvIndex);
	
					if (y <= this.borders [0])
						topPoints.Add (uvIndex);
					else //bottom points
						bottomPoints.Add (uvIndex);
						
					// add the vert and uv
					this._vertices [uvIndex] = new PixelVect2 (x + offset.x, y + offset.y);
					this._uvs [uvIndex] = new Vector2 (u, v);
					uvIndex++;
				}
			}
		}
		
		// save off the lookups
		this.topPointsLookup = topPoints.ToArray ();
		this.rightPointsLookup = rightPoints.ToArray ();
		this.bottomPointsLookup = bottomPoints.ToArray ();
		this.leftPointsLookup = leftPoints.ToArray ();
		
		// now that we have the vertices and uvs, calculate the quads. The quad generation has an obvious simple pattern (by design):
		// [0, 1, xyHVert + 2, xyHVert + 1]
		// [1, 2, xyHVert + 3, xyHVert + 2]
		// [2, 3, xyHVert + 4, xyHVert + 3]
		// [ ...
		var quadIndex = 0;
		uvIndex = 0;
		this._quads = new int[quadCount * 4];
		for( var i = 0; i < xyVVert; i++ )
		{
			for( var j = 0; j < xyHVert; j++ )
			{
				this._quads[quadIndex++] = uvIndex;
				this._quads[quadIndex++] = uvIndex + 1;
				// Each row stores xyHVert + 1 points, so uvIndex + xyHVert + 1 is the point
				// directly in the next row.
				this._quads[quadIndex++] = uvIndex + xyHVert + 2;
				this._quads[quadIndex++] = uvIndex + xyHVert + 1;
				
				uvIndex++;
				// Skips the closing point of the row so the next quad starts at the beginning of
				// the next row.
				if( j == xyHVert - 1 )
					uvIndex++;
					
			}
		}
		
		// For a stretched axis only the middle of the image is sampled, so set all uvs on that axis to the halfway point
		if (stretchHorizontally)
		{
			// Every u then becomes the same value, which collapses the horizontal sampling to a
			// single texel column.
			for( var i = 0; i < this._uvs.Length; i++ )
				this._uvs[i].x = uvRectWidth * 0.5f;
		}
		
		if (stretchVertically)
		{
			for( var i = 0; i < this._uvs.Length; i++ )
				this._uvs[i].y = uvRectHeight * 0.5f;
		}
		
		return true;
	} //Rebuild
	
	
	
	// these get the transformed verties for 9-sliced sprites
	// this takes a PixelRect since we need to add PixelRect.y to vectors
	public PixelVect2[] GetTransformedVertices( PixelRect rect )
	{
		var newVertices = new PixelVect2[this._vertices.Length];
		
		for( var i = 0; i < newVertices.Length; i++ )
			newVertices[i] = this._vertices[i].Added( rect.x, rect.y );
		
		// adjust for the given element size vs. the texture dimensions 
		if( this.textureWidth != rect.width )
		{
			var diff = rect.width - this.textureWidth;
			for( var i = 0; i < this.rightPointsLookup.Length; i++ )
				newVertices[this.rightPointsLookup[i]].x += diff;
		}
		
		if (this.textureHeight != rect.height)
		{
			var diff = rect.height - this.textureHeight;
			for( var i = 0; i < this.bottomPointsLookup.Length; i++ )
				newVertices[this.bottomPointsLookup[i]].y += diff;
		}
		
		return newVertices;
	} //GetTransformedVertices()
	
	
	/// get the UVs adding the uvRect for the given texture to support atlasing and for sprite sheets
	public Vector2[] GetTranslatedUVs( Rect rect )
	{
		var newUVs = new Vector2[this._uvs.Length];
		
		for (var i = 0; i < newUVs.Length; i++)
		{
			newUVs[i].x = this._uvs[i].x + rect.x;
			newUVs[i].y = this._uvs[i].y + rect.y;
		}
		
		return newUVs;
	} //GetTranslatedUVs()
	
	
	
	/// takes the UVs and returns an array of normalized values
	public Vector2[] GetNormalizedUVs()
	{
		var newUVs = new Vector2[this._uvs.Length];
		
		for( var i = 0; i < newUVs.Length; i++ )
		{
			// Normalizes against the last vertex for u and the first vertex for v, because those
			// sit at the full uvRect width and height. If the uvs were collapsed by stretching,
			// the range is zero.
			newUVs[i].x = Mathf.InverseLerp( 0, this._uvs[this.uvs.Length - 1].x, this._uvs[i].x );
			newUVs[i].y = Mathf.InverseLerp( 0, this._uvs[0].y, this._uvs[i].y );
		}
		
		return newUVs;
	} //GetNormalizedUVs()
	
	#endregion
	
} //class NanoFrame
