using UnityEngine;

/// <summary>
/// Moves the object over the PatchTerrain found in the scene. All motion runs in FixedUpdate, so
/// every drag, push and easing factor below applies per physics step, not per second.
/// </summary>
public class Walker : MonoBehaviour
{

	public const float TARGET_GROUND_DIST = 3.5f; // the target distance above ground the walker will try to maintain
	
	private const float MIN_GROUND_DIST = 1.5f; // bottom limit of the walker's height above ground
	
	private const float TARGET_EDGE_DIST = 7f; // the target distance from the map edge
	private const float MIN_EDGE_DIST = 5f; // bottom limit of the walker's distance from the edge
	
	/// <summary>
	/// Fraction of the remaining gap closed each fixed step when easing toward the target height or
	/// back inside the edge band. Example: being 2 units off target closes 0.06 in one step.
	/// </summary>
	private const float PUSH_FACTOR = 0.03f;
	
	private const float MAX_HORIZONTAL_VIEW_PUSH_FORCE = 2.5f; // push force from view movement
	
	private const float MAX_VERTICAL_VIEW_PUSH_FORCE = 1.8f; // same as above
	
	private const float VERTICAL_ANGLE_MAX_UP = 60f; // vertical look bounds
	private const float VERTICAL_ANGLE_MAX_DOWN = 40f;
	
	private const float VERTICAL_PUSH_BACK_ANGLE_OFFSET = 20f; // this degree measure is an absolute amount not regarding up/down
	
	private const float SPIN_ANGLE_MAX = 10f; // max angle for spinning the camera on it's z axis
	
	/// <summary>
	/// With the axis held at 1, velocity settles where push equals drag: 0.004 / 0.05 = 0.08 per
	/// step, below the 0.13 cap.
	/// </summary>
	private const float DRIVE_PUSH_FORCE = 0.004f; // the force that moves the walker forward when walking
	private const float DRIVE_DRAG = 0.05f; // the oposing ratio of velocity the drive uses to slow down to a stop
	private const float DRIVE_VELOCITY_LIMIT = 0.13f; // hard cap to velocity forward/backwards
	
	/// <summary>
	/// With the axis held at 1, slide settles at 0.004 / 0.04 = 0.1 per step.
	/// </summary>
	private const float SLIDE_PUSH_FORCE = 0.004f; // the force that slides the walker left/right
	private const float SLIDE_DRAG = 0.04f; // the oposing ratio of velocity the slide uses to slow down to a stop
	private const float SLIDE_VELOCITY_LIMIT = 0.13f; // hard cap to velocity left/right

	public Camera walkerCamera;
	
	public bool startAsInteractive = false;

	public bool interactive
	{
		get { return _interactive; }
		set { _interactive = value;	}
	}
	
	private bool _interactive;
	
	private PatchTerrain terrain;
	
	private float boostMult = 1f;

	private float verticalPushBackMult = 0f;
	private float spinAngle = 0f;
	
	private float driveVel = 0f;
	private float slideVel = 0f;

	private Wobble1D wobbleY;
	private Wobble1D wobbleSpin;
	private float wobbleSpinOff = 0f;
	
	private Vect2 viewInput;

	public Vector3 position
	{
		get { return transform.position;}
		// Runs Ground at once, so a moved walker is never left below the minimum height.
		set { transform.position = value; Ground();}
	}
	
	public Vect2 normalizedPosition
	{
		// The ±100 range maps x and z onto 0..1, with z reversed so 0 is at z = 100. Example: x =
		// -50, z = 50 gives (0.25, 0.25).
		get { return new Vect2( InterpolationHelper.Map(-100,100,0,1, transform.position.x), InterpolationHelper.Map(100,-100,0,1, transform.position.z) ); }
		// The setter places the walker directly at the target height over the sampled ground
		// instead of easing it there.
		set { float px = Mathf.Lerp(-100,100, value.x); float pz = Mathf.Lerp(100,-100, value.y); float py = terrain.SampleHeight(new Vector3(px,0,pz)) + TARGET_GROUND_DIST; transform.position = new Vector3(px,py,pz);}
	}
	
