using UnityEngine;


/// <summary>
/// Keeps a rect relative to the parent and an absolute screen rect; every setter updates both so
/// they stay consistent.
/// </summary>
public class NanoObject
{
	protected PixelRect _rect; // this is the relative rect to our parent. if we have no parent; it is the same as absoluteRect
	protected PixelRect _absoluteRect;
	protected NanoBin _parent;
	
	protected NanoVerticalAlignment verticalAlignment;
	protected NanoHorizontalAlignment horizontalAlignment;
	
	public bool ignoreParentLayout = false;
	public int depth;
	protected bool _isHidden = false;


	#region Relative positioning
	
	public PixelRect rect
	{
		// Returns a copy, so changing it does not move the object; use the setters.
		get { return new PixelRect( _rect ); }
	}

	public PixelVect2 position
	{
		get { return new PixelVect2( x, y ); }
	}
	
	public virtual int x
	{
		get { return _rect.x; }
		set
		{
			if( _parent != null )
			{
				_rect.x = value;
				// Goes through the absoluteX setter so overrides, such as NanoBin moving its
				// children, also run.
				absoluteX = _parent.absoluteX + _rect.x;
			}
			else
			{
				_rect.x = value;
				_absoluteRect.x = value;
			}
		}
	}
	
	public virtual int y
	{
		get { return _rect.y; }
		set
		{
			if( _parent != null )
			{
				_rect.y = value;
				absoluteY = _parent.absoluteY + _rect.y;
			}
			else
			{
				_rect.y = value;
				_absoluteRect.y = value;
			}
		}
	}
	
	public int xMin
	{
		get { return _rect.xMin; }
	}
	
	public int xMax
	{
		get { return _rect.xMax; }
	}
	
	public int yMin
	{
		get { return _rect.yMin; }
	}
	
	public int yMax
	{
		get { return _rect.yMax; }
	}
	
	public void SetPosition( PixelVect2 pos )
	{
		SetPosition( pos.x, pos.y );
	}
	
	public void SetPosition( int x, int y )
	{
		if( _parent != null )
		{
			_rect.SetPosition( x, y );
			SetAbsolutePosition( _parent.absoluteX + _rect.x , _parent.absoluteY + _rect.y );
		}
		else
		{
			_rect.SetPosition( x,  y );
			_absoluteRect.SetPosition( x, y );
		}
	}
	
	/// <summary>
	/// Size is the same in both rects, so width and height write to both.
	/// </summary>
	public virtual int width
	{
		get
		{
			return _rect.width;
		}
		set
		{
			_rect.width = value;
			_absoluteRect.width = value;
		}
	}
	
	public virtual int height
	{
		get
		{
			return _rect.height;
		}
		set
		{
			_rect.height = value;
			_absoluteRect.height = value;
		}
	}
	
	public virtual void SetSize( int width, int height )
	{
		this.width = width;
		this.height = height;
	}
	
	public void SetRect( int x, int y, int width, int height )
	{
		SetRect( new PixelRect( x, y, width, height ) );
	}
	
	public virtual void SetRect( PixelRect relativeRect )
	{
		if( _parent != null )
		{
			_rect = relativeRect;
			_absoluteRect = new PixelRect( _parent.absoluteX + relativeRect.x, _parent.absoluteY + relativeRect.y, relativeRect.width, relativeRect.height );
		}
		else
		{
			_rect = relativeRect;
			_absoluteRect = _rect;
		}
	}
	#endregion
	

	#region Absolute positioning
	
	public PixelRect absoluteRect
	{
		get { return new PixelRect( _absoluteRect ); }
	}
	
	public virtual int absoluteX
	{
		get { return _absoluteRect.x; }
		set
		{
			_absoluteRect.x = value;
			if( _parent != null )
				_rect.x = _absoluteRect.x - _parent.absoluteX;
			else
				_rect = _absoluteRect;
		}
	}
	
	public virtual int absoluteY
	{
		get { return _absoluteRect.y; }
		set
		{
			_absoluteRect.y = value;
			if( _parent != null )
				_rect.y = _absoluteRect.y - _parent.absoluteY;
			else
				_rect = _absoluteRect;
		}
	}
	
	public int absoluteXMin
	{
		get { return _absoluteRect.xMin; }
	}
	
	public int absoluteXMax
	{
		get { return _absoluteRect.xMax; }
	}
	
	public int absoluteYMin
	{
		get { return _absoluteRect.yMin; }
	}
	
	public int absoluteYMax
	{
		get { return _absoluteRect.yMax; }
	}
	
	public void SetAbsolutePosition( PixelVect2 v )
	{
		SetAbsolutePosition( v.x, v.y );
	}
	
