/*
 * Moves a first-person viewer over a Terrain. Mouse position steers yaw, pitch and camera roll,
 * and the vertical and horizontal axes drive forward and sideways motion. FixedUpdate runs input,
 * look and walk only while interactive. Wobble and Ground run every step, so the viewer always
 * bobs and stays above the terrain. Movement and the height and edge easing work per fixed step,
 * not per second.
 */
using UnityEngine;

public class UnityWalker : MonoBehaviour {
	
	private const float TARGET_GROUND_DIST = 4;
	private const float MIN_GROUND_DIST = 2;
	
	private const float TARGET_EDGE_DIST = 7;
	private const float MIN_EDGE_DIST = 5;
	
	/// <summary>
	/// Each fixed step closes 3% of the gap to a target height or edge distance.
	/// </summary>
	private const float PUSH_FACTOR = 0.03f;
	
	private const float MAX_HORIZONTAL_VIEW_PUSH_FORCE = 2.5f;
	private const float MAX_VERTICAL_VIEW_PUSH_FORCE = 1.8f;
	
	
	private const float VERTICAL_ANGLE_MAX_UP = 60;
	private const float VERTICAL_ANGLE_MAX_DOWN = 40;
	private const float VERTICAL_PUSH_BACK_ANGLE_OFFSET = 20;
	
	
	private const float SPIN_ANGLE_MAX = 10;
	
	/// <summary>
	/// Velocity rises by push minus drag times velocity and is capped at the limit. With full
	/// input, drive speed runs 0.02, then 0.039, and so on, capped at 0.13 units per step.
	/// </summary>
	private const float DRIVE_PUSH_FORCE = 0.02f;
	private const float DRIVE_DRAG = 0.05f;
	private const float DRIVE_VELOCITY_LIMIT = 0.13f;
	
	private const float SLIDE_PUSH_FORCE = 0.02f;
	private const float SLIDE_DRAG = 0.04f;
	private const float SLIDE_VELOCITY_LIMIT = 0.13f;
	
	public Camera walkerCamera;
	public bool startAsInteractive;
	
	private bool _interactive;
	private Terrain terrain;
	private float verticalPushBackMult;
	private float spinAngle;
	private float driveVel;
	private float slideVel;
	
	private Wobble1D wobbleY;
	private Wobble1D wobbleSpin;
	private float wobbleSpinOff;
	
	private Vect2 viewInput;

	void Start () {
		// The first Terrain found in the scene is used. Ground and ConstrainToBounds depend on it.
		terrain = Object.FindObjectOfType(typeof(Terrain)) as Terrain;
		
		viewInput = new Vect2();
		
		interactive = startAsInteractive;
		
		// Separate wobbles for vertical bob and camera roll, each with its own speed, range and
		// offsets.
		wobbleY = new Wobble1D();
		wobbleY.speed = 0.6f;
		wobbleY.range = 1.3f;
		wobbleY.off1 = 0.15f;
		wobbleY.off2 = 0.31f;
		wobbleY.off3 = 0.50f;
		
		wobbleSpin = new Wobble1D();
		wobbleSpin.range = 1.5f;
		wobbleSpin.speed = 1.2f;
		wobbleSpin.off1 = 0.31f;
		wobbleSpin.off2 = 0.61f;
		wobbleSpin.off3 = 1.0f;
	}
	
	public Vector3 position {
		get {
			return transform.position;	
		}
		
		set {
			transform.position = value;
			// Assigning a position runs Ground right away, so a new position is lifted or eased
			// toward its height above terrain.
			Ground();
		}
	}
	
	public Vect2 normalizedPosition {
		get {
			float xCoord = InterpolationHelper.Map(-100, 100, 0, 1, transform.position.x);
			// The z bounds are reversed relative to x, so the second coordinate runs opposite to
			// world z.
			float yCoord = InterpolationHelper.Map(100, -100, 0, 1, transform.position.z);
			return new Vect2(xCoord, yCoord);
		}
	}
	
	public Quaternion rotation {
		get {
			return transform.rotation;	
		}
		
		set {
			transform.rotation = value;	
		}
	}
	
	public bool interactive {
		get {
			return _interactive;	
		}
		
		set {
			_interactive = value;	
		}
	}

	void FixedUpdate () {
		
		if(interactive) {
			UpdateInput();
			Look();
			Walk();
		}
		
		// Wobble runs before Ground, so the bob is applied first and the height floor can still
		// override it.
		Wobble();
		Ground();
	}
	
