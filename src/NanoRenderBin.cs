/*
 * Per-window container for the things to draw: atlas and non-atlas images and labels, fake objects
 * and nested bins. The lists are public and are filled from outside, as NanoDynamicLabel does with
 * labels.
 */
using System.Collections.Generic;

public class NanoRenderBin 
{
	public bool dirtySorting;

	public NanoWindow window;
	public List<NanoImage> atlasImages;
	public List<NanoLabel> atlasLabels;
	public List<NanoImage> images;
	public List<NanoLabel> labels;
	public List<NanoFakeObject> fakeObjects;
	public List<NanoBin> bins;
	
	public NanoRenderBin (NanoWindow window) {
		this.window = window;
		atlasImages = new List<NanoImage> ();
		atlasLabels = new List<NanoLabel> ();
		images = new List<NanoImage> ();
		labels = new List<NanoLabel> ();
		fakeObjects = new List<NanoFakeObject> ();
		bins = new List<NanoBin> ();
	}

	/// <summary>
	/// Sorts images, atlas images and fake objects by ascending depth, then clears dirtySorting;
	/// labels and bins keep their insertion order.
	/// </summary>
	public void UpdateDepthSorting () {
		atlasImages.Sort ((NanoImage i1, NanoImage i2) => i1.depth.CompareTo (i2.depth));
		images.Sort ((NanoImage i1, NanoImage i2) => i1.depth.CompareTo (i2.depth));
		fakeObjects.Sort ((NanoFakeObject i1, NanoFakeObject i2) => i1.depth.CompareTo (i2.depth));
		
		dirtySorting = false;
	}
}