	/// <summary>
	/// Sets the absolute position of this object. Automatically syncs the relative X/Y up.
	/// </summary>
	public virtual void SetAbsolutePosition( int x, int y )
	{
		_absoluteRect.SetPosition( x, y );
		if( _parent != null )
			_rect.SetPosition( _absoluteRect.x - _parent.absoluteX, _absoluteRect.y - _parent.absoluteY );
		else
			_rect = _absoluteRect;
	}
	#endregion
	
	
	#region Parent/Child and RenderBin management
	/// <summary>
	/// A null value is ignored, so an object can never be detached this way.
	/// </summary>
	public virtual NanoBin parent
	{
		get { return _parent; }
		set
		{
			if( value != null )
			{
				_parent = value;
				depth = _parent.depth + 1;
				
				// Keeps the relative offset and recomputes the absolute position under the new
				// parent.
				SetAbsolutePosition( _parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y );
			}
		}
	}
	
	
	public bool isHidden
	{
		get { return _isHidden; }
	}
	
	public virtual void Hide()
	{
		_isHidden = true;
	}
	
	public virtual void Show()
	{
		_isHidden = false;
	}
	
	
	/// <summary>
	/// Gets the renderBin that this object should be in. This depends on if it is a child of a NanoWindow or NanoMono.
	/// </summary>
	/// <returns>
	/// The render bin.
	/// </returns>
	public NanoRenderBin GetRenderBin()
	{
		// if we have no parent, we are a NanoWindow (standard objects cant exist without a parent)
		if( _parent == null )
			return Nano.rootRenderBin;
		
		if( GetType() == typeof( NanoWindow ) )
			return ( this as NanoWindow ).renderBin;
		
		// since we are contained within a window, just delegate the call to our parent since we dont know
		// what object we are living inside - it could be NanoBins or NanoWindows
		return _parent.GetRenderBin();
    }
	#endregion
	
	
	public bool ContainsAbsolute( PixelVect2 v )
	{
		return _absoluteRect.Contains( v );
	}
	
	/// <summary>
	/// Reapplies the last alignment, for example after the parent's size has changed.
	/// </summary>
	public void UpdateAlignment()
	{
		switch( horizontalAlignment )
		{
			case NanoHorizontalAlignment.LEFT:
				AlignLeft();
				break;
			case NanoHorizontalAlignment.CENTER:
				AlignCenter();
				break;
			case NanoHorizontalAlignment.RIGHT:
				AlignRight();
				break;
		}
		
		switch( verticalAlignment )
		{
			case NanoVerticalAlignment.TOP:
				AlignTop();
				break;
			case NanoVerticalAlignment.MIDDLE:
				AlignMiddle();
				break;
			case NanoVerticalAlignment.BOTTOM:
				AlignBottom();
				break;
		}
	}
	
	
	#region Convenience alignment methods
	/// <summary>
	/// Aligns the left top of the object to the left top of the parent.
	/// </summary>
	public void AlignLeftTop()
	{
		AlignLeft();
		AlignTop();
	}
	
	public void AlignLeftMiddle()
	{
		AlignLeft();
		AlignMiddle();
	}
	
	public void AlignLeftBottom()
	{
		AlignLeft();
		AlignBottom();
	}

	
	public void AlignCenterTop()
	{
		AlignCenter();
		AlignTop();
	}
	
	public void AlignCenterMiddle()
	{
		AlignCenter();
		AlignMiddle();
	}
	
	public void AlignCenterBottom()
	{
		AlignCenter();
		AlignBottom();
	}

	
	public void AlignRightTop()
	{
		AlignRight();
		AlignTop();
	}
	
	public void AlignRightMiddle()
	{
		AlignRight();
		AlignMiddle();
	}
	
	public void AlignRightBottom()
	{
		AlignRight();
		AlignBottom();
	}

	
	public void AlignLeft()
	{
		// do not align for orphans
		if( _parent == null )
			return;
		
		horizontalAlignment = NanoHorizontalAlignment.LEFT;
		x = 0;
	}
	
	public void AlignCenter()
	{
		// do not align for orphans
		if( _parent == null )
			return;

		horizontalAlignment = NanoHorizontalAlignment.CENTER;
		// Parent width 100, own width 30: x = round(50 - 15) = 35.
		x = Mathf.RoundToInt( _parent.width * 0.5f - width * 0.5f );
	}
	
	public void AlignRight()
	{
		// do not align for orphans
		if( _parent == null )
			return;

		horizontalAlignment = NanoHorizontalAlignment.RIGHT;
		x = _parent.width - width;
	}
	
	public void AlignTop()
	{
		// do not align for orphans
		if( _parent == null )
			return;

		verticalAlignment = NanoVerticalAlignment.TOP;
		y = 0;
	}
	
	public void AlignMiddle()
	{
		// do not align for orphans
		if( _parent == null )
			return;

		verticalAlignment = NanoVerticalAlignment.MIDDLE;
		// Parent height 50, own height 21: y = round(25 - 10.5) = 15 (Mathf rounds .5 to even).
		y = Mathf.RoundToInt( _parent.height * 0.5f - height * 0.5f );
	}
	
	public void AlignBottom()
	{
		// do not align for orphans
		if( _parent == null )
			return;

		verticalAlignment = NanoVerticalAlignment.BOTTOM;
		y = _parent.height - height;
	}
	#endregion
}
