/*
 * Creates a named GameObject to host engine components by building a cube primitive and destroying
 * its renderer, collider and mesh filter, optionally adding a DebugManager. Create replaces an
 * earlier instance with a warning, and Destroy removes the current one and clears the static
 * reference.
 */
using UnityEngine;

namespace GalraTix{
  public class Engine{
		
		public static bool AddDebugManager = true;
		
		public static GameObject EngineInstance;

		/// <summary>
		/// Create engine
		/// </summary>
		public static void Create() {		
			GameObject engineObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			engineObject.name = "TalriViaEngine";
			Object.Destroy(engineObject.GetComponent<Renderer>());
			Object.Destroy(engineObject.GetComponent<Collider>());
			Object.Destroy(engineObject.GetComponent<MeshFilter>());
			
			if (AddDebugManager){
				engineObject.AddComponent<DebugManager>();
			}
			
			if (Engine.EngineInstance != null){
				Debug.LogWarning("Engine already initialized!");
				Object.Destroy(EngineInstance);
			}
			
			EngineInstance = engineObject;
		}
		
		/// <summary>
		/// Destroy engine
		/// </summary>
		public static void Destroy () {
			Object.Destroy(EngineInstance);
			EngineInstance = null;
		}
	}
}