	public Quaternion rotation
	{
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	// Use this for initialization
	void Start ()
	{
			// Ground and ConstrainToBounds dereference terrain every step, so a PatchTerrain must
			// exist in the scene when this runs.
			terrain = FindObjectOfType(typeof(PatchTerrain)) as PatchTerrain;		
			viewInput = new Vect2 (); 
			interactive = startAsInteractive;
			
			wobbleY = new Wobble1D();
			wobbleY.speed = 0.6f;
			wobbleY.range = 3f;
			wobbleY.off1 = 0.15f;
			wobbleY.off2 = 0.31f;
			wobbleY.off3 = 0.50f;
			wobbleSpin = new Wobble1D();
			wobbleSpin.range = 1.5f;
			wobbleSpin.speed = 1.2f;
			wobbleSpin.off1 = 0.31f;
			wobbleSpin.off2 = 0.61f;
			wobbleSpin.off3 = 1.00f;
			
			//Bind boost key
			Nano.BindKeyEvent(KeyCode.LeftShift, OnBoostKey);
				
	}

	// We will have to update at a fixed update because the physics are all deterministic steps
	void FixedUpdate ()
	{
		if(interactive)
		{
			UpdateInput();
			Look();
			Walk();
		}
		// Wobble, grounding and bounds run even when not interactive. Ground comes after movement
		// and wobble, so the height correction covers this step's whole displacement. Bounds are
		// applied last.
		Wobble();
		Ground();
		ConstrainToBounds();
	}
	
	// normalize the mouse position and push it through a power curve to make the center area of the screen less senstitive
	private void UpdateInput()
	{

		Rect r = walkerCamera.pixelRect;

		viewInput.Set(Input.mousePosition.x, Input.mousePosition.y);
		// Clamped to the camera rect, then mapped to -1..1 on each axis.
		viewInput.Clamp(r);
		viewInput.Subtract(r.x, r.y);
		viewInput.Divide(r.width, r.height);
		viewInput.Scale(2f);
		viewInput.Subtract(1);
		// Squaring with the sign kept flattens the centre: 0.5 becomes 0.25 and -0.5 becomes
		// -0.25, while ±1 stays ±1.
		viewInput.x = Mathf.Pow(viewInput.x,2) * Mathf.Sign(viewInput.x);
		viewInput.y = Mathf.Pow(viewInput.y,2) * Mathf.Sign(viewInput.y);
	}
	
	private void Walk()
	{			
		Drive();
		Slide();

    }
	
	private void Look()
	{
		HorizontalView();
		VerticalView();
		Spin ();
	}

	
	// Rotate around the up vector when the mouse is on either wide of the screen
    private void HorizontalView()
    {
		float force = viewInput.x * MAX_HORIZONTAL_VIEW_PUSH_FORCE;
		transform.RotateAround(transform.position, Vector3.up, force);
	}
	
	//Rotate around the left vector when the mouse is at the top or bottom of the screen
    private void VerticalView()
    {
		float force = viewInput.y * MAX_VERTICAL_VIEW_PUSH_FORCE;
		// eulerAngles.x runs 0..360. It is turned into a signed pitch where looking down is
		// negative and looking up is positive, matching the sign of force applied about
		// Vector3.left.
		float pitchAngle = transform.eulerAngles.x;
		
		if(pitchAngle >= 0 && pitchAngle <= 90)
		{
			pitchAngle = -pitchAngle;
		}
		else if(pitchAngle <= 360 && pitchAngle >= 280)
		{
			pitchAngle = InterpolationHelper.Map(360,280,0,90, pitchAngle);
		}
		float newAngle = pitchAngle + force;
		
		// Past 40 up or 20 down, a counter force grows from zero and equals the full view force at
		// 60 up and 40 down. Example: pitch 50 with force 1.8 gives 51.8, a multiplier near -0.59
		// and a net force near 0.74.
		if(newAngle > VERTICAL_ANGLE_MAX_DOWN || newAngle < (-VERTICAL_ANGLE_MAX_DOWN/2f))
		{
			if(newAngle > 0)
			{
				verticalPushBackMult = InterpolationHelper.Map(VERTICAL_ANGLE_MAX_DOWN, VERTICAL_ANGLE_MAX_UP, 0, -1, newAngle);
			}
			else if(newAngle < 0)
			{
				verticalPushBackMult = InterpolationHelper.Map(-(VERTICAL_ANGLE_MAX_DOWN/2f), -VERTICAL_ANGLE_MAX_DOWN, 0, 1, newAngle);
			}
			
			float pushBack = verticalPushBackMult * MAX_VERTICAL_VIEW_PUSH_FORCE;
			force += pushBack;
		}
		// The hard limit then trims force so this step's target pitch lands at most at 60 up or 40
		// down.
		newAngle = pitchAngle + force;
		if(newAngle > VERTICAL_ANGLE_MAX_UP)
		{
			force -= (newAngle - VERTICAL_ANGLE_MAX_UP);
		}
		else if(newAngle < -VERTICAL_ANGLE_MAX_DOWN)
		{
			force += Mathf.Abs(newAngle) - Mathf.Abs(VERTICAL_ANGLE_MAX_DOWN);
		}

		transform.Rotate(Vector3.left * force);
	}
	
	private void Spin()
	{
		// Eases the roll toward up to 10 degrees against the horizontal input, closing 10% of the
		// gap each step. Example: a target of 10 from 0 gives 1, then 1.9.
		float newAngle = -viewInput.x * SPIN_ANGLE_MAX;
		float angle = newAngle - spinAngle;
		float mult = angle * 0.1f;
		spinAngle += mult;
		walkerCamera.transform.localRotation = Quaternion.Euler(0,0, spinAngle + wobbleSpinOff);
	}
	
	private void Drive()
	{
		//compute acceleration
		float acceleration = 0;
		
		//user input force
		float userForce = Input.GetAxis("Vertical") * DRIVE_PUSH_FORCE;
		acceleration += userForce;
		
		float drag = -(DRIVE_DRAG * driveVel);
		
		acceleration += drag;
	
		// calculate velocity
		driveVel = driveVel + acceleration;
			
		//cap velocity
		if(Mathf.Abs(driveVel) > DRIVE_VELOCITY_LIMIT)
		{
			driveVel = DRIVE_VELOCITY_LIMIT * Mathf.Sign(driveVel);
		}
		
		//apply velocity to position
		transform.Translate(Vector3.forward * driveVel * boostMult);			
	}
	
	private void Slide()
	{
		//compute acceleration
		float acceleration = 0;
		
		//user input force
		float userForce = Input.GetAxis("Horizontal") * SLIDE_PUSH_FORCE;
		acceleration += userForce;
		
		float drag = -(SLIDE_DRAG * slideVel);
		
		acceleration += drag;
	
		// calculate velocity
		slideVel += acceleration;
			
		//cap velocity
		if(Mathf.Abs(slideVel) > SLIDE_VELOCITY_LIMIT)
		{
			slideVel = SLIDE_VELOCITY_LIMIT * Mathf.Sign(slideVel);
		}
		
		//apply velocity to position			
		transform.Translate(Vector3.right * slideVel * boostMult);
	}
	
	// make sure the walker is on the ground
	private void Ground()
	{
		float groundHeight = terrain.Ground(transform.position).y;
		
		// Below the minimum the height is snapped. Otherwise it eases by PUSH_FACTOR toward the
		// target from either side. Example: with ground at 10 and height 20, the target is 13.5
		// and the next height is 20 - 6.5 * 0.03 = 19.805.
		float minGround = groundHeight + MIN_GROUND_DIST;
		float targetGround= groundHeight + TARGET_GROUND_DIST;
		
		if(transform.position.y < minGround)
		{
			transform.position = new Vector3(transform.position.x, minGround, transform.position.z);
		}
		else if(transform.position.y < targetGround)
		{
			float newPos = transform.position.y + ((targetGround - transform.position.y) * PUSH_FACTOR);
			transform.position = new Vector3(transform.position.x, newPos, transform.position.z);
		}
		else
		{
			float newPos = transform.position.y - ((transform.position.y - targetGround) * PUSH_FACTOR);
			transform.position = new Vector3(transform.position.x, newPos, transform.position.z);
		}
	}
	
	// Just change the height of the walker based on the sin waves
	private void Wobble()
	{		if(wobbleY == null)
			Debug.LogError("wobbleY is null!");
		
		if(transform == null)
			Debug.LogError("transform is null!");
		
		// Adds a per-step delta rather than setting an absolute offset, so Ground's easing acts on
		// the sum. Spin reads wobbleSpinOff on the next step.
		transform.position += (Vector3.up * wobbleY.Delta());
		wobbleSpinOff += wobbleSpin.Delta();
	}
	
	// make sure the walker is in bounds
	private void ConstrainToBounds()
	{
		// Assumes the terrain is centred on the origin. Example: size 200 gives a soft band from
		// 93 to 95 on each axis, eased back inward, and a hard wall at 95.
		float halfSize = terrain.size * 0.5f;
		float minEdge = halfSize - MIN_EDGE_DIST;
		float targetEdge = halfSize - TARGET_EDGE_DIST;
		
		//x
		if(transform.position.x > targetEdge)
		{
			if(transform.position.x > minEdge)
			{
				transform.position = new Vector3(minEdge, transform.position.y, transform.position.z);
			}
			else
			{
				float newPos = transform.position.x - ((transform.position.x - targetEdge) * PUSH_FACTOR);
				transform.position = new Vector3(newPos, transform.position.y, transform.position.z);
			}
		}
		else if(transform.position.x < -targetEdge)
		{
			if(transform.position.x < -minEdge)
			{
				transform.position = new Vector3(-minEdge, transform.position.y, transform.position.z);
			}
			else
			{
				float newPos = transform.position.x + ((-transform.position.x - targetEdge) * PUSH_FACTOR);
				transform.position = new Vector3(newPos, transform.position.y, transform.position.z);
			}
		}
		//z
		if(transform.position.z > targetEdge)
		{
			if(transform.position.z > minEdge)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, minEdge);
			}
			else
			{
				float newPos = transform.position.z - ((transform.position.z - targetEdge) * PUSH_FACTOR);
				transform.position = new Vector3(transform.position.x, transform.position.y, newPos);
			}
		}
		else if(transform.position.z < -targetEdge)
		{
			if(transform.position.z < -minEdge)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, -minEdge);
			}
			else
			{
				float newPos = transform.position.z + ((-transform.position.z - targetEdge) * PUSH_FACTOR);
				transform.position = new Vector3(transform.position.x, transform.position.y, newPos);
			}
		}
	}
	
	 /// <summary>
	 /// Wraps only once, so angles beyond ±720 are still out of range before the clamp.
	 /// </summary>
	 public static float ClampAngle(float angle, float min, float max) {
         if (angle < -360F)
             angle += 360F;
         if (angle > 360F)
             angle -= 360F;
         return Mathf.Clamp(angle, min, max);
     }
	
	private void OnBoostKey(bool on)
	{
		// Bound to LeftShift in Start. While on, it doubles both drive and slide translation.
		if(on)
		{
			boostMult = 2f;
		}
		else
		{
			boostMult = 1f;
		}
	}
}
