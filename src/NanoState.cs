/// <summary>
/// Seven states: three plain, three ACTIVE variants, plus DISABLED; IDLE is default.
/// </summary>
public enum NanoState
{
	IDLE,
	EXCITED,
	PRESSED,

	ACTIVE,
	ACTIVE_EXCITED,
	ACTIVE_PRESSED,

	DISABLED
}
