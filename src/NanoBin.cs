using System.Collections.Generic;
using UnityEngine;


public class NanoBin : NanoObject
{
	protected List<NanoBin> _children;
	protected List<NanoLabel> _labels;
	protected bool _interactive = true;
	
	protected bool wasMouseInside = false;
	
	

	/// <summary>
	/// Only size goes into the absolute rect here; position follows once the parent is assigned.
	/// </summary>
	public NanoBin( NanoBin parent, PixelRect relativeRect )
	{
		_rect = relativeRect;
		_absoluteRect.width = relativeRect.width;
		_absoluteRect.height = relativeRect.height;
		
		_children = new List<NanoBin>();
		_labels = new List<NanoLabel>();
		
		// A window with a parent takes relativeRect as its absolute rect as-is, because windows
		// render through their own camera.
		if( parent != null && GetType() != typeof( NanoWindow ) )
			this.parent = parent;
		else if( parent != null )
			_absoluteRect = relativeRect;
	}
	
	public override int absoluteX
	{
		get { return _absoluteRect.x; }
		set
		{
			_absoluteRect.x = value;
			if( _parent != null )
				_rect.x = _absoluteRect.x - _parent.absoluteX;
			else
				_rect = _absoluteRect;
			
			// update children and labels
			foreach( NanoBin child in children )
				child.absoluteX = _absoluteRect.x + child.x;

			foreach( NanoAtlasLabel label in labels )
				label.absoluteX = _absoluteRect.x + label.x;
		}
	}
	
	public override int absoluteY
	{
		get { return _absoluteRect.y; }
		set
		{
			_absoluteRect.y = value;
			if( _parent != null )
				_rect.y = _absoluteRect.y - _parent.absoluteY;
			else
				_rect = _absoluteRect;
			
			// update children and labels
			foreach( NanoBin child in children )
				child.absoluteY = _absoluteRect.y + child.y;

			foreach( NanoAtlasLabel label in labels )
				label.absoluteY = _absoluteRect.y + label.y;
		}
	}
	
	public PixelVect2 absolutePosition
	{
		get { return new PixelVect2( _absoluteRect.x, _absoluteRect.y ); }
	}
	
	/// <summary>
	/// Sets the absolute position of this object. Automatically syncs the relative X/Y up.
	/// </summary>
	public override void SetAbsolutePosition( int x, int y )
	{
		_absoluteRect.SetPosition( x, y );
		if( _parent != null )
			_rect.SetPosition( _absoluteRect.x - _parent.absoluteX, _absoluteRect.y - _parent.absoluteY );
		else
			_rect = _absoluteRect;
		
		// update children and labels
		foreach( NanoBin child in children )
			child.SetAbsolutePosition( _absoluteRect.x + child.x, _absoluteRect.y + child.y );
		
		foreach( NanoLabel label in labels )
			label.SetAbsolutePosition( _absoluteRect.x + label.x, _absoluteRect.y + label.y );
	}
	
	public override void SetRect( PixelRect relativeRect )
	{
		if( _parent != null )
		{
			_rect = relativeRect;
			_absoluteRect = new PixelRect( _parent.absoluteX + relativeRect.x, _parent.absoluteY + relativeRect.y, relativeRect.width, relativeRect.height );
			
			foreach( NanoBin child in children )
				child.SetAbsolutePosition( _absoluteRect.x + child.x, _absoluteRect.y + child.y );
			
			foreach( NanoLabel label in labels )
				label.SetAbsolutePosition( _absoluteRect.x + label.x, _absoluteRect.y + label.y );
		}
		else
		{
			_rect = relativeRect;
			_absoluteRect = _rect;
		}
	}


	public List<NanoBin> children
	{
		get { return _children; }
	}
	
	public bool hasChildren
	{
		get { return _children.Count != 0; }
	}
	
	public int childId
	{
		get
		{
			if( _parent != null )
			{
				for( var i = 0; i < _parent.children.Count; i++ )
				{
					if( _parent.children[i] == this )
						return i;
				}
			}
			return -1;
		}
	}
	
