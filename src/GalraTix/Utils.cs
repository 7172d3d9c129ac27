/*
 * Static helpers over the GameObject hierarchy: collect children or all descendants, find objects
 * by tag, exact name or name substring, and test the distance to a list. The collecting methods
 * append to the caller's list without clearing it. The name searches check the node before its
 * children and return the first match in depth-first order, or null.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GalraTix{
  public class Utils {
		
		public static void FindGameObjectWithTagChildrenRecursively(GameObject node, string tag, List<GameObject> objectsFound){
			// The starting node itself is tested too, so it can appear first in the results.
			if (node.CompareTag(tag)){
				objectsFound.Add(node);
			}
			
			foreach (Transform child in node.transform){
				FindGameObjectWithTagChildrenRecursively(child.gameObject, tag, objectsFound);
			}
		}
		
		
		
		/// <summary>
		/// The starting object is excluded, and each child is added before its own descendants.
		/// </summary>
		public static void GetGameObjectChildrenRecursively(GameObject obj, List<GameObject> children){
			
			foreach (Transform child in obj.transform){
				children.Add(child.gameObject);
				GetGameObjectChildrenRecursively(child.gameObject, children);
			}
		}

		public static void GetGameObjectChildren(GameObject obj, List<GameObject> children){
			
			foreach (Transform child in obj.transform){
				children.Add(child.gameObject);
			}
		}

		public static GameObject FindGameObjectChildrenRecursively(GameObject node, string name){
			
			GameObject found = null;
			
			// String.CompareTo uses culture-sensitive comparison, and a result of 0 means the
			// names match.
			if (node.name.CompareTo(name) == 0){
				found = node;
			}
			else{
				foreach (Transform child in node.transform){
					GameObject res = FindGameObjectChildrenRecursively(child.gameObject, name);
					// A Unity object tests false when null or destroyed, so the search continues
					// past an empty subtree.
					if (res){
						found = res;
						break;
					}
				}
			}
			
			return found;
		}
		
		public static GameObject FindGameObjectChildrenRecursivelyContainsString(GameObject node, string str){
			
			GameObject found = null;
			
			if (node.name.Contains(str)){
				found = node;
			}
			else{
				foreach (Transform child in node.transform){
					GameObject res = FindGameObjectChildrenRecursivelyContainsString(child.gameObject, str);
					if (res){
						found = res;
						break;
					}
				}
			}
			
			return found;
		}
	
	
		/// <summary>
		/// The test is strictly less than, so an object exactly dist away does not count, and an
		/// empty list returns false.
		/// </summary>
		public static bool CheckDistanceToList(GameObject obj, List<GameObject> list, float dist){
			
			foreach (GameObject gameObject in list){
				if(Vector3.Distance(gameObject.transform.position, obj.transform.position) < dist){
					return true;
				}
			}
			
			return false;
		}
	
	}
	
	
	
	
	
	
}
