using UnityEngine;
using System.Collections;
// =============
// NanoButton
// =============
// A base button that cannot be activated.
// Can be disabled.
// Can bind events.
// Can display a text label.
public class NanoButton : NanoImage
{
    /// <summary>
    /// Each event is a multicast delegate; binding adds a handler and never replaces one.
    /// </summary>
    protected NanoAction OnEnter;
    protected NanoAction OnExit;

    protected NanoAction OnDown;
    protected NanoAction OnUp;

    protected NanoAction OnActivation;
    protected string tooltip;
    // A pressed radio or toggle button dragged outside has fired its exit event.
    protected bool _pressedOutside;

    NanoLabel label = null;
    public NanoButton(NanoBin parent, PixelRect relativeRect, NanoStyle style) : base(parent, relativeRect, style)
    {
        
    }
    public NanoButton(NanoBin parent, PixelRect relativeRect, NanoStyle style, string text, bool staticLabel, Font font) : base(parent, relativeRect, style)
    {
        // Labels made here never wrap.
        bool wrap = false;
        if (staticLabel)
            label = new NanoAtlasLabel(this, PixelVect2.zero, text, wrap, 0, font, Nano.defaultFontSize);
        else
            label = new NanoDynamicLabel(this, PixelVect2.zero, text, wrap, 0, font, Nano.defaultFontSize);
        labels.Add(label);

        // The style must be a NanoButtonStyle; any other style makes the cast null and this line
        // throws. The tint follows the state the parent setter gave.
        UpdateLabelColor();
    }
    /// <summary>
    /// The default label.
    /// </summary>
    public NanoLabel defaultLabel
    {
        get
        {
            return label;
        }
    }
    /// <summary>
    /// Sets the state of the button.
    /// Changes the label's tint too.
    /// </summary>
    public override NanoState state
    {
        get
        {
            return _state;
        }
        set
        {
            // Every state change also retints the label. Assigning _state directly skips that.
            _state = value;
            UpdateLabelColor();
        }
    }
    /// <summary>
    /// Returns true if button is in a activated state.
    /// </summary>
    public bool isActivated
    {
        get
        {
            // The pressed states do not count as activated.
            return _state == NanoState.ACTIVE || _state == NanoState.ACTIVE_EXCITED;
        }
    }
    /// <summary>
    /// Binds a NanoAction method to the mouse enter event.
    /// </summary>
    public void BindEnterEvent(NanoAction Method)
    {
        OnEnter += Method;
    }
    /// <summary>
    /// Binds a NanoAction method to the mouse exit event.
    /// </summary>
    public void BindExitEvent(NanoAction Method)
    {
        OnExit += Method;
    }
    /// <summary>
    /// Binds a NanoAction method to the mouse down event.
    /// </summary>
    public void BindDownEvent(NanoAction Method)
    {
        OnDown += Method;
    }
    /// <summary>
    /// Binds a NanoAction method to the mouse up event
    /// </summary>
    public void BindUpEvent(NanoAction Method)
    {
        OnUp += Method;
    }
    /// <summary>
    /// Binds a NanoAction method to the button activation/press event.
    /// </summary>
    public void BindActivationEvent(NanoAction Method)
    {
        OnActivation += Method;
    }

    /// <summary>
    /// Simple bang button has no deactivation event, this does nothing.
    /// </summary>
    public virtual void BindDeactivationEvent(NanoAction Method)
    {
        Debug.LogWarning("A simple bang button has no deactivation event");
    }

