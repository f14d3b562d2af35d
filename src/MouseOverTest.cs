/*
 * Logs the elapsed game time on each frame the pointer stays over this object's collider.
 */
using UnityEngine;

public class MouseOverTest : MonoBehaviour {
	private void OnMouseOver() {
		Debug.Log("time: "+Time.time);
	}
}
