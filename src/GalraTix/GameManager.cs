/*
 * Holds scene-wide LOD settings that FadeLod reads at Start. The first instance to Awake is
 * published through the static Instance. A later instance logs an error and is not registered.
 */
using UnityEngine;

namespace GalraTix{
  [AddComponentMenu("GalraTix/Managers/GameManager")]
	public class GameManager : MonoBehaviour {
	
		public static GameManager Instance = null;
		
		
		//LOD
		public bool ObjectsLodEnableFade = false;
		public bool ObjectsLodEnableScale = false;
		public float ObjectsLodStart = 25.0f;
		public float ObjectsLodEnd = 50.0f;
	
		void Awake () {
			
			if (Instance == null){
				Instance = this;
			}
			else{
				Debug.LogError("Error GameManager has more then one instance.");
			}

		}
	}
}
