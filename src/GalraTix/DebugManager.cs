using UnityEngine;

namespace GalraTix{
  /// <summary>
  /// Added to the engine object by Engine.Create when AddDebugManager is set.
  /// </summary>
  public class DebugManager : MonoBehaviour {
		
		void OnEnable(){
		}
		
		void OnDisable () {
		}

		void OnDestroy() {
		}
		
		void Awake () {
		}
		
		// Use this for initialization
		void Start () {
		} 

		// Update is called once per frame
		void Update() {
		}
		
		void FixedUpdate () {
		}
	}
}
