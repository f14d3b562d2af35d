/// <summary>
/// Declares two draw modes, CORNER and CENTER, valued 0 and 1.
/// </summary>
public enum DrawMode
{
	CORNER,
	CENTER
}
