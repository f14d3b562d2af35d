/*
 * Dark overlay panel with a single hint label. OnFocus and OnDefocus switch it between the
 * translated "Click to deactivate" and "Click to activate", and its Update returns false on both
 * paths.
 */
using UnityEngine;

public class WorldInfoPanel : NanoImage
{
    private NanoLabel label;

    public WorldInfoPanel(NanoBin parent, PixelRect relativeRect, StudioStyles styles) :
        base(parent, relativeRect, styles.blackOverlayStyle)
    {
        label = Nano.Label(this, new PixelVect2(15, 10), Translator.Get("Click to activate"), styles.tinyFont);
    }

    public void OnFocus()
    {
        label.text = Translator.Get("Click to deactivate");
    }

    public void OnDefocus()
    {
        label.text = Translator.Get("Click to activate");
    }

    public override bool Update()
    {
        if (!_interactive || isHidden) return false;

        return false;
    }
}
