/// <summary>
/// Horizontal alignment choices; FREE is declared first, so it is the default.
/// </summary>
public enum NanoHorizontalAlignment
{
	FREE,
	LEFT,
	CENTER,
	RIGHT
}
