/*
 * Holds a path node's links, wait time, jump flag and free flag for path-following code;
 * GetRandomNext picks a successor uniformly from Next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalraTix{
  [AddComponentMenu("GalraTix/Ai/Waypoint")]
	public class AiWaypoint : MonoBehaviour {
		
		public List<AiWaypoint> Next;
		public float WaitTimer = 0.0f;
		public bool Jump = false;
		public int WaypointId = -1;
		public string CustomData = string.Empty;
		public bool VisibleBox = false;

		bool IsFree = true;

		void Awake() {
		}
		
		void Start() {
			UpdateVisibility();	
		}

		public void UpdateVisibility () {
			if (GetComponent<MeshRenderer>())
				GetComponent<MeshRenderer>().enabled = VisibleBox;
		}

		public AiWaypoint GetRandomNext() {
			// An empty Next list yields null, which path followers treat as the end of the path.
			if (Next.Count == 0)
				return null;

			// The integer overload of Random.Range excludes the upper bound, so each index from 0
			// to Count-1 is equally likely.
			int randomNext = Random.Range(0, Next.Count);
			return Next[randomNext];
		}

		public void Occupy() { IsFree = false; }
		public void Free() { IsFree = true; }
		public bool GetIsFree() { return IsFree; }

	}
}
