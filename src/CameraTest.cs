/*
 * Stacks 100 child cameras that render no layers and clear only depth, each at a higher depth than
 * the last.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour
{
	void Start () 
	{
		int amount = 100;
		for (int i = 0; i < amount; i++) {
			GameObject child = new GameObject ("camera_" + i);
			child.transform.parent = transform;
			Camera c = child.AddComponent <Camera>();
			c.cullingMask = 0;
			c.clearFlags = CameraClearFlags.Depth;
			c.depth = i;
		}
	}
}