	public override NanoBin parent
	{
		get { return _parent; }
		set
		{
			if( value != null )
			{
				// ensure that we are no longer a child of our current parent
				if( _parent != null )
					_parent.children.Remove( this );
				
				_parent = value;
				// Removing from the old parent first stops the bin from ending up in two children
				// lists.
				_parent.children.Add( this );
				depth = value.depth + 1;
				SetAbsolutePosition( _parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y );
				
				// Moved to the bin of the new parent's window, since the new parent may be in a
				// different window.
				Nano.RemoveFromRenderBins( this );
				GetRenderBin().bins.Add( this );
			}
		}
	}


	public List<NanoLabel> labels
	{
		get { return _labels; }
	}
	
	public bool interactive
	{
		get { return _interactive; }
		set
		{
			// set the value and propagate down
			_interactive = value;
			foreach( NanoBin bin in children )
				bin.interactive = value;
		}
	}
	
	/// <summary>
	/// Note: IF CHANGING THIS  BE SURE TO CHANGE IT IN NanoWindow as well as they override this method
	/// </summary>
	public virtual bool Update()
	{
		// A non-interactive bin does not check its children, and neither do bins above it for that
		// subtree.
		if( !_interactive )
			return false;
		
		// check if the current mouse position is contained within our area
		if( ContainsAbsolute( Nano.mouse.position ) )
		{
			// traverse our children to see if they contain the mouse
			foreach( NanoBin child in children )
			{
				if( !child.isHidden && child.interactive )
					child.Update();
			}
			
			// wasMouseInside lets exiting be noticed once, on the frame the mouse leaves.
			if( !wasMouseInside )
				wasMouseInside = true;
			
			return true;
		}
		else
		{
			// if the mouse isnt contained by us and wasMouseInside is true, our parent can set our hovered state to false
			if( wasMouseInside )
			{
				wasMouseInside = false;
				
				// When the mouse leaves, the whole subtree is told so it can clear hover state.
				foreach( NanoBin child in children )
					child.OnParentExited();
			}
			return false;
		}
	}
	
	
	public virtual void OnParentExited()
	{
		// notify all children that they need to reset their hovered state
		foreach( NanoBin child in _children )
			child.OnParentExited();
	}

	
	public override void Show()
	{
		_isHidden = false;
		
		// show our children
		foreach( NanoBin child in children )
			child.Show();
		
		foreach( NanoLabel label in _labels )
			label.Show();
	}

	
	/// <summary>
	/// Hiding is recursive, so calling Show on the parent afterwards shows every child, including
	/// ones hidden on their own before.
	/// </summary>
	public override void Hide()
	{
		_isHidden = true;
		
		// hide our children
		foreach( NanoBin child in children )
			child.Hide();
		
		foreach( NanoLabel label in _labels )
			label.Hide();
	}
	
	
	#region Layout methods
	/// <summary>
	/// Lays out all children horizontally using the given padding.
	/// </summary>
	/// <param name='padding'>
	/// top, right, bottom, left
	/// </param>
	public void LayoutHorizontally( int[] padding, int spacing )
	{
		// padding should be top, right, bottom, left
		if( padding.Length != 4 )
		{
			Debug.LogWarning( "Nano: LayoutHorizontally(): pading array needs to contain excatly 4 values: top, right, bottom, left." );
			return;
		}
		
		// Padding order is top, right, bottom, left; only left and top are used, right and bottom
		// are ignored.
		var currentX = padding[3];
		foreach( NanoBin child in children )
		{
			if( !child.ignoreParentLayout )
			{
				child.SetPosition( currentX, padding[0] );
				currentX += child.width + spacing;
			}
		}
		
		// now do the same thing for the labels
		foreach( NanoLabel nanoLabel in labels )
		{
			if( !nanoLabel.ignoreParentLayout )
			{
				nanoLabel.x = currentX;
				currentX += nanoLabel.width + spacing;
			}
		}
	}
	
