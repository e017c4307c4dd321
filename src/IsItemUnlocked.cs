/*
 * Polls once per second until the PlayerPrefs flag under itemId equals 1, keeping any Drag
 * component disabled in the meantime. Once the flag is set, it hides the lock graphic, stops
 * polling and enables Drag. It also switches the tk2dUIItem off or on according to disableUIItem.
 */
using UnityEngine;

public class IsItemUnlocked : ItemBaseBinder {

	[SerializeField]
	private string itemId;
	[SerializeField]
	private GameObject lockedGraphic;
	[SerializeField]
	private bool isUnlocked;
	[SerializeField]
	private bool disableUIItem = true;
	public string ItemId{
		get{
			return itemId;
		}
	}
	public bool IsUnlocked{
		get{
			return isUnlocked;
		}

	}

	void Awake () {
		InvokeRepeating("CheckItemUnlocked",0,1);
	}
	
	public void ShowStore(){
		storeManager.Show();

	}
	private void CheckItemUnlocked(){
		if(PlayerPrefs.GetInt(itemId,0) == 1){
			isUnlocked = true;
			lockedGraphic.SetActive(false);
			CancelInvoke("CheckItemUnlocked");
			if(disableUIItem){
				GetComponent<tk2dUIItem>().enabled = false;
			}else{
				GetComponent<tk2dUIItem>().enabled = true;
			}
			Drag drag = GetComponent<Drag>();
			if(drag != null){
				drag.enabled = true;
			}
		}else{
			Drag drag = GetComponent<Drag>();
			if(drag != null){
				drag.enabled = false;
			}
		}
	}
}
