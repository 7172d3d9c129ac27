/*
 * Hides, fades and shrinks an object by its distance from the main camera. Start takes distances
 * left at zero or below, and the fade and scale switches, from GameManager.Instance when one
 * exists, then gathers the renderers. Each Update compares squared distances. Beyond LodDistEnd
 * the renderers are disabled. Between start and end, while the object's position is on screen,
 * alpha and uniform scale fall linearly in squared distance from 1 to 0. Within LodDistStart both
 * return to 1.
 */
using UnityEngine;

namespace GalraTix{
  [AddComponentMenu("GalraTix/Engine/FadeLod")]
	public class FadeLod : MonoBehaviour {
		
		
		public float LodDistStart = -1.0f;
		public float LodDistEnd = -1.0f;
		bool enableFade = true;
		bool visible = true;
		
		bool fade = false;
		bool scaled = false;
		
		bool scaleFade = true;
	
		private Renderer[] render_list;
		
		void Start () {
			if (GameManager.Instance != null){
				enableFade = GameManager.Instance.ObjectsLodEnableFade;
				scaleFade = GameManager.Instance.ObjectsLodEnableScale;
			}
			
			// Zero or below means the inspector left the distance unset, so the GameManager
			// default applies.
			if (LodDistStart <= 0 && GameManager.Instance != null){
				LodDistStart = GameManager.Instance.ObjectsLodStart;
			}
			
			if (LodDistEnd <= 0 && GameManager.Instance != null){
				LodDistEnd = GameManager.Instance.ObjectsLodEnd;
			}

			if (LodDistStart <= 0 || LodDistEnd <= 0){
				Debug.LogError("ERROR LOD DIST START OR END IS INVALID!");
			}
			
			visible = true;
			
			// GetComponentsInChildren also returns renderers on this object itself.
			render_list = this.gameObject.GetComponentsInChildren<Renderer>();
			if (render_list == null || render_list.Length==0){
				render_list = this.gameObject.GetComponents<Renderer>();
			}
		}
		
		
		void Update () {
			UpdateLod();
		}
		
		void SetVisible(bool visible){

			for (int i = 0; i < render_list.Length; i++){
				render_list[i].enabled = visible;
			}
		}
		
		
		/// <summary>
		/// Reading Renderer.material gives each renderer its own material instance, so the alpha
		/// change does not reach other objects sharing the material. Renderers whose material lacks
		/// a _Color property are skipped.
		/// </summary>
		void SetAlphaValue(float value){

			for (int i = 0; i < render_list.Length; i++){
				if (render_list[i].material && render_list[i].material.HasProperty("_Color")){
					Color clr = render_list[i].material.color;
					clr.a = value;
					render_list[i].material.color = clr;
				}					
			}
		}

		/// <summary>
		/// Only the transform position is tested, not the bounds, so an object whose pivot lies
		/// just off screen counts as off screen even if part of it shows.
		/// </summary>
		bool IsInScreen(){
			Vector3 screenpoint = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);			
			if (screenpoint.x > 0 && screenpoint.x < Screen.width && screenpoint.y > 0 && screenpoint.y < Screen.height)
				return true;
			
			return false;
		}
		
		void UpdateLod(){
			
			Vector3 diff = Camera.main.transform.position - transform.position;
			float distSqr = diff.sqrMagnitude;
			
			
			// Squaring the thresholds avoids a square root per frame; with start 25 and end 50
			// they become 625 and 2500.
			float endDistance = LodDistEnd * LodDistEnd;
			float startDistance = LodDistStart * LodDistStart;
		
	
			// Returning here skips the fade and scale logic while the object is hidden.
			if (distSqr > endDistance){
				if (visible){
					SetVisible(false);
					visible = false;
					
				}
				return;
			}
			else{
				
				if (visible == false){
					SetVisible(true);
					visible = true;
					
				}

			}
			
			
			// While off screen inside this band, the object keeps whatever alpha and scale it last
			// had.
			if (distSqr > startDistance){
				if (IsInScreen()){
					if (enableFade){
						fade = true;
						// With start 25 and end 50, 40 units gives (1600-625)/(2500-625)=0.52, so
						// alpha 0.48 and scale 0.48.
						float value = (distSqr - startDistance)/(endDistance - startDistance);
						value = UtilsMath.ClampValue(1.0f - value, 0.0f, 1.0f);
						
						SetAlphaValue(value);
					}
					if (scaleFade){
						scaled = true;
						float value = (distSqr - startDistance)/(endDistance - startDistance);
						value = UtilsMath.ClampValue(1.0f - value, 0.0f, 1.0f);
						
						float scale = (gameObject.transform.localScale.x+gameObject.transform.localScale.y+gameObject.transform.localScale.z)/3.0f;
						// The 0.025 tolerance on the average scale skips writes for tiny changes.
						if (Mathf.Abs(scale - value) > 0.025f)
							gameObject.transform.localScale = new Vector3(value, value, value);
					}
				}
			}
			else{
				// The fade and scaled flags make the reset to full alpha and unit scale happen
				// once, on re-entering the start radius.
				if (fade){
					fade = false;
					SetAlphaValue(1.0f);
				}
				
				if (scaled){
					scaled = false;
					gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
			}
		}
	}
}
