/*
 * Base for the panels in the studio's bottom strip. The studio holds five subclasses, ticks only
 * the active one from its Update and passes every resize through UpdateRect. It calls Enable or
 * Disable as the map gains or loses focus. The virtual methods here do nothing until a subclass
 * overrides them.
 */
using UnityEngine;

public class MapInspector : NanoBin {

	public     const int    HEIGHT = 180;
	/// <summary>
	/// Gap between the middle viewport and the bottom strip; Studio.Reposition subtracts it when
	/// sizing the middle bin and adds it when placing the bottom bin.
	/// </summary>
	public     const int    MARGIN_TOP = Studio.VIEWPORT_MARGIN_TOP + 3;
	public     const int    LABEL_HEIGHT   = 23;
	public     const int    UI_PANEL_SEPARATION = 10;

	protected  const float  DEFAULT_BRUSH_SIZE       = 0.5f;
	protected  const float  DEFAULT_BRUSH_OPACITY    = 0.5f;
	protected  const float  DEFAULT_BRUSH_BRIGHTNESS = 1f;
	protected  const float  BRUSH_OPACITY_MIN        = 0.01f;
		
	protected  Studio studio;

	protected  bool     _isManipulating;
	
	protected int labelHeight { get { return LABEL_HEIGHT; } }
	
	protected NanoImage leftDimmer;
	protected NanoImage rightDimmer;
	
	protected MapInspector (NanoBin parent, PixelRect relativeRect) : base(parent, relativeRect) {
	}
	
	// Methods to be overriden by children
	
	public virtual bool isManipulating {
		get { return _isManipulating; }
		set { _isManipulating = value; }
	}
	
	public virtual void OpenActiveSoundfield () { }
	public virtual void CloseActiveSoundfield () { }	
	
	public virtual void OnActivation () { }
	public virtual void OnDeactivation () { }
	
	public virtual void Update () { }
	public virtual void UpdateRect (PixelRect newRect) { }
	
	public virtual void ActivatePaintTool (PaintTool tool) { }
	
	public virtual void RefocusStudio () { }
	
	/// <summary>
	/// Subclasses must assign both dimmers before Enable or Disable run. The dimmers cover the
	/// panel while it is not interactive.
	/// </summary>
	public virtual void Enable () {
		interactive = true;
		rightDimmer.Hide();
		leftDimmer.Hide();
	}
	
	public virtual void Disable () {
		interactive = false;
		rightDimmer.Show();
		leftDimmer.Show();
	}
}
