using UnityEngine;

public class NanoMouse
{
	/// <summary>
	/// DOWN and UP last a single frame; DOWN_IDLE covers the frames while the button stays held.
	/// </summary>
	public enum State
	{
		IDLE,
		DOWN,
		DOWN_IDLE,
		UP
	}
	
	private PixelVect2 _position;
	private State _state;
	private NanoAction OnUp;
	private NanoAction OnDown;
	private NanoValue OnScroll;
	
	public NanoMouse()
	{
		_position = new PixelVect2();
	}
	
	public PixelVect2 position
	{
		get { return _position; }
	}
	
	public int x
	{
		get { return _position.x; }
	}
	
	public int y
	{
		get { return _position.y; }
	}
	
	public State state
	{
		get { return _state; }
	}
	
	public bool down
	{
		get { return _state == State.DOWN; }
	}
	
	public void Update()
	{
		// Flips Unity's bottom-up mouse y to top-down, matching the pixel matrix used for drawing.
		_position.Set( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
		
		// Only the left button (0) is tracked.
		if( Input.GetMouseButtonDown( 0 ) )
		{
			_state = State.DOWN;
			if( OnDown != null )
				OnDown();
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			_state = State.UP;
			if( OnUp != null )
				OnUp();
		}
		else if( Input.GetMouseButton( 0 ) )
			_state = State.DOWN_IDLE;
		else
			_state = State.IDLE;
	}

	
	public void OnGUI()
	{
		// Scroll wheel input only arrives through GUI events, so it is read in OnGUI instead of
		// Update.
		if( Event.current.type == EventType.ScrollWheel )
		{
			if( OnScroll != null )
				OnScroll( Event.current.delta.y );
		}
	}
	

	#region Events
	/// <summary>
	/// Binds a method for when the mouse scrolls.
	/// </summary>
	public void BindScrollEvent( NanoValue Method )
	{
		// There is no matching unbind for scroll handlers; they stay attached.
		OnScroll += Method;
	}
	
	/// <summary>
	/// Binds a method to occur when the mouse button is released.
	/// </summary>
	public void BindUpEvent( NanoAction Method )	
	{
		OnUp += Method;
	}
	public void UnbindUpEvent( NanoAction Method )	
	{
		OnUp -= Method;
	}
	
	/// <summary>
	/// Binds a method to occur when the mouse button is pressed.
	/// </summary>
	public void BindDownEvent( NanoAction Method )	
	{
		OnDown += Method;
	}
	public void UnbindDownEvent( NanoAction Method )	
	{
		OnDown -= Method;
	}
	#endregion
}
