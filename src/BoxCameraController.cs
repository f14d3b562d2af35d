/*
 * Moves the camera along X or Z, as chosen by dragDirection, while the pointer drags across the
 * floor collider. The floor press, drag and release calls switch the drag state and pass each
 * event on to the menu. Update samples the floor hit under the pointer on every dragging frame and
 * keeps the last three hits. On release StartGlide turns recent hit steps into a velocity that
 * Update applies and decays, and a camera beyond its constraint bounds is pulled back. Nothing
 * moves by itself while the menu is tweening.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class BoxCameraController : MonoBehaviour {
	private const float ELASTIC_DURATION_MULT = 10;
	private const float GLIDE_DURATION_MULT = 5;

	public enum Direction { FORWARD, RIGHT };

	public Direction dragDirection = Direction.RIGHT;
	public float backButtonAlpha = 1;

	private bool _isDragging = false;
	public bool isDragging { get { return _isDragging; } }

	private FieldBoxMenu menu;
	private Collider floorCollider;
	private Vector3 newFloorRayHitPosition;
	private Vector3 lastFloorRayHitPosition;
	private Vector3 beforeLastFloorRayHitPosition;

	[HideInInspector]
	public float constraintXMin;

	[HideInInspector]
	public float constraintXMax;

	[HideInInspector]
	public float constraintZMin;

	[HideInInspector]
	public float constraintZMax;

	private Vector3 velocity;

	/// <summary>
	/// Start expects one FieldBoxMenu and one Floor3DButton with a Collider in the scene; that
	/// collider is the only surface GetFloorMouseHit casts against.
	/// </summary>
	void Start () {
		menu = FindObjectOfType(typeof(FieldBoxMenu)) as FieldBoxMenu;
		floorCollider = (FindObjectOfType(typeof(Floor3DButton)) as MonoBehaviour).GetComponent<Collider>();
	}
	
	void Update() {
		if(!_isDragging && !menu.isTweening) {
			if(velocity != Vector3.zero) {
				transform.position += velocity;
				// Each frame the velocity loses deltaTime times 5 of itself, so at 0.02 seconds
				// per frame it shrinks by 10 percent.
				velocity -= velocity * Time.deltaTime * GLIDE_DURATION_MULT;
			}

			if(dragDirection == Direction.RIGHT) {
				// The pull-back moves a share of the overshoot each frame: 2 units below
				// constraintXMin at 0.02 seconds per frame moves 2 * 0.02 * 10 = 0.4 units back,
				// so it slows as the gap closes.
				if(transform.position.x < constraintXMin) {
					float value = constraintXMin - transform.position.x;
					transform.position += Vector3.right * value * Time.deltaTime * ELASTIC_DURATION_MULT;
				}
				else if(transform.position.x > constraintXMax) {
					float value = transform.position.x - constraintXMax;
					transform.position -= Vector3.right * value * Time.deltaTime * ELASTIC_DURATION_MULT;
				}
			}
			else {
				if(transform.position.z < constraintZMin) {
					float value = constraintZMin - transform.position.z;
					transform.position += Vector3.forward * value * Time.deltaTime * ELASTIC_DURATION_MULT;
				}
				else if(transform.position.z > constraintZMax) {
					float value = transform.position.z - constraintZMax;
					transform.position -= Vector3.forward * value * Time.deltaTime * ELASTIC_DURATION_MULT;
				}

				// backButtonAlpha is 1 while z is at or above constraintZMin and falls to 0 once z
				// is 0.2 below it; 0.1 below gives 0.5.
				backButtonAlpha = Mathf.InverseLerp(0.2f, 0, constraintZMin - transform.position.z);
			}
		}

		if(_isDragging) {
			beforeLastFloorRayHitPosition = lastFloorRayHitPosition;
			lastFloorRayHitPosition = newFloorRayHitPosition;
			newFloorRayHitPosition = GetFloorMouseHit();
		}
	}

	public void EnableDragInteraction() {
		floorCollider.enabled = true;
	}

	public void DisableDragInteraction() {
		floorCollider.enabled = false;
	}

	public void OnFloorDown() {
		if(menu.isTweening)
			return;

		velocity = Vector3.zero;

		_isDragging = true;

		newFloorRayHitPosition = GetFloorMouseHit();
		// All three samples start at the press point, so the first glide steps are zero rather
		// than left over from an earlier drag.
		lastFloorRayHitPosition = newFloorRayHitPosition;
		beforeLastFloorRayHitPosition = lastFloorRayHitPosition;

		menu.OnFloorDown();
	}

	public void OnFloorUp() {
		if(!_isDragging)
			return;
		if(menu.isTweening)
			return;

		_isDragging = false;
		menu.OnFloorUp();
	}

	public void OnFloorDrag() {
		if(!_isDragging)
			return;
		if(menu.isTweening)
			return;

		// Reaching the one-pixel screen border ends the drag as if the pointer were released, with
		// a glide.
		if(Nano.mouse.x >= Nano.width - 1 || Nano.mouse.x <= 0 || Nano.mouse.y >= Nano.height - 1 || Nano.mouse.y <= 0) {
			StartGlide();
			OnFloorUp();
		}

		if(dragDirection == Direction.RIGHT) {
			float value = newFloorRayHitPosition.x - lastFloorRayHitPosition.x;
			float x = transform.position.x - value;
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
			// The camera moves against the hit step, and taking the same step off the newest hit
			// accounts for that move: with the pointer held still, the next fresh hit lands on
			// this adjusted point, so the next step is zero.
			newFloorRayHitPosition.x -= value;
		}
		else {
			float value = newFloorRayHitPosition.z - lastFloorRayHitPosition.z;
			float z = transform.position.z - value;
			transform.position = new Vector3(transform.position.x, transform.position.y, z);
			newFloorRayHitPosition.z -= value;

			backButtonAlpha = Mathf.InverseLerp(0.2f, 0, constraintZMin - transform.position.z);
		}
	}

	private Vector3 GetFloorMouseHit() {
		RaycastHit hit;
		Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

		if(floorCollider.Raycast(ray, out hit, 100)) {
			return hit.point;
		}
		else
			Debug.LogWarning("ray did not hit the floor");

		// A miss keeps the last hit, so the drag does not move on it.
		return newFloorRayHitPosition;
	}

	public void StartGlide() {
		if(dragDirection == Direction.RIGHT) {
			// Averages the last two hit steps and negates the result, because the camera moves
			// opposite the pointer: steps of 0.4 and 0.2 give a velocity of -0.3 on x.
			float moveDelta = (newFloorRayHitPosition.x - lastFloorRayHitPosition.x + (lastFloorRayHitPosition.x - beforeLastFloorRayHitPosition.x)) * 0.5f;

			velocity = new Vector3(-moveDelta, 0, 0);
		}
		else {
			float moveDelta = (newFloorRayHitPosition.z - lastFloorRayHitPosition.z + (lastFloorRayHitPosition.z - beforeLastFloorRayHitPosition.z)) * 0.5f;

			velocity = new Vector3(0, 0, -moveDelta);
		}
	}

	public void StopGlide() {
		velocity = Vector3.zero;
	}
}
