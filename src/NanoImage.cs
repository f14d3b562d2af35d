/*
 * Draws a styled rectangle whose current state picks which of the style's textures to draw, with
 * the idle texture as the fallback. Setting the style registers the image with that style,
 * rebuilds its vertices when the style is built, and files it in the atlas or non-atlas list of
 * its render bin. Moving the image shifts its cached vertices by the offset and passes the new
 * absolute position down to child bins and labels. Resizing instead rebuilds the vertices.
 * Rendering emits one GL texcoord and vertex for each index in the style's quad list.
 */
using UnityEngine;
// =============
// NanoImage
// =============
// Represents an image element in the UI
// Base NanoImage can be set as a box, and isused to render a generic texture
// NanoImages Update does nothing by default
public class NanoImage : NanoBin
{
    protected NanoStyle _style;

    protected NanoState _state;
    /// <summary>
    /// When set, the image goes in the bin's non-atlas list whatever its style says.
    /// </summary>
    private bool _antiAtlas;

    /// <summary>
    /// Multiplied by the current texture's own tint when drawing.
    /// </summary>
    public Color tint = Color.white;
    /// <summary>
    /// Empty until Rebuild runs with a built style, so moving an unbuilt image shifts nothing.
    /// </summary>
    protected PixelVect2[] _vertices = new PixelVect2[0];

    public NanoImage(NanoBin parent, PixelRect relativeRect, NanoStyle style) : base(parent, relativeRect)
    {
        // With no parent, the constructor returns before setting the style, leaving the image
        // unstyled and out of every render bin.
        if (parent == null)
        {
            Debug.LogWarning("NanoImage needs a parent");
            return;
        }
        // Goes through the property so that registration, rebuild and bin placement all happen.
        this.style = style;
    }

