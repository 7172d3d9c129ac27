/*
 * Hides this object's mesh renderer, if one is attached, on Awake.
 */
using UnityEngine;

namespace GalraTix{
  [AddComponentMenu("GalraTix/Ai/SpawnPoint")]
	public class SpawnPoint : MonoBehaviour {
		
		void Awake() {
			if (GetComponent<MeshRenderer>())
				GetComponent<MeshRenderer>().enabled = false;
		}
		
	}
}
