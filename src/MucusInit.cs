/*
 * Randomly decides which of the scene's named objects become visible and touchable when the scene
 * starts. Each object takes the branch for the first key its name contains. Most branches then
 * have a two-in-three chance to enable the collider and renderer and set a sprite, until that
 * key's limit is reached. The counters and flags are static, so each limit covers all instances
 * together. Visible objects are registered with GameManager, and a tool entering the trigger runs
 * its action when its type is listed in ToolsToRemove.
 */
using UnityEngine;

public class MucusInit : MonoBehaviour {
	
	/// <summary>
	/// A type listed twice makes OnTriggerEnter run the tool's action twice.
	/// </summary>
	public ToolType[] ToolsToRemove;
	
	/// <summary>
	/// Per-scene maximum of activated objects for each name key. For example, with LI_LIMIT at 3,
	/// five li objects yield at most three shown.
	/// </summary>
	private static int DR_LIMIT = 3;
	private static int LI_LIMIT = 3;
	private static int PA_LIMIT = 3;
	private static int TW_LIMIT = 3;
	private static int BA_LIMIT = 1;
	private static int CO_LIMIT = 3;
	private static int LA_LIMIT = 3;
	private static int PO_LIMIT = 1;
	private static int T_CL_LIMIT = 4;
	private static int T_CU_LIMIT = 12;
	private static int T_LM_LIMIT = 12;
	
	/// <summary>
	/// Static, so every instance increments the same counters; Reset sets them back to zero when a
	/// level loads.
	/// </summary>
	private static int dr_Count = 0;
	private static int li_Count = 0;
	private static int pa_Count = 0;
	private static int tw_Count = 0;
	private static int ba_Count = 0;
	private static int co_Count = 0;
	private static int la_Count = 0;
	private static int po_Count = 0;
	private static int t_cl_Count = 0;
	private static int t_cu_Count = 0;
	private static int t_lm_Count = 0;
	
	/// <summary>
	/// Allows at most one ic_ object to activate per scene. It is set even for the Dog, whose
	/// finger is then hidden again.
	/// </summary>
	private static bool activateRedFinger = false;
	private static bool hasTriedActiveTeleTarget = false;
	/// <summary>
	/// Number of telescope targets still allowed. It starts at 1, so only the first targetTelescope
	/// object to run Start reveals one.
	/// </summary>
	private static int targetTelescope = 1;
	
