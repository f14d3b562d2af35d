/// <summary>
/// Three map tool choices, EDIT, ROTATE and MOVE_TO; EDIT is default.
/// </summary>
public enum StudioMapTool
{
	EDIT,
	ROTATE,
	MOVE_TO
}
