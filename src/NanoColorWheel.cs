/*
 * Picks a color from a round wheel image by mapping the pointer's angle around the center to hue
 * and its distance from the center to saturation. Value (brightness) is set only in code, and it
 * darkens the wheel by tinting the style's idle texture grey. A press inside the wheel sets the
 * state to ACTIVE, binds a mouse-up handler and starts a per-frame drag coroutine. The coroutine
 * runs while the state stays ACTIVE, and the up handler sets IDLE to end it. The RGB and HSV
 * fields are kept in step by converting whichever side was set. Only dragging raises the change
 * event; the property setters never do.
 */
using UnityEngine;
using System.Collections;

public class NanoColorWheel : NanoImage
{
    NanoImage locator;
    float _hue = 0;
    float _sat = 0;

    float _val = 1;
    float _r = 1;
    float _g = 1;
    float _b = 1;

    NanoColorDelegate OnChange;

    public NanoColorWheel(NanoBin parent, PixelRect relativeRect, NanoColorWheelStyle style) : base(parent, relativeRect, style)
    {
        if (style.locator != null)
        {
            // Centers the locator in the wheel. For example, a 200-wide wheel and a 10-wide
            // locator give x = 100 - 5 = 95.
            int locatorX = (int)(style.width * 0.5f - style.locator.width * 0.5f);
            int locatorY = (int)(style.height * 0.5f- style.locator.height * 0.5f);
            locator = new NanoImage(this, new PixelRect(locatorX, locatorY, style.locator.width, style.locator.height), style.locator);
            _children.Add(locator);
        }
    }

    public Color color
    {
        get
        {
            return new Color(_r, _g, _b);
        }
        set
        {
            _r = value.r;
            _g = value.g;
            _b = value.b;

            // Converts the RGB components to HSV so the hue, saturation and value fields and the
            // grey tint follow the new color.
            NanoColor.RGBtoHSV(_r, _g, _b, ref _hue, ref _sat, ref _val);
            style.idle.tint = new Color(_val, _val, _val);

            UpdateLocatorPositionFromColor();
        }
    }
    public float hue
    {
        get
        {
            return _hue;
        }
        set
        {
            _hue = value;

            // The value is unchanged here, so the grey tint is left as it is and only RGB and the
            // locator move.
            NanoColor.HSVtoRGB(_hue, _sat, _val, ref _r, ref _g, ref _b);

            UpdateLocatorPositionFromColor();
        }
    }
    public float saturation
    {
        get
        {
            return _sat;
        }
        set
        {
            _sat = value;

            NanoColor.HSVtoRGB(_hue, _sat, _val, ref _r, ref _g, ref _b);

            UpdateLocatorPositionFromColor();
        }
    }
    public float brightness
    {
        get
        {
            return _val;
        }
        set
        {
            // Forwards to value so brightness gets the same tint and RGB update.
            this.value = value;
        }
    }
    public float value
    {
        get
        {
            return _val;
        }
        set
        {
            _val = value;
            // Greys the wheel's idle texture by the value, so a value of 0 draws it black and 1
            // leaves it untinted.
            style.idle.tint = new Color(_val, _val, _val);

            NanoColor.HSVtoRGB(_hue, _sat, _val, ref _r, ref _g, ref _b);

            UpdateLocatorPositionFromColor();
        }
    }
    public float r
    {
        get
        {
            return _r;
        }
        set
        {
            _r = value;
            // Setting one channel rederives all three HSV fields from the current RGB.
            NanoColor.RGBtoHSV(_r, _g, _b, ref _hue, ref _sat, ref _val);
            style.idle.tint = new Color(_val, _val, _val);

            UpdateLocatorPositionFromColor();
        }
    }
    public float g
    {
        get
        {
            return _g;
        }
        set
        {
            _g = value;
            NanoColor.RGBtoHSV(_r, _g, _b, ref _hue, ref _sat, ref _val);
            style.idle.tint = new Color(_val, _val, _val);

            UpdateLocatorPositionFromColor();
        }
    }
    public float b
    {
        get
        {
            return _b;
        }
        set
        {
            _b = value;
            NanoColor.RGBtoHSV(_r, _g, _b, ref _hue, ref _sat, ref _val);
            style.idle.tint = new Color(_val, _val, _val);

            UpdateLocatorPositionFromColor();
        }
    }