    /// <summary>
    /// Simulates events and updates button state & label tint on event.
    /// </summary>
    public override bool Update()
    {
        // A disabled button ignores the mouse and reports no hit.
        if (_state == NanoState.DISABLED)
        {
            return false;
        }
        // Returns true whenever the mouse is over the button, whatever the mouse state.
        if (ContainsAbsolute(Nano.mouse.position))
        {
            switch (Nano.mouse.state)
            {
                case (NanoMouse.State.IDLE):
                    // The enter event fires once per hover, not on every frame, nor again when a
                    // click's ACTIVE state is still pending its revert.
                    if (_state != NanoState.EXCITED && _state != NanoState.ACTIVE)
                    {
                        state = NanoState.EXCITED;
                        if (OnEnter != null)
                            OnEnter();
                    }
                    break;
                case (NanoMouse.State.DOWN):
                    // A plain button has no lasting active state. The press fires down and then
                    // activation, and a coroutine reverts the state shortly after.
                    state = NanoState.ACTIVE;
                    if (OnDown != null)
                        OnDown();
                    if (OnActivation != null)
                        OnActivation();
                    Nano.mono.StartCoroutine(WaitAndDeactivate());
                    break;
                case (NanoMouse.State.UP):
                    if (OnUp != null)
                        OnUp();
                    break;
            }
            return true;
        }
        else
        {
            // The exit event fires only on the first frame outside.
            if (_state != NanoState.IDLE)
            {
                state = NanoState.IDLE;
                if (OnExit != null)
                    OnExit();
            }
            return false;
        }
    }
    // =====================================================
    // If this button has a parent nano image,
    // and that parent also has an OnExit method,
    // this method will be called when the parent is exited
    // =====================================================
    public override void OnParentExited()
    {
        if (_state == NanoState.DISABLED)
        {
            return;
        }
        // An ACTIVE button is left alone so the pending revert can finish it.
        if (_state != NanoState.IDLE && _state != NanoState.ACTIVE)
        {
            state = NanoState.IDLE;
            if (OnExit != null)
                OnExit();
        }
    }

    protected void UpdateLabelColor()
    {
        if (_labels.Count != 0)
        {
            switch (_state)
            {
                case (NanoState.IDLE):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorIdle;
                    break;
                case (NanoState.EXCITED):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorExcited;
                    break;
                case (NanoState.PRESSED):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorPressed;
                    break;
                case (NanoState.ACTIVE):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorActive;
                    break;
                case (NanoState.ACTIVE_EXCITED):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorActiveExcited;
                    break;
                case (NanoState.ACTIVE_PRESSED):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorActivePressed;
                    break;
                case (NanoState.DISABLED):
                    label.nanoTexture.tint = (_style as NanoButtonStyle).textColorDisabled;
                    break;
            }
        }
    }

    // ==============================================
    // Deactivates a button after one animation frame
    // ==============================================
    IEnumerator WaitAndDeactivate()
    {
        // Waits 0.04 seconds, then reverts only if nothing else has changed the state meanwhile.
        // The state becomes EXCITED if still hovered, otherwise IDLE, and no exit event fires.
        yield return new WaitForSeconds(0.04f);
        if (_state == NanoState.ACTIVE) //in such a small time, state shouldn't have change
        {
            if (_absoluteRect.Contains(Nano.mouse.position))
            {
                state = NanoState.EXCITED;
            }
            else
            {
                state = NanoState.IDLE;
            }
        }
    }
}

// =============
// NanoHoldButton
// =============
// A button that is activated when pressed,
// and deactivated when the mouse is released.
public class NanoHoldButton : NanoButton
{
    NanoAction OnDeactivation;


    public NanoHoldButton(NanoBin parent, PixelRect relativeRect, NanoStyle style) : base(parent, relativeRect, style)
    {

    }
    public NanoHoldButton(NanoBin parent, PixelRect relativeRect, NanoStyle style, string text, bool staticLabel, Font font) : base(parent, relativeRect, style, text, staticLabel, font)
    {

    }
    /// <summary>
    /// Binds a NanoAction method to the button deactivation event.
    /// </summary>
    public override void BindDeactivationEvent(NanoAction Method)
    {
        OnDeactivation += Method;
    }