	public void LayoutHorizontally( int spacing )
	{
		var currentX = 0;
		foreach( NanoBin child in children )
		{
			if( !child.ignoreParentLayout )
			{
				child.x = currentX;
				currentX += child.width + spacing;
			}
		}
		
		// now do the same thing for the labels
		foreach( NanoLabel nanoLabel in labels )
		{
			if( !nanoLabel.ignoreParentLayout )
			{
				nanoLabel.x = currentX;
				currentX += nanoLabel.width + spacing;
			}
		}
	}
	
	
	public void LayoutVertically( int spacing )
	{
		LayoutVertically( null, spacing, false );
	}
	
	public void LayoutVertically( int spacing, bool ignoreHeight )
	{
		LayoutVertically( null, spacing, ignoreHeight );
	}
	
	/// <summary>
	/// Lays out all children vertically using the given padding.
	/// </summary>
	/// <param name='padding'>
	/// top, right, bottom, left
	/// </param>
	public void LayoutVertically( int[] padding, int spacing )
	{
		LayoutVertically( padding, spacing, false );
	}
	
	/// <summary>
	/// -1 means no padding given; a real padding value of -1 is treated the same way.
	/// </summary>
	public virtual void LayoutVertically( int[] padding, int spacing, bool ignoreHeight )
	{
		// padding should be top, right, bottom, left
		var top = -1;
		var left = -1;
		if( padding != null && padding.Length == 4 )
		{
			top = padding[0];
			left = padding[3];
		}
		
		var currentY = top == -1 ? 0 : top;
		
		// offset by the scroll position if we are a window
		if( GetType() == typeof( NanoWindow ) )
			currentY += ( this as NanoWindow ).scrollOffset;
		
		// Here labels are placed before child bins, the reverse of the horizontal layout.
		foreach( NanoLabel nanoLabel in labels )
		{
			if( !nanoLabel.ignoreParentLayout )
			{
				if( left != -1 )
					nanoLabel.SetPosition( left, currentY );
				else
					nanoLabel.y = currentY;
				// With ignoreHeight every item takes exactly spacing, whatever its height.
				currentY += ignoreHeight ? spacing : nanoLabel.height + spacing;
			}
		}
		
		foreach( NanoBin child in children )
		{
			if( !child.ignoreParentLayout )
			{
				if( left != -1 )
					child.SetPosition( left, currentY );
				else
					child.y = currentY;
				currentY += ignoreHeight ? spacing : child.height + spacing;
			}
		}
	}
	
	public void LayoutOffset( PixelVect2 offset )
	{
		foreach( NanoBin child in children )
			if( !child.ignoreParentLayout )
				child.SetPosition( child.x + offset.x, child.y + offset.y );
		
		foreach( NanoLabel label in labels )
			if( !label.ignoreParentLayout )
				label.SetPosition( label.x + offset.x, label.y + offset.y );
	}
	#endregion


	
	public void FitToContent()
	{
		// These sentinels mean an empty bin gets a size of -19999998; call this only when there is
		// content.
		var minX = 9999999;
		var maxX = -9999999;
		var minY = 9999999;
		var maxY = -9999999;
		
		// find the bounds of all children and labels
		foreach( NanoBin child in children )
		{
			if( child.xMin < minX )
				minX = child.xMin;
			if( child.xMax > maxX )
				maxX = child.xMax;
			if( child.yMin < minY )
				minY = child.yMin;
			if( child.yMax > maxY )
				maxY = child.yMax;
		}
		
		foreach( NanoLabel label in labels )
		{
			if( label.xMin < minX )
				minX = label.xMin;
			if( label.xMax > maxX )
				maxX = label.xMax;
			if( label.yMin < minY )
				minY = label.yMin;
			if( label.yMax > maxY )
				maxY = label.yMax;
		}
		
		// With content spanning 10..60 the bin moves 10 right and becomes 50 wide.
		SetRect( _rect.x + minX, _rect.y + minY, maxX - minX, maxY - minY );
		
		// shift the content back so it stays where it was
		foreach( NanoBin child in children )
			child.SetAbsolutePosition( child.absoluteX - minX, child.absoluteY - minY );
		
		foreach( NanoLabel label in labels )
			label.SetAbsolutePosition( label.absoluteX - minX, label.absoluteY - minY );
	}
}