    public override int absoluteX
    {
        get
        {
            return _absoluteRect.x;
        }
        set
        {
            // Taken before the assignment so vertices can be shifted instead of rebuilt. Moving
            // from x 10 to 25 shifts them by 15.
            int lastOffset = value - _absoluteRect.x;
            _absoluteRect.x = value;
            if (_parent != null)
            {
                // Keeps the relative x consistent with the parent. Without a parent the whole
                // relative rect becomes the absolute one.
                _rect.x = _absoluteRect.x - _parent.absoluteX;
            }
            else
            {
                _rect = _absoluteRect;
            }
            foreach (NanoBin child in children)
            {
                // Each child keeps its own x offset, so the subtree moves rigidly.
                child.absoluteX = _absoluteRect.x + child.x;
            }
            foreach (NanoLabel label in labels)
            {
                label.absoluteX = _absoluteRect.x + label.x;
            }
            MoveVertices(lastOffset, 0);
        }
    }
    public override int absoluteY
    {
        get
        {
            return _absoluteRect.y;
        }
        set
        {
            // Same as absoluteX, applied to the y axis.
            int lastOffset = value - _absoluteRect.y;
            _absoluteRect.y = value;
            if (_parent != null)
            {
                _rect.y = _absoluteRect.y - _parent.absoluteY;
            }
            else
            {
                _rect = _absoluteRect;
            }
            foreach (NanoBin child in children)
            {
                child.absoluteY = _absoluteRect.y + child.y;
            }
            foreach (NanoLabel label in labels)
            {
                label.absoluteY = _absoluteRect.y + label.y;
            }
            MoveVertices(0, lastOffset);
        }
    }
    /// <summary>
    /// Set the image's absolute x,y pos, will move its children
    /// </summary>
    public override void SetAbsolutePosition(int x, int y)
    {
        // Moves both axes in one pass over the children and labels, and shifts the vertices by
        // both offsets at once.
        int offX = x - _absoluteRect.x;
        int offY = y - _absoluteRect.y;
        _absoluteRect.SetPosition(x, y);
        if (_parent != null)
        {
            _rect.SetPosition(_absoluteRect.x - _parent.absoluteX, _absoluteRect.y - _parent.absoluteY);
        }
        else
        {
            _rect = _absoluteRect;
        }
        foreach (NanoBin child in children)
        {
            child.SetAbsolutePosition(_absoluteRect.x + child.x, _absoluteRect.y + child.y);
        }
        foreach (NanoLabel label in labels)
        {
            label.SetAbsolutePosition(_absoluteRect.x + label.x, _absoluteRect.y + label.y);
        }
        MoveVertices(offX, offY);
    }
    /// <summary>
    /// Sets this image width, rebuilds vertices.
    /// </summary>
    public override int width
    {
        set
        {
            // Changing size cannot be done by shifting, so the vertices are rebuilt when a style
            // is present.
            _rect.width = value;
            _absoluteRect.width = value;
            if (style != null)
            {
                Rebuild();
            }
        }
    }
    /// <summary>
    /// Sets this image height, rebuilds vertices.
    /// </summary>
    public override int height
    {
        set
        {
            _rect.height = value;
            _absoluteRect.height = value;
            if (style != null)
            {
                Rebuild();
            }
        }
    }
    /// <summary>
    /// Sets image rect.
    /// </summary>
    public override void SetRect(PixelRect relativeRect)
    {
        _rect = relativeRect;
        // Reads the parent's absolute position, so a parent is required. Children and labels
        // follow the new corner.
        _absoluteRect = new PixelRect(_parent.absoluteX + relativeRect.x, _parent.absoluteY + relativeRect.y, relativeRect.width, relativeRect.height);
        foreach (NanoBin child in children)
        {
            child.SetAbsolutePosition(_absoluteRect.x + child.x, _absoluteRect.y + child.y);
        }
        foreach (NanoLabel label in labels)
        {
            label.SetAbsolutePosition(_absoluteRect.x + label.x, _absoluteRect.y + label.y);
        }
        if (style != null)
        {
            // Rebuild covers both the move and the resize, since the vertices are recomputed from
            // the new absolute rect.
            Rebuild();
        }
    }
    /// <summary>
    /// The vertices of the image.
    /// </summary>
    public PixelVect2[] vertices
    {
        get
        {
            return _vertices;
        }
    }
    /// <summary>
    /// Styles are objects which contain the textures, texture definitions
    /// and also some parameters for how the textures should be treated.
    /// </summary>
    public virtual NanoStyle style
    {
        get
        {
            return _style;
        }
        set
        {
            // A null style is ignored, and the current one stays.
            if (value != null)
            {
                if (_style != null)
                {
                    // Unregisters from the old style so it no longer counts this image among its
                    // elements.
                    _style.RemoveElement(this);
                }
                _style = value;
                _style.AddElement(this);
                // An unbuilt style leaves the vertices as they were until Rebuild is called again.
                if (_style.isBuilt)
                {
                    Rebuild();
                }
                PlaceInCorrectRenderBin();
            }
        }
    }
    /// <summary>
    /// State tells which texture to render from the element's style.
    /// </summary>
    public virtual NanoState state
    {
        get
        {
            return _state;
        }
        set
        {
            // Subclasses override this to add side effects such as label tinting.
            _state = value;
        }
    }
    /// <summary>
    /// Attaches this element to another.
    /// </summary>
    public override NanoBin parent
    {
        get
        {
            return _parent;
        }
        set
        {
            // A null parent is ignored, so this cannot detach the image.
            if (value != null)
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                _parent.children.Add(this);
                // Depth is the parent's depth plus one. Position is recomputed from the unchanged
                // relative rect before the image is filed into a bin.
                depth = value.depth + 1;
                SetAbsolutePosition(_parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y);
                PlaceInCorrectRenderBin();
            }
        }
    }
    /// <summary>
    /// Used for NanoAtlasText only.
    /// If a NanoAtlasText is set to antiAtlas,
    /// it will not use the main text atlas,
    /// but have its own texture.
    /// </summary>
    public bool antiAtlas
    {
        get
        {
            return _antiAtlas;
        }
        set
        {
            _antiAtlas = value;
            PlaceInCorrectRenderBin();
        }
    }
    private void PlaceInCorrectRenderBin()
    {
        // Removes the image from every bin first, so it is never listed twice after a style or
        // flag change.
        Nano.RemoveFromRenderBins(this);
        NanoRenderBin bin = GetRenderBin();
        if (_antiAtlas)
        {
            // Order of checks: anti-atlas goes to images, no style goes to atlasImages, an atlas
            // style goes to atlasImages, and anything else goes to images.
            bin.images.Add(this);
        }
        else if (style == null)
        {
            bin.atlasImages.Add(this);
        }
        else if (style.includedInAtlas)
        {
            bin.atlasImages.Add(this);
        }
        else
        {
            bin.images.Add(this);
        }
        // Marks the bin for re-sorting, since its lists changed.
        bin.dirtySorting = true;
    }
    /// <summary>
    /// Changes the image's state to DISABLED
    /// </summary>
    public void Disable()
    {
        // Refuses to disable unless the style has a disabled texture, so a DISABLED image has its
        // own texture to draw.
        if (style.disabled == null)
        {
            Debug.LogWarning("The style attached to this NanoImage has no diabled NanoTexture. Disable canceled.");
            return;
        }
        if (!style.disabled.hasTexture)
        {
            Debug.LogWarning("The style attached to this NanoImage has no diabled Texture. Disable canceled.");
            return;
        }
        state = NanoState.DISABLED;
    }
    /// <summary>
    /// Changes the image's state to IDLE
    /// </summary>
    public void Enable()
    {
        // Sets IDLE unconditionally, even if the image was not disabled.
        state = NanoState.IDLE;
    }
    /// <summary>
    /// Renders image quads
    /// </summary>
    public void RenderQuads()
    {
        if (style != null)
        {
            RenderQuadsWithTexture(GetCurrentNanoTexture());
        }
    }
    /// <summary>
    /// Returns the NanoTexture that shoud be currently rendered.
    /// </summary>
    public NanoTexture GetCurrentNanoTexture()
    {
        if (style != null)
        {
            // Each state returns its own texture if that texture exists. Otherwise control falls
            // through to the idle fallback. For example, ACTIVE_EXCITED with no activeExcited
            // texture draws idle, not active.
            switch (_state)
            {
                case (NanoState.IDLE):
                    if (style.idle != null)
                    {
                        if (style.idle.hasTexture)
                        {
                            return style.idle;
                        }
                    }
                    break;
                case (NanoState.EXCITED):
                    if (style.excited != null)
                    {
                        if (style.excited.hasTexture)
                        {
                            return style.excited;
                        }
                    }
                    break;
                case (NanoState.DISABLED):
                    if (style.disabled != null)
                    {
                        if (style.disabled.hasTexture)
                        {
                            return style.disabled;
                        }
                    }
                    break;
                case (NanoState.ACTIVE):
                    if (style.active != null)
                    {
                        if (style.active.hasTexture)
                        {
                            return style.active;
                        }
                    }
                    break;
                case (NanoState.PRESSED):
                    if (style.pressed != null)
                    {
                        if (style.pressed.hasTexture)
                        {
                            return style.pressed;
                        }
                    }
                    break;
                case (NanoState.ACTIVE_EXCITED):
                    if (style.activeExcited != null)
                    {
                        if (style.activeExcited.hasTexture)
                        {
                            return style.activeExcited;
                        }
                    }
                    break;
                case (NanoState.ACTIVE_PRESSED):
                    if (style.activePressed != null)
                    {
                        if (style.activePressed.hasTexture)
                        {
                            return style.activePressed;
                        }
                    }
                    break;
            }
            if (style.idle != null)
            {
                if (style.idle.hasTexture)
                {
                    return style.idle;
                }
            }
        }
        // Reached when there is no style, or the idle texture is missing as well.
        return null;
    }
    /// <summary>
    /// Moves the vertices.
    /// </summary>
    public void MoveVertices(int xOff, int yOff)
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i].Add(xOff, yOff);
        }
    }
    /// <summary>
    /// In case the image root style has been modified,
    /// this method can be called to reflect all the changes
    /// to the image.
    /// </summary>
    public void Rebuild()
    {
        if (_style.isBuilt)
        {
            // Recomputes the vertices from the style's transform of the absolute rect, replacing
            // any earlier shifted positions.
            _vertices = style.GetTransformedVertices(_absoluteRect);
        }
    }
    /// <summary>
    /// Renders the quads using the designated texture.
    /// </summary>
    public void RenderQuadsWithTexture(NanoTexture texture)
    {
        if (_style.isBuilt)
        {
            // Emits GL immediate-mode calls, so it must run between the caller's GL.Begin and
            // GL.End. It reads texture.tint, so it needs a non-null texture.
            GL.Color(tint * texture.tint);
            // An atlas style drawn by an anti-atlas image uses the style's normalizedUVs instead
            // of the texture's atlas UVs, since the image is drawn outside the atlas.
            if (_style.includedInAtlas && _antiAtlas)
            {
                for (int i = 0; i < style.quads.Length; i++)
                {
                    // Each quad entry is a vertex index used for both the UV and the vertex
                    // arrays, so the two arrays must share the same indexing.
                    GL.TexCoord2(_style.normalizedUVs[_style.quads[i]].x, _style.normalizedUVs[_style.quads[i]].y);
                    GL.Vertex3(_vertices[_style.quads[i]].x, _vertices[_style.quads[i]].y, 0);
                }
            }
            else
            {
                for (int i = 0; i < style.quads.Length; i++)
                {
                    // The usual path takes UVs from the chosen state texture.
                    GL.TexCoord2(texture.uvs[_style.quads[i]].x, texture.uvs[_style.quads[i]].y);
                    GL.Vertex3(_vertices[_style.quads[i]].x, _vertices[_style.quads[i]].y, 0);
                }
            }
        }
    }
}
