/*
 * On Awake, deactivates every direct child, then activates ActiveChildren of them picked at random
 * with replacement, so repeated picks can leave fewer active.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalraTix{
  [AddComponentMenu("GalraTix/Utils/RandomizeActiveChildren")]
	public class RandomizeActiveChildren : MonoBehaviour {
		
		public int ActiveChildren = 1;

		void Awake () {
			List<GameObject> children = new List<GameObject>();
			Utils.GetGameObjectChildren(this.gameObject, children);
			
			for (int i = 0; i < children.Count; i++){
				children[i].SetActive(false);
			}
			
			for (int i = 0; i < ActiveChildren; i++){
				children[Random.Range(0, children.Count)].SetActive(true);
			}
		}
	}
}
