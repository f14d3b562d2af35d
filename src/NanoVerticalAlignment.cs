/// <summary>
/// Vertical alignment choices; FREE is declared first, so it is the default.
/// </summary>
public enum NanoVerticalAlignment
{
	FREE,
	TOP,
	MIDDLE,
	BOTTOM
}
