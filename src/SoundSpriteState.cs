/// <summary>
/// Five sprite states: OUT, OVER and three SELECTED variants; OUT is default.
/// </summary>
public enum SoundSpriteState
{
	OUT,
	OVER,
	SELECTED_OUT,
	SELECTED_OVER,
	SELECTED_ACTIVE
}