    public override bool Update()
    {
        if (_state == NanoState.DISABLED)
        {
            return false;
        }
        // While the mouse is released no hover or press is handled. A release reaches the button
        // only through the up handler bound at press time.
        if (Nano.mouse.state != NanoMouse.State.UP)
        {
            if (_absoluteRect.Contains(Nano.mouse.position))
            {
                switch (Nano.mouse.state)
                {
                    case (NanoMouse.State.IDLE):
                        if (_state != NanoState.EXCITED)
                        {
                            state = NanoState.EXCITED;
                            if (OnEnter != null)
                                OnEnter();
                        }
                        break;
                    case (NanoMouse.State.DOWN):
                        state = NanoState.ACTIVE;
                        if (OnDown != null)
                            OnDown();
                        if (OnActivation != null)
                            OnActivation();
                        // The up handler is bound on each press and unbinds itself when the mouse
                        // is released.
                        Nano.mouse.BindUpEvent(OnMouseUp);
                        break;
                }
                return true;
            }
            else
            {
                // An ACTIVE button stays ACTIVE when the mouse leaves, so a hold lasts until
                // release wherever the mouse is.
                if (_state != NanoState.IDLE && _state != NanoState.ACTIVE)
                {
                    state = NanoState.IDLE;
                    if (OnExit != null)
                        OnExit();
                }
                return false;
            }
        }

        return false;
    }
    void OnMouseUp()
    {
        // The up event fires only for a release inside the button. The deactivation event fires
        // for an active button on either side.
        if (_state != NanoState.IDLE) //if button has been activated
        {
            if (_absoluteRect.Contains(Nano.mouse.position)) //mouse is inside button
            {
                if (OnUp != null)
                    OnUp();

                if (_state == NanoState.ACTIVE) //if button is active, deactivate it and change state to EXCITED
                {
                    if (_state == NanoState.ACTIVE)
                    {
                        if (OnDeactivation != null)
                            OnDeactivation();
                    }

                    state = NanoState.EXCITED;
                }
            }
            else if (_state == NanoState.ACTIVE) //if mouse is/went outside an active button, turn button back to IDLE
            {
                if (OnDeactivation != null)
                    OnDeactivation();

                if (OnExit != null)
                    OnExit();

                state = NanoState.IDLE;

            }
        }
        // Always unbinds, even when no state changed.
        Nano.mouse.UnbindUpEvent(OnMouseUp);
    }
}

// =============
// NanoRadioButton
// =============
// A button that can be activate for a group.
// Cannot be deactivated.
// Will deactivate other buttons activated in the same group/level of hierarchy.
public class NanoRadioButton : NanoButton
{
    NanoAction OnDeactivation;


