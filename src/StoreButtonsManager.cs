/*
 * Routes mouse input to StoreButton components. A press that hits a button sends OnClick and
 * captures that button, and each later frame while the mouse is held sends OnDown. Release sends
 * OnRelease and clears the capture.
 */
using UnityEngine;

public class StoreButtonsManager : MonoBehaviour {


	[SerializeField]
	private Camera cameraButtons;
	[SerializeField]
	private LayerMask layerMaskButtons;

	private int layerMask;
	private StoreButton currentButton;



	void Start () {
		layerMask = layerMaskButtons.value;
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0) && currentButton == null){
			RaycastHit2D r = Physics2D.Raycast(cameraButtons.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,100,layerMask);
			if(r.collider != null){
				// This is null when the hit collider has no StoreButton, so that press captures
				// nothing.
				currentButton = r.collider.GetComponent<StoreButton>();
				if(currentButton != null){
					currentButton.SendOnClick();	
				}
				
			}
		}else if(Input.GetMouseButton(0) && currentButton !=null){
			currentButton.SendOnDown();	
		}else if(Input.GetMouseButtonUp(0) && currentButton != null){
			currentButton.SendOnRelease();	
			currentButton = null;
		}
	}
	
}