    public void BindChangeEvent(NanoColorDelegate Method)
    {
        OnChange += Method;
    }

    public override bool Update()
    {
        // Only a press that starts inside the wheel begins a drag. Later moves are tracked by the
        // coroutine, even outside the rect.
        if (Nano.mouse.state != NanoMouse.State.UP)
        {
            if (_absoluteRect.Contains(Nano.mouse.position))
            {
                switch (Nano.mouse.state)
                {
                    case (NanoMouse.State.DOWN):
                        state = NanoState.ACTIVE;
                        Nano.mouse.BindUpEvent(OnMouseUp);
                        // Runs once per press. The loop inside it ends when OnMouseUp sets IDLE.
                        Nano.mono.StartCoroutine(UpdateDrag());
                        break;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    IEnumerator UpdateDrag()
    {
        while (state == NanoState.ACTIVE)
        {
            // The radius is half the style width, so the wheel is taken to be a circle that fills
            // the width.
            float maxDist = _style.width * 0.5f;

            PixelVect2 relPos = new PixelVect2(Nano.mouse.position.x - absoluteX, Nano.mouse.position.y - absoluteY);
            // Moves the origin from the wheel's corner to its center.
            relPos.Subtract(maxDist, maxDist);
            float dist = relPos.magnitude;
            // Keeps the locator 3 pixels inside the rim. With a radius of 100, a pointer 150 away
            // is scaled to 97.
            if (dist > maxDist - 3)
            {
                relPos.Scale((maxDist - 3) / dist);
            }
            relPos.Add(maxDist, maxDist);

            // Uses the unclamped distance, so anywhere on or past the rim gives full saturation.
            // For example, 50 pixels from a 100 radius gives 0.5.
            _sat = Mathf.Clamp01(dist / maxDist);

            PixelVect2 fromCenter = relPos.Subtracted(new PixelVect2((int)maxDist, (int)maxDist));
            // Adds a quarter turn to the vector's angle before converting it to degrees.
            // UpdateLocatorPositionFromColor subtracts the same quarter turn to go back.
            _hue = (fromCenter.angle + 0.5f * Mathf.PI) * Mathf.Rad2Deg;
            if (_hue > 360)
            {
                _hue = _hue - 360;
            }

            float lr = _r;
            float lg = _g;
            float lb = _b;
            NanoColor.HSVtoRGB(_hue, _sat, _val, ref _r, ref _g, ref _b);
            // Fires OnChange only when the RGB result differs from the previous frame, so holding
            // still raises no events.
            if (_r != lr || _g != lg || _b != lb)
            {
                if (OnChange != null)
                    OnChange(color);
            }

            // A style without a locator leaves the wheel without one.
            if (locator != null)
            {
                int locatorX = (relPos.x - (int)(locator.style.width * 0.5f));
                int locatorY = (relPos.y - (int)(locator.style.height * 0.5f));
                locator.SetPosition(locatorX, locatorY);
            }
            // Waits one frame before sampling the mouse again.
            yield return 0;
        }
    }

    void UpdateLocatorPositionFromColor()
    {
        if (locator == null)
            return;
        float maxDist = _style.width * 0.5f;

        // Undoes the drag's quarter-turn offset and wraps a negative angle into the 0 to 2π range.
        float angle = _hue * Mathf.Deg2Rad - 0.5f * Mathf.PI;

        if (angle < 0)
            angle = 2 * Mathf.PI + angle;

        // Places the locator at saturation times the radius from the center. There is no 3-pixel
        // inset here, so a saturation of 1 sits on the rim.
        Vect2 locatorPosition = (new Vect2(angle)).Scaled(maxDist * _sat).Added(maxDist, maxDist);

        int locatorX = (int)(locatorPosition.x - locator.style.width * 0.5f);
        int locatorY = (int)(locatorPosition.y - locator.style.height * 0.5f);
        locator.SetPosition(locatorX, locatorY);
    }
    void OnMouseUp()
    {
        if (_state != NanoState.IDLE) //if button has been activated
        {
            // Leaving ACTIVE stops the UpdateDrag loop on its next check.
            state = NanoState.IDLE;
        }

        Nano.mouse.UnbindUpEvent(OnMouseUp);
    }
}
