using UnityEngine;

/// <summary>
/// One brush tool of a painting inspector, keeping its own size, opacity and colour. Its label is
/// shown while it is the inspector's tool.
/// </summary>
public class PaintTool {
	public Painter.Tool type;
	public NanoLabel label;
	public float size;
	public float opacity;
	public Color color = Color.white;

	private MapInspector inspector;

	public PaintTool(MapInspector inspector, Painter.Tool type, NanoBin parent, string label, Font font) {
		this.inspector = inspector;
		this.type = type;
		this.label = Nano.AtlasLabel(parent, label, font);
		this.label.Hide();
	}

	public void OnActivation() {
		inspector.ActivatePaintTool(this);
		label.Show();
	}
}