    public NanoRadioButton(NanoBin parent, PixelRect relativeRect, NanoStyle style) : base(parent, relativeRect, style)
    {

    }
    public NanoRadioButton(NanoBin parent, PixelRect relativeRect, NanoStyle style, string text, bool staticLabel, Font font) : base(parent, relativeRect, style, text, staticLabel, font)
    {

    }
    /// <summary>
    /// Attaches this element to another.
    /// Will set this button to initial activated state,
    /// if no other radio button is activated at this depth.
    /// </summary>
    public override NanoBin parent
    {
        get
        {
            return _parent;
        }
        set
        {
            if (value != null)
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                _parent.children.Add(this);
                depth = value.depth + 1;
                SetAbsolutePosition(_parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y);

                // Radio buttons always go to the atlas list, whatever their style or anti-atlas
                // flag.
                Nano.RemoveFromRenderBins(this);
                NanoRenderBin bin = GetRenderBin();
                bin.atlasImages.Add(this);
                bin.dirtySorting = true;

                // The first radio button under a parent starts ACTIVE and later ones start IDLE.
                // Only the exact NanoRadioButton type is counted. Every sibling must be a
                // NanoImage for the foreach cast.
                foreach (NanoImage elt in _parent.children)
                {
                    if (elt != this && elt.GetType() == typeof(NanoRadioButton))
                    {
                        state = NanoState.IDLE;
                        return;
                    }
                }
                state = NanoState.ACTIVE;
            }
        }
    }
    /// <summary>
    /// Binds a NanoAction method to the button deactivation event. 
    /// (will usually not called unless another radio button is activated)
    /// </summary>
    public override void BindDeactivationEvent(NanoAction Method)
    {
        OnDeactivation += Method;
    }

    public override bool Update()
    {
        if (_state == NanoState.DISABLED)
        {
            return false;
        }
        if (_absoluteRect.Contains(Nano.mouse.position))
        {
            _pressedOutside = false;
            switch (Nano.mouse.state)
            {
                case (NanoMouse.State.IDLE):
                    // An ACTIVE button keeps its state while hovered.
                    if (_state != NanoState.EXCITED && _state != NanoState.ACTIVE)
                    {
                        if (OnEnter != null)
                            OnEnter();
                        state = NanoState.EXCITED;
                    }
                    break;
                case (NanoMouse.State.DOWN):
                    // A press only shows PRESSED; activation waits for a release inside.
                    if (_state != NanoState.ACTIVE)
                        state = NanoState.PRESSED;
                    if (OnDown != null)
                        OnDown();
                    Nano.mouse.BindUpEvent(OnMouseUp);
                    break;
            }
            return true;
        }
        else
        {
            // A PRESSED button stays PRESSED outside, though OnExit fires once on leaving; the up
            // handler returns it to IDLE.
            if (_state != NanoState.IDLE && _state != NanoState.ACTIVE && !_pressedOutside)
            {
                if (_state == NanoState.EXCITED)
                    state = NanoState.IDLE;
                else
                    _pressedOutside = true;
                if (OnExit != null)
                    OnExit();
            }
            return false;
        }
    }
    /// <summary>
    /// Every sibling radio button is deactivated and fires its deactivation event, even if already
    /// IDLE.
    /// </summary>
    public void Activate()
    {
        foreach (NanoImage elt in _parent.children)
        {
            if (elt.GetType() == typeof(NanoRadioButton) && elt != this)
            {
                (elt as NanoRadioButton).Deactivate();
            }
        }

        state = NanoState.ACTIVE;
        if (OnActivation != null)
        {
            OnActivation();
        }
    }
    public void Deactivate()
    {
        if (_state != NanoState.IDLE)
        {
            state = NanoState.IDLE;
        }
        if (OnDeactivation != null)
        {
            OnDeactivation();
        }

    }
    /// <summary>
    /// Same exclusivity as Activate, but no events fire on any button.
    /// </summary>
    public void SetAsActivated()
    {
        foreach (NanoImage elt in _parent.children)
        {
            if (elt.GetType() == typeof(NanoRadioButton) && elt != this)
            {
                (elt as NanoRadioButton).SetAsDeactivated();
            }
        }
        state = NanoState.ACTIVE;
    }
    public void SetAsDeactivated()
    {
        if (_state != NanoState.IDLE)
        {
            state = NanoState.IDLE;
        }
    }
    void OnMouseUp()
    {
        if (_state != NanoState.IDLE) //if button has been activated
        {
            if (_absoluteRect.Contains(Nano.mouse.position)) //mouse is inside button
            {
                // Releasing over an already ACTIVE button does not fire activation again.
                if (_state == NanoState.PRESSED) //if button is pressed, activate it
                {
                    Activate();
                }
                if (OnUp != null)
                    OnUp();
            }
            else //if mouse is/went outside button, turn button back to IDLE
            {
                if (_state != NanoState.ACTIVE)
                {
                    state = NanoState.IDLE;
                }
            }
        }
        _pressedOutside = false;
        Nano.mouse.UnbindUpEvent(OnMouseUp);
    }
}

// =============
// NanoToggleButton
// =============
// A button that can be activate and deactivated by clicking on it.
public class NanoToggleButton : NanoButton
{
    NanoAction OnDeactivation;


