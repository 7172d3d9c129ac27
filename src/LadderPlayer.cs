using UnityEngine;

[RequireComponent(typeof(CharacterController))]

// This script can be used as attached to a CharacterController
// for the GameObject to climb ladders
// 
// A ladder is an object with the tag "Ladder" that contains a collider
// that is NOT solid (trigger enabled)

public class LadderPlayer : MonoBehaviour
{

	// the speed the player will climb at
	public float climbSpeed = 6.0f;

	// the climb down threshold, the camera can be faced directly down before
	// the player stops climbing down the ladder
	public float climbDownThreshold = -0.4f;

	// the ladder the player is attached to
	private Ladder currentLadder;

	private bool latchedToLadder;
	private bool inLandingPad;

	// normalized, scaled player movement direction
	private Vector3 climbDirection = Vector3.zero;
	private Vector3 lateralMove = Vector3.zero;

	// the actual climb direction, combining the player movement
	// and the rotated climb direction
	private Vector3 ladderMovement = Vector3.zero;

	// camera object is needed to check camera position
	private GameObject mainCamera;

	// cached character controller, made easily accessible simply because
	// it's usefull to have a reference rather than using GetComponent() every frame
	private CharacterController controller;

	private bool trigger = false;

	void Start()
	{
		mainCamera = Camera.main.gameObject;
		controller = GetComponent<CharacterController>();
	}

	/// <summary>
	/// Leaving the latched ladder's trigger unlatches. Any trigger tagged "Ladder" that is not the
	/// current one is ignored.
	/// </summary>
	void OnTriggerExit( Collider other )
	{
		if( other.tag == "Ladder" )
		{
			if (trigger && other.gameObject == currentLadder.gameObject)
			{
				UnlatchLadder();

			}
		}
	}

	public void LatchLadder( Ladder latchedLadder )
	{
		// note the current ladder so we can get specific settings 
		// and reference the climb direction
		currentLadder = latchedLadder;
		latchedToLadder = true;
		
		// cache the ladder climb direction queried from the ladder object
		climbDirection = currentLadder.ClimbDirection();

		// RequireReceiver logs an error if no script on this object handles OnLadder or OffLadder.
		gameObject.SendMessage("OnLadder", null, SendMessageOptions.RequireReceiver);

		trigger = true;

	}

	private void UnlatchLadder()
	{
		// let the script know we're nolonger climbing
		latchedToLadder = false;
		currentLadder = null;

		trigger = false;
		
		// The last climb movement is passed on so the receiver can carry the momentum off the
		// ladder.
		gameObject.SendMessage("OffLadder", ladderMovement, SendMessageOptions.RequireReceiver);
	}

	// as we're climbing, we move on the physics tick
	void FixedUpdate()
	{
		if( !latchedToLadder )
		{

			return;
		}

		// let go of the ladder, allow jumping once we start climbing
		if( GameInput.GetButtonJump() )
		{
			UnlatchLadder();
			return;
		}

		// clone the climb direction from the ladder
		Vector3 movement = climbDirection.normalized;

		// scale the climb direction by the vertical move input
		movement *= GameInput.GetMoveAxisVertical();

		// Flip the movement when trying to climb down but the camera
		//  is face up, and when trying to climb up, but the camera is facing down
		movement *= mainCamera.transform.forward.y > climbDownThreshold ? 1 : -1;

		// In a landing pad, forward input also moves the player off the ladder horizontally.
		if( inLandingPad )
		{
			lateralMove = new Vector3( GameInput.GetMoveAxisHorizontal(), 0.0f, GameInput.GetMoveAxisVertical() );
		}
		else
		{
			lateralMove = new Vector3( GameInput.GetMoveAxisHorizontal(), 0.0f, 0.0f );
		}
		
		// lateral climb movement relative to character rather than the ladder .. for dismounting individually
		lateralMove = transform.TransformDirection( lateralMove );
		
		ladderMovement = movement + lateralMove;

		// Ladder length sets the direction only since it is normalized; speed is climbSpeed times
		// the stick values.
		controller.Move( ladderMovement * climbSpeed * Time.deltaTime );
	}

	/// <summary>
	/// Casts the controller's capsule forward by its own radius; if nothing is in front the player
	/// is unlatched.
	/// </summary>
	void RaycastCheck()
	{
		RaycastHit hit;

		Vector3 p1 = transform.position + controller.center + Vector3.up * -controller.height * 0.5f;
		Vector3 p2 = p1 + Vector3.up * controller.height;

		// cast towards the ladder, this returns true while the player is going to collide with it
		// and false once they do
		bool collision = Physics.CapsuleCast( p1, p2, controller.radius, transform.forward, out hit, controller.radius );
		
		if( !collision )
		{
			UnlatchLadder();
		}
	}
}
