/*
 * A NanoImage subclass that adds nothing and only forwards its constructor arguments.
 */
using UnityEngine;

public class NanoBox : NanoImage
{
    public NanoBox(NanoBin parent, PixelRect relativeRect, NanoStyle style) : base(parent, relativeRect, style)
    {
        
    }
}