    public NanoToggleButton(NanoBin parent, PixelRect relativeRect, NanoStyle style) : base(parent, relativeRect, style)
    {

    }
    public NanoToggleButton(NanoBin parent, PixelRect relativeRect, NanoStyle style, string text, bool staticLabel, Font font) : base(parent, relativeRect, style, text, staticLabel, font)
    {

    }
    /// <summary>
    /// Binds a NanoAction method to the button deactivation event.
    /// </summary>
    public override void BindDeactivationEvent(NanoAction Method)
    {
        OnDeactivation += Method;
    }
    public override bool Update()
    {
        if (_state == NanoState.DISABLED)
        {
            return false;
        }
        if (Nano.mouse.state != NanoMouse.State.UP)
        {
            if (_absoluteRect.Contains(Nano.mouse.position))
            {
                _pressedOutside = false;
                switch (Nano.mouse.state)
                {
                    case (NanoMouse.State.IDLE):
                        // Hover maps IDLE to EXCITED and ACTIVE to ACTIVE_EXCITED, so the active
                        // flag survives hovering.
                        if (_state != NanoState.EXCITED && _state != NanoState.ACTIVE_EXCITED)
                        {
                            if (OnEnter != null)
                                OnEnter();
                            if (_state == NanoState.IDLE)
                            {
                                state = NanoState.EXCITED;
                            }
                            else if (_state == NanoState.ACTIVE)
                            {
                                state = NanoState.ACTIVE_EXCITED;
                            }
                        }
                        break;
                    case (NanoMouse.State.DOWN):
                        // A press keeps the active flag: EXCITED becomes PRESSED and
                        // ACTIVE_EXCITED becomes ACTIVE_PRESSED.
                        if (_state == NanoState.EXCITED)
                        {
                            state = NanoState.PRESSED;
                        }
                        else if (_state == NanoState.ACTIVE_EXCITED)
                        {
                            state = NanoState.ACTIVE_PRESSED;
                        }
                        if (OnDown != null)
                            OnDown();
                        Nano.mouse.BindUpEvent(OnMouseUp);
                        break;
                }
                return true;
            }
            else
            {
                // Leaving undoes only the hover part of the state; a pressed state is left for the
                // up handler, and its exit fires once.
                if (_state != NanoState.IDLE && _state != NanoState.ACTIVE && !_pressedOutside)
                {
                    if (_state == NanoState.EXCITED)
                        state = NanoState.IDLE;
                    else if (_state == NanoState.ACTIVE_EXCITED)
                        state = NanoState.ACTIVE;
                    else
                        _pressedOutside = true;

                    if (OnExit != null)
                        OnExit();
                }
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Activate toggle button.
    /// </summary>
    public void Activate()
    {
        state = NanoState.ACTIVE;
        if (OnActivation != null)
        {
            OnActivation();
        }
    }
    /// <summary>
    /// Deactivate toggle button.
    /// </summary>
    public void Deactivate()
    {
        state = NanoState.IDLE;
        if (OnDeactivation != null)
        {
            OnDeactivation();
        }
    }
    /// <summary>
    /// Set as activated without triggering events.
    /// </summary>
    public void SetAsActivated()
    {
        state = NanoState.ACTIVE;
    }
    /// <summary>
    /// Set as deactivated without triggering events.
    /// </summary>
    public void SetAsDeactivated()
    {
        state = NanoState.IDLE;
    }

    /// <summary>
    /// Unlike the base button, this drops hover without firing the exit event.
    /// </summary>
    public override void OnParentExited()
    {
        if (_state == NanoState.DISABLED)
        {
            return;
        }
        if (_state == NanoState.EXCITED)
        {
            state = NanoState.IDLE;
        }
        else if (_state == NanoState.ACTIVE_EXCITED)
        {
            state = NanoState.ACTIVE;
        }
    }
    void OnMouseUp()
    {
        if (_state != NanoState.IDLE) //if button has been activated
        {
            if (_absoluteRect.Contains(Nano.mouse.position)) //mouse is inside button
            {
                // A release inside flips the toggle. Activate or Deactivate runs before the up
                // event.
                if (_state == NanoState.PRESSED) //if button is pressed, activate it
                {
                    Activate();
                }
                else if (_state == NanoState.ACTIVE_PRESSED) //if button is active and pressed , deactivate it
                {
                    Deactivate();
                }
                if (OnUp != null)
                    OnUp();
            }
            else //if mouse is/went outside button, turn button back to IDLE, or ACTIVE if it was
            {
                state = (_state == NanoState.ACTIVE_PRESSED) ? NanoState.ACTIVE : NanoState.IDLE;
            }
        }
        _pressedOutside = false;
        Nano.mouse.UnbindUpEvent(OnMouseUp);
    }
}
