/*
 * Keeps this object on the walker's pose every frame. While drag mode is on and the studio is not
 * fullscreen, the user can drag the walker across the map. A left press inside the map starts a
 * drag; each frame the walker then eases toward the terrain point under the cursor, 3.5 units up,
 * and turns toward it horizontally. Releasing the button ends the drag.
 */
using UnityEngine;

public class WalkerGUI : MonoBehaviour
{	
	public Transform walkerTransform;
	public Camera mapCamera;

	private StudioMap editor;

	private bool _isDragged;
	private bool _inDragMode;

	public bool isDragged
	{
		get { return _isDragged; }
	}

	public bool inDragMode
	{
		get { return _inDragMode; }
		// Turning drag mode off also ends any drag in progress.
		set { _inDragMode = value; if(!_inDragMode) _isDragged = false; }
	}

	// metoder -------------------------------------------------

	private void Start()
	{
		editor = FindObjectOfType(typeof(StudioMap)) as StudioMap;
	}

	private void Update()
	{
		transform.position = walkerTransform.position;
		transform.rotation = walkerTransform.rotation;
		
		if(_inDragMode && !StudioManager.studio.fullscreen)
			UpdateDragInteraction();
	}

	private void UpdateDragInteraction()
	{
		if(_isDragged)
		{
			Vector3 destination = editor.Screen2TerrainPosition(new Vect2(Input.mousePosition)) + Vector3.up * 3.5f;
			// Lerp with 2×deltaTime moves about that fraction of the remaining distance per frame,
			// so the walker slows as it nears the cursor.
			StudioManager.walker.position = Vector3.Lerp(StudioManager.walker.position, destination, 2.0f * Time.deltaTime);
			
			Vector3 direction = destination - StudioManager.walker.position;
			direction.y = 0.0f;
			Quaternion rotation = Quaternion.LookRotation(direction);
			StudioManager.walker.rotation = Quaternion.Slerp(StudioManager.walker.rotation, rotation, 4.0f * Time.deltaTime);
			
			if(Input.GetMouseButtonUp(0))
				_isDragged = false;
		}
		else
		if( Input.GetMouseButtonDown(0) && StudioManager.studio.mouseInsideMap )
		{
			_isDragged = true;
		}
	}
}
