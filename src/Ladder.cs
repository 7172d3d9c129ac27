using UnityEngine;

public class Ladder : MonoBehaviour
{
	public GameObject ladderBottom;
	public GameObject ladderTop;
	
	// cache the ladder climb direction
	private Vector3 climbDirection = Vector3.zero;

	void Start()
	{ 
		// determine the climb direction based on the relative position of the
		// ladder bottom and top
		climbDirection = ladderTop.transform.position - ladderBottom.transform.position; 
	}

	public Vector3 ClimbDirection()
	{
		return climbDirection;
	}

	// if the player enters the ladder trigger, pass them this ladder so
	// they know it's the ladder they can climb.
	void OnTriggerEnter( Collider other )
	{
		// Only a collider whose root object is tagged "Player" latches; that root must carry a
		// LadderPlayer or this throws.
		if (other.transform.root.tag == "Player") 
		{
			LadderPlayer player = other.transform.root.GetComponent<LadderPlayer>();

			player.LatchLadder(this);
		}
	}
}
