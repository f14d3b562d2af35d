using UnityEngine;

public partial class FieldBoxMenu
{
	/// <summary>
	/// Focus camera pose for a box: looks down at the box and at the first lines of the description
	/// to its right; from there the camera may scroll toward the viewer to read the rest.
	/// </summary>
	void GetCameraTransformFor (FieldBoxPart part, out Vector3 position, out Quaternion rotation)
	{
		// From the box's left edge to the end of the description's lines, with some padding.
		float viewableWidth = BOX_SIZE * 5f;
		
		// The description starts level with the box's far edge and runs toward -z.
		Vector3 target = part.focusedPosition + new Vector3(BOX_SIZE * 1.8f, 0f, -BOX_SIZE);
		
		float camAngle = -60 * Mathf.Deg2Rad;
		Vector3 camDirection = new Vector3(	0,
											Mathf.Sin(camAngle),
											Mathf.Cos(camAngle));
		
		float camDistance = GetCameraDistanceFor(cam.fieldOfView * Mathf.Deg2Rad, camAngle, viewableWidth);
		
		position = target - camDirection * camDistance;
		rotation = Quaternion.LookRotation(camDirection);
	}
}