	private void UpdateInput() {
		Rect rect = walkerCamera.pixelRect;
		
		viewInput.Set(Input.mousePosition.x, Input.mousePosition.y);
		
		// Clamps the mouse to the camera's pixel rect and makes it relative to it. It then divides
		// by the rect size and applies Scale(2) and Subtract(1).
		viewInput.Clamp(rect);
		viewInput.Subtract(rect.x, rect.y);
		viewInput.Divide(rect.width, rect.height);
		viewInput.Scale(2);
		viewInput.Subtract(1);
		
		// Squaring while keeping the sign softens small input. 0.5 becomes 0.25, and -0.5 becomes
		// -0.25.
		viewInput.x = Mathf.Pow(viewInput.x, 2) * Mathf.Sign(viewInput.x);
		viewInput.y = Mathf.Pow(viewInput.y, 2) * Mathf.Sign(viewInput.y);
	}
	
	// Walking
	
	private void Walk() {
		Drive();
		Slide();
	}
	
	// Looking
	
	private void Look() {
		HorizontalView();
		VerticalView();
		Spin();
	}
	
	private void HorizontalView() {
		float force = viewInput.x * MAX_HORIZONTAL_VIEW_PUSH_FORCE;
		transform.RotateAround(transform.position, Vector3.up, force);
	}
	
	private void VerticalView() {
		float force = viewInput.y * MAX_VERTICAL_VIEW_PUSH_FORCE;
		
		float angleRotX = transform.eulerAngles.x;
		// eulerAngles.x lies in 0..360. Values from 0 to 90 are negated, and those from 280 to 360
		// are remapped with InterpolationHelper.Map.
		if(angleRotX >= 0 && angleRotX <= 90) {
			angleRotX = -angleRotX;
		} else if(angleRotX <= 360 && angleRotX >= 280) {
			angleRotX = InterpolationHelper.Map(360, 280, 0, 90, angleRotX);
		}
		
		float nextAngle = angleRotX + force;
		// Past 40 in one direction or -20 in the other, a counter force of verticalPushBackMult
		// times 1.8 is added against the input.
		if(nextAngle > VERTICAL_ANGLE_MAX_DOWN || nextAngle < -VERTICAL_PUSH_BACK_ANGLE_OFFSET) {
			if(nextAngle > 0) {
				verticalPushBackMult = InterpolationHelper.Map(VERTICAL_ANGLE_MAX_DOWN, VERTICAL_ANGLE_MAX_UP, 0, -1, nextAngle);
			} else if(nextAngle < 0) {
				verticalPushBackMult = InterpolationHelper.Map(-VERTICAL_PUSH_BACK_ANGLE_OFFSET, -VERTICAL_ANGLE_MAX_DOWN, 0, 1, nextAngle);
			}
			
			float pushBackForce = verticalPushBackMult * MAX_VERTICAL_VIEW_PUSH_FORCE;
			
			force += pushBackForce;
		}
		
		nextAngle = angleRotX + force;
		// Hard limits. A next angle of -45 raises force by 5, so the result lands exactly at -40.
		// One above 60 is cut back to 60.
		if(nextAngle > VERTICAL_ANGLE_MAX_UP) {
			force -= (nextAngle - VERTICAL_ANGLE_MAX_UP);
		} else if(nextAngle < -VERTICAL_ANGLE_MAX_DOWN) {
			force += Mathf.Abs(nextAngle) - Mathf.Abs(VERTICAL_ANGLE_MAX_DOWN);
		}
		
		transform.Rotate(Vector3.left * force);
	}
	
	private void Spin() {
		// spinAngle closes 10% of the gap to -viewInput.x times 10 each step. With x at 0.5 the
		// target is -5, and the first step from 0 goes to -0.5.
		float angle = -viewInput.x * SPIN_ANGLE_MAX;
		float diff = angle - spinAngle;
		float speed = diff * 0.1f;
		
		spinAngle += speed;
		// The wobble offset is added on top, so the camera rolls even without input.
		walkerCamera.transform.localRotation = Quaternion.Euler(0, 0, spinAngle + wobbleSpinOff);
	}
	
