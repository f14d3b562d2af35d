/// <summary>
/// Declares two layer values, EFFECT and CLEAN, valued 0 and 1.
/// </summary>
public enum DrawLayer
{
	EFFECT,
	CLEAN
}
