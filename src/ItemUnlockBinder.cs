/*
 * Tracks whether a store item is unlocked through a PlayerPrefs flag keyed by ITEM_UNLOCK_PREFIX
 * plus the GameObject's name, and hides the lock graphic when it is. ShowStore hands this binder
 * to storeManager.Show, and setting IsUnlocked to true saves the flag.
 */
using UnityEngine;

public class ItemUnlockBinder : ItemBaseBinder {

	public const string ITEM_UNLOCK_PREFIX = "item_un_";
	public const int	ITEM_LOCKED = 0;
	public const int ITEM_UNLOCKED = 1;

	[SerializeField]
	protected GameObject lockGraphic ;
	[SerializeField]
	protected PurchaseCoinType coinType;
	[SerializeField]
	protected float price;
	[SerializeField]
	protected bool isUnlocked;

	public GameObject LockGraphic {
		get {
			return lockGraphic;
		}
		set {
			lockGraphic = value;
		}
	}
	
	public PurchaseCoinType CoinType {
		get {
			return coinType;
		}
		set {
			coinType = value;
		}
	}
	
	public float Price {
		get {
			return price;
		}
		set {
			price = value;
		}
	}

	public bool IsUnlocked {
		get {
			// The getter reads PlayerPrefs every time, so an unlock written elsewhere under the
			// same key, such as a daily present, shows up here.
			isUnlocked = PlayerPrefs.GetInt(ITEM_UNLOCK_PREFIX+name,ITEM_LOCKED) == ITEM_LOCKED? false:true;
			return isUnlocked ;
		}
		set {
			// Setting false changes only the field; the saved flag and the lock graphic stay as
			// they were.
			isUnlocked = value;
			if(isUnlocked){
				SetToUnlockState();
			}
		}
	}


	
	public void ShowStore(){
		storeManager.Show(this);
	}

	void Start () {
		isUnlocked = PlayerPrefs.GetInt(ITEM_UNLOCK_PREFIX+name,ITEM_LOCKED) == ITEM_LOCKED? false:true;
		if(isUnlocked){
			lockGraphic.SetActive(false);
		}
	}
	
	private void SetToUnlockState(){
		lockGraphic.SetActive(false);
	
		PlayerPrefs.SetInt(ITEM_UNLOCK_PREFIX+name,ITEM_UNLOCKED);
	}
}
