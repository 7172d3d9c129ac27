/*
 * Hides this object's mesh renderer, if one is attached, on Awake.
 */
using UnityEngine;

public class SpecialSpawnPoint : MonoBehaviour {
	
	void Awake() {
		if (GetComponent<MeshRenderer>())
			GetComponent<MeshRenderer>().enabled = false;
	}	
}
