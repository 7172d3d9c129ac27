using UnityEngine;

/// <summary>
/// Serves as a marker component for finding the joystick object and toggling it.
/// </summary>
public class MoveJoystick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