	void Start() {
		// Branches test substrings in order and the first match wins, so a name holding two keys
		// is handled by the earlier branch.
		if (transform.name.Contains("ic_")){
			if (activateRedFinger)
				return;
			
			// Random.Range(0, 3) yields 0, 1 or 2, so values below 2 give a two-in-three chance.
			bool activate = (Random.Range(0, 3) < 2) ? true : false;
			
			if (activate){
				activateRedFinger = true;
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				
				// The finger is enabled above and turned back off for the Dog; the other
				// characters get their own swelling sprite.
				if (GameManager.SelectedCharacter == "Dog"){
					transform.collider.enabled = false;
					transform.renderer.enabled = false;
				} else if (GameManager.SelectedCharacter == "Cat"){
					GetComponent<tk2dBaseSprite>().SetSprite("c_swelling_finger");
				} else if (GameManager.SelectedCharacter == "Koala"){
					GetComponent<tk2dBaseSprite>().SetSprite("k_swelling_finger");
				} else if (GameManager.SelectedCharacter == "Panda"){
					GetComponent<tk2dBaseSprite>().SetSprite("p_swelling_finger");
				}
			}
		}
		
		else if (transform.name.Contains("dr")){
			bool activate = false;
			
			if (dr_Count < DR_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			// The dropper sprite is set whether or not the object activates; Dog, Cat and Panda
			// share one sprite.
			if (GameManager.SelectedCharacter == "Dog" || GameManager.SelectedCharacter == "Cat" || GameManager.SelectedCharacter == "Panda"){
				transform.GetComponent<tk2dSprite>().SetSprite("d_dropper");
			} else if (GameManager.SelectedCharacter == "Koala"){
				transform.GetComponent<tk2dSprite>().SetSprite("k_dropper");
			}
			
			if (activate){
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				dr_Count++;
			}
		}
		
		else if (transform.name.Contains("li")){
			bool activate = false;
			
			if (li_Count < LI_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				transform.GetComponent<tk2dSprite>().SetSprite("li");
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				li_Count++;
			}
		}
		
		else if (transform.name.Contains("pa")){
			bool activate = false;
			
			if (pa_Count < PA_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				// Random.Range(1, 3) gives 1 or 2, so the sprite is pa_1 or pa_2; the co branch
				// picks the same way.
				int pa = Random.Range(1, 3);
				transform.GetComponent<tk2dSprite>().SetSprite("pa_" + pa);
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				pa_Count++;
			}
		}
		
		else if (transform.name.Contains("tw")){
			bool activate = false;
			
			if (tw_Count < TW_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				transform.GetComponent<tk2dSprite>().SetSprite("tw");
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				tw_Count++;
			}
		}
		
		else if (transform.name.Contains("ba")){
			bool activate = false;
			
			if (ba_Count < BA_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				transform.GetComponent<tk2dSprite>().SetSprite("ba");
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				ba_Count++;
			}
		}
		
		else if (transform.name.Contains("co") && transform.name != "targetTelescope"){
			bool activate = false;
			
			if (co_Count < CO_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				int co = Random.Range(1, 3);
				transform.GetComponent<tk2dSprite>().SetSprite("co_" + co);
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				co_Count++;
			}
		}
		
		else if (transform.name.Contains("la")){
			bool activate = false;
			
			if (la_Count < LA_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				int la = Random.Range(1, 4);
				transform.GetComponent<tk2dSprite>().SetSprite("la_" + la);
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				la_Count++;
			}
		}
		
		else if (transform.name.Contains("po")){
			bool activate = false;
			
			if (po_Count < PO_LIMIT){
				activate = (Random.Range(0, 3) < 2) ? true : false;
			}
			
			if (activate){
				transform.GetComponent<tk2dSprite>().SetSprite("po");
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				po_Count++;
			}
		}
		
		else if (transform.name.Contains("t_nail")){
			int tnail = Random.Range(1, 3);
			if (GameManager.SelectedCharacter == "Dog"){
				transform.GetComponent<tk2dSprite>().SetSprite("d-finger");
			} else if (GameManager.SelectedCharacter == "Cat"){
				transform.GetComponent<tk2dSprite>().SetSprite("c-finger");
			} else if (GameManager.SelectedCharacter == "Koala"){
				transform.GetComponent<tk2dSprite>().SetSprite("k-finger");
			} else if (GameManager.SelectedCharacter == "Panda"){
				transform.GetComponent<tk2dSprite>().SetSprite("p-finger");
			}
				
			// Nail objects skip both the chance and the limit and are always shown with the
			// selected character's finger sprite.
			transform.collider.enabled = true;
			transform.renderer.enabled = true;
		}
		
		else if (transform.name.Contains("t_cl")){
			bool activate = false;
			
			if (t_cl_Count < T_CL_LIMIT)
				activate = (Random.Range(0, 3) < 2) ? true : false;
			
			if (activate){
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				t_cl_Count++;
			}
		}
		
		else if (transform.name.Contains("t_cu")){
			bool activate = false;
			
			if (t_cu_Count < T_CU_LIMIT)
				activate = (Random.Range(0, 3) < 2) ? true : false;
			
			// The cuticle prefix defaults to d, which covers the Dog and any unmatched name. The
			// sprite is set even when the object stays hidden.
			string character = "d";
			if (GameManager.SelectedCharacter == "Cat"){
				character = "c";
			} else if (GameManager.SelectedCharacter == "Koala"){
				character = "k";
			} else if (GameManager.SelectedCharacter == "Panda"){
				character = "p";
			}

			transform.GetComponent<tk2dSprite>().SetSprite(character + "-cuticle");
			
			if (activate){
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				t_cu_Count++;
			}
		}
		
		else if (transform.name.Contains("t_lm")){
			bool activate = false;
			
			if (t_lm_Count < T_LM_LIMIT)
				activate = (Random.Range(0, 3) < 2) ? true : false;
			if (activate){
				int rand = Random.Range(1, 4);
				// Random.Range(1, 4) gives 1 to 3, so these objects show li_1, li_2 or li_3.
				transform.GetComponent<tk2dSprite>().SetSprite(string.Format("li_" + rand));
				transform.collider.enabled = true;
				transform.renderer.enabled = true;
				t_lm_Count++;
			}
		}
		
		else if (transform.name == "targetTelescope"){
			// Once the single allowance is used, later targetTelescope objects return early and
			// skip the registration below.
			if (targetTelescope <= 0)
				return;
			
			// Random.Range(1, 100) gives 1 to 99, so 1 to 49 picks the left target and 50 to 99
			// the right. The chosen object is enabled, not this one.
			int rand = Random.Range(1, 100);
			
			GameObject tele;
			
			if (rand < 50){
				tele = GameObject.Find("targetTelescope-left");
			} else {
				tele = GameObject.Find("targetTelescope-right");
			}
			
			targetTelescope--;
			
			tele.collider.enabled = true;
			tele.renderer.enabled = true;
		}

		// What shows is tracked, so the lantern and the end picture can show it again.
		if (transform.renderer != null && transform.renderer.enabled)
			GameManager.Instance.AllActiveMucus.Add(transform.renderer);
	}
	
	void OnTriggerEnter(Collider obj) {
		// Only colliders carrying a _Tool component count; the action receives the tool and this
		// object.
		_Tool tool = obj.GetComponent<_Tool>();
		
		if (tool != null){
			foreach (ToolType type in ToolsToRemove){
				if (type == tool.Type){
					tool.Action.DoAction(tool, gameObject);
				}
			}
		}
	}
	
	void OnTriggerExit(Collider obj) {
		_Tool tool = obj.GetComponent<_Tool>();
		
		if (tool != null){
			foreach (ToolType type in ToolsToRemove){
				if (type == tool.Type){
				}
			}
		}
	}
	
	void OnLevelWasLoaded(int level){
		// Zeroes the static counters and flags on every level load, so limits used in the previous
		// scene do not carry over.
		Reset();
	}
	
	void Reset () {
		t_lm_Count = t_cu_Count = t_cl_Count = po_Count = la_Count = co_Count = ba_Count = tw_Count = pa_Count = li_Count = dr_Count = 0;
		targetTelescope = 1;
		hasTriedActiveTeleTarget = activateRedFinger = false;
	}
}
