/*
 * A text label placed by a rect relative to its parent and drawn as one textured quad. Every
 * position and size setter keeps four corner vertices in step with the absolute rect, and
 * RenderQuads sends them with the texture's UVs and tint inside a GL pass. Setting text, font or
 * size marks the label dirty; a subclass reacts through OnTextureUpdated once a new texture is
 * ready. Changing the parent moves the label between the parents' label lists and puts its depth
 * one above the parent.
 */
using UnityEngine;

public class NanoLabel : NanoObject
{
	protected bool _isDirty;
	protected string _text;
	protected Font _font;
	protected int _fontSize;
	protected PixelVect2[] _vertices;

	public NanoTexture nanoTexture;
	public bool wrap;
	public int targetWidth;

	public NanoLabel(NanoBin parent, PixelVect2 position, string text, bool wrap, int targetWidth, Font font, int fontSize)
	{
		// Returning here leaves text, vertices and rects at their defaults.
		if(parent == null)
		{
			Debug.LogWarning("NanoLabel needs a parent");
			return;
		}

		// These assignments go through the virtual setters, so the label starts dirty; in
		// NanoAtlasLabel they also raise the global atlas flag.
		this.text = text;
		this.wrap = wrap;
		this.targetWidth = targetWidth;
		this.font = font;
		this.fontSize = fontSize;

		// The default font is used only when none was passed and one exists; otherwise the font
		// stays null.
		if(this.font == null && Nano.defaultFont != null)
		{
			this.font = Nano.defaultFont;
		}

		// Corner order is 0 = (xMin, yMax), 1 = (xMin, yMin), 2 = (xMax, yMin), 3 = (xMax, yMax),
		// and RenderQuads pairs index i with uvs[i].
		_vertices = new PixelVect2[4];

		// Height starts at 0 until a texture gives the label its real size.
		_rect = new PixelRect(position.x, position.y, width, 0);
		_absoluteRect = new PixelRect(parent.absoluteX + _rect.x, parent.absoluteY + _rect.y, width, 0);

		// Setting the parent registers the label and calls SetAbsolutePosition, which fills the
		// vertices.
		this.parent = parent;
	}

	public bool isDirty
	{
		get
		{
			return _isDirty;
		}
	}

	public virtual string text
	{
		get
		{
			return _text;
		}
		set
		{
			_text = value;
			_isDirty = true;
		}
	}

	public virtual Font font
	{
		get
		{
			return _font;
		}
		set
		{
			_font = value;
			_isDirty = true;
		}
	}

	public virtual int fontSize
	{
		get
		{
			return _fontSize;
		}
		set
		{
			_fontSize = value;
			_isDirty = true;
		}
	}

	public override int absoluteX
	{
		get
		{
			return _absoluteRect.x;
		}
		set
		{
			_absoluteRect.x = value;
			// The relative x is derived again so the label keeps its offset when the parent later
			// moves.
			_rect.x = _absoluteRect.x - _parent.absoluteX;

			// Update vertices
			_vertices[0].x = _absoluteRect.xMin;
			_vertices[1].x = _absoluteRect.xMin;
			_vertices[2].x = _absoluteRect.xMax;
			_vertices[3].x = _absoluteRect.xMax;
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
			_absoluteRect.y = value;
			_rect.y = _absoluteRect.y - _parent.absoluteY;
			
			// Update vertices
			_vertices[0].y = _absoluteRect.yMax;
			_vertices[1].y = _absoluteRect.yMin;
			_vertices[2].y = _absoluteRect.yMin;
			_vertices[3].y = _absoluteRect.yMax;
		}
	}

	public override void SetAbsolutePosition(int x, int y)
	{
		_absoluteRect.SetPosition(x, y);
		if(_parent != null)
		{
			_rect.SetPosition(_absoluteRect.x - _parent.absoluteX, _absoluteRect.y - _parent.absoluteY);
		}
		else
		{
			// With no parent, the relative and absolute rects are the same.
			_rect = _absoluteRect;
		}

		// Update the vertices
		vertices[0].Set(_absoluteRect.xMin, _absoluteRect.yMax);
		vertices[1].Set(_absoluteRect.xMin, _absoluteRect.yMin);
		vertices[2].Set(_absoluteRect.xMax, _absoluteRect.yMin);
		vertices[3].Set(_absoluteRect.xMax, _absoluteRect.yMax);
	}

	public override int width
	{
		set
		{
			_rect.width = value;
			_absoluteRect.width = value;

			// Update vertices
			_vertices[2].x = _absoluteRect.xMax;
			_vertices[3].x = _absoluteRect.xMax;
		}
	}

	public override int height
	{
		set
		{
			_rect.height = value;
			_absoluteRect.height = value;
			
			// Update vertices
			_vertices[0].y = _absoluteRect.yMax;
			_vertices[3].y = _absoluteRect.yMax;
		}
	}
	
	public bool isParentAButton
	{
		get
		{
			// True for NanoButton itself and for any subclass of it.
			return _parent.GetType().IsSubclassOf(typeof(NanoButton)) || _parent.GetType() == typeof(NanoButton);
		}
	}

	public override NanoBin parent
	{
		get
		{
			return _parent;
		}
		set
		{
			if(value != null)
			{
				// The label leaves the old parent's list first so it is never listed under two
				// parents.
				if(_parent != null)
				{
					_parent.labels.Remove(this);
				}

				_parent = value;
				_parent.labels.Add(this);

				depth = value.depth + 1;

				SetAbsolutePosition(_parent.absoluteX + _rect.x, _parent.absoluteY + _rect.y);
			}
		}
	}

	public PixelVect2[] vertices
	{
		get
		{
			return _vertices;
		}
	}

	public Color tint
	{
		get
		{
			return nanoTexture.tint;
		}
		set
		{
			nanoTexture.tint = value;
		}
	}

	public virtual void OnTextureUpdated()
	{
	}

	public void RenderQuads()
	{
		// Nothing is sent to GL until the texture is ready.
		if(nanoTexture.isReady)
		{
			GL.Color(nanoTexture.tint);
			for(int i = 0; i < _vertices.Length; i++)
			{
				GL.TexCoord2(nanoTexture.uvs[i].x, nanoTexture.uvs[i].y);
				GL.Vertex3(_vertices[i].x, _vertices[i].y, 0.0f);
			}
		}
	}
}