	private void Drive() {
		float forces = 0;
		
		float accel = Input.GetAxis("Vertical") * DRIVE_PUSH_FORCE;
		forces += accel;
		
		float drag = -DRIVE_DRAG * driveVel;
		forces += drag;
		
		driveVel += forces;
		
		// Without this cap the drive speed would settle where push equals drag, at 0.4. Sideways
		// speed would settle at 0.5.
		if (Mathf.Abs(driveVel) > DRIVE_VELOCITY_LIMIT)
			driveVel = DRIVE_VELOCITY_LIMIT * Mathf.Sign(driveVel);
		
		// Translate is in local space, so forward follows the current yaw and pitch.
		transform.Translate(Vector3.forward * driveVel);
	}
	
	private void Slide() {
		float forces = 0;
		
		float accel = Input.GetAxis("Horizontal") * SLIDE_PUSH_FORCE;
		forces += accel;
		
		float drag = -SLIDE_DRAG * slideVel;
		forces += drag;
		
		slideVel += forces;
		
		if (Mathf.Abs(slideVel) > SLIDE_VELOCITY_LIMIT)
			slideVel = SLIDE_VELOCITY_LIMIT * Mathf.Sign(slideVel);
		
		transform.Translate(Vector3.right * slideVel);
	}
	
	private void Ground() {
		float terrainHeight = terrain.SampleHeight(transform.position);
		float minHeight = terrainHeight + MIN_GROUND_DIST;
		float targetHeight = terrainHeight + TARGET_GROUND_DIST;
		
		// Below terrain plus 2 the viewer snaps up. Otherwise it eases toward terrain plus 4. With
		// terrain at 10, a y of 13 becomes 13.03 and a y of 20 becomes 19.82.
		if(transform.position.y < minHeight) {
			transform.position = new Vector3(transform.position.x, minHeight, transform.position.z);
		} else if(transform.position.y < targetHeight) {
			
			float positionY = transform.position.y + (targetHeight - transform.position.y) * PUSH_FACTOR;
			transform.position = new Vector3(transform.position.x, positionY, transform.position.z);
		} else {
			float positionY = transform.position.y - (transform.position.y - targetHeight) * PUSH_FACTOR;
			transform.position = new Vector3(transform.position.x, positionY, transform.position.z);
		}
	}
	
	private void Wobble() {
		transform.position += Vector3.up * wobbleY.range * 0.5f * wobbleY.Delta();
		wobbleSpinOff += wobbleSpin.Delta();
	}
	
	/// <summary>
	/// Treats the terrain as square and symmetric about zero in x and z. Past halfSize minus 5 the
	/// position snaps back, and past halfSize minus 7 it eases inward. For a 1000-unit terrain, x
	/// 496 becomes 495 and x 494 becomes 493.97.
	/// </summary>
	private void ConstrainToBounds() {
		float halfSize = terrain.terrainData.size.x * 0.5f;
		float minPos = halfSize - MIN_EDGE_DIST;
		float targetPos = halfSize - TARGET_EDGE_DIST;
		
		
		if(transform.position.x > targetPos) {
			if(transform.position.x > minPos) {
				transform.position = new Vector3(minPos, transform.position.y, transform.position.z);
			} else {
				float posX = transform.position.x - (transform.position.x - targetPos) * PUSH_FACTOR;
				transform.position = new Vector3(posX, transform.position.y, transform.position.z);
			}
		} else if(transform.position.x < -targetPos) {
			if(transform.position.x < -minPos) {
				transform.position = new Vector3(-minPos, transform.position.y, transform.position.z);
			} else {
				float posX = transform.position.x + (-transform.position.x - targetPos) * PUSH_FACTOR;
				transform.position = new Vector3(posX, transform.position.y, transform.position.z);
			}
		}
		
		if(transform.position.z > targetPos) {
			if(transform.position.z > minPos) {
				transform.position = new Vector3(transform.position.x, transform.position.y, minPos);
			} else {
				float posZ = transform.position.z - (transform.position.z - targetPos) * PUSH_FACTOR;
				transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
			}
		} else if(transform.position.z < -targetPos) {
			if(transform.position.z < -minPos) {
				transform.position = new Vector3(transform.position.x, transform.position.y, -minPos);
			} else {
				float posZ = transform.position.z + (-transform.position.z - targetPos) * PUSH_FACTOR;
				transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
			}
		}
	}
	
	/// <summary>
	/// Wraps the angle by 360 once before clamping. For example -370 becomes -10, but -800 only
	/// becomes -440.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}
