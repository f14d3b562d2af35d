/// <summary>
/// Drops the float's fraction toward zero, so 2.7 gives 2 and -2.7 gives -2.
/// </summary>
public static class NumberUtil
{
	public static int TruncateToInt(float value)
	{
		return (int)value;
	}
}
