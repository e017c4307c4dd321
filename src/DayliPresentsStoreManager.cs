/*
 * Grants one daily present per day counted from the first launch and shows a store listing the
 * presents already claimed. Start works out the day offset from a saved first-launch day and
 * claims that day's present once. A present gives either coins through CoinSystemManager or an
 * unlock flag under ItemUnlockBinder's key prefix. Start then marks every claimed day and shows
 * the store if something was just given. Update closes the store on a tap outside its items, or
 * after a press animation on the close button, reopening the previous store from
 * StoreManager.backStack.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemPresentData{
	public Sprite itemSprite;
	public string itemLabel;
	public ItemPresentAction action;
	public PurchaseCoinType coinType;
	public float amountCoin;
	/// <summary>
	/// Read only for Unlock presents, where it is appended to the unlock key prefix.
	/// </summary>
	public string unlockCarName = string.Empty;
}
public class DayliPresentsStoreManager : StoreManager {

	/// <summary>
	/// Each day offset gets its own key, this prefix plus the offset, holding 0 for unclaimed and 1
	/// for claimed.
	/// </summary>
	private const string CURRENT_DAY = "SpaceWash_GT_dayli_present_day_";
	private const string INITIAL_DAY = "dayli_present_initial_";
	private const string LAST_DAY = "last_day_opened_";

	[SerializeField]
	private GameObject topCoinObj;
	[SerializeField]
	private ItemPresentData[] allPresents;
	[SerializeField]
	private ItemPresentBinder[] allStorePresents;

	[SerializeField]
	private TextMesh labelGoldCoin;
	[SerializeField]
	private TextMesh labelGoldCoinTop;
	[SerializeField]
	private TextMesh labelDiamond;
	[SerializeField]
	private BoxCollider2D buttonClose;
	[SerializeField]
	private GameObject storeObj;

	void Start()
	{
		layerMask = layerStore.value;

		int currentDay = DateTime.Today.DayOfYear;
		// The first launch fixes day zero, and later launches keep it.
		if(!PlayerPrefs.HasKey(INITIAL_DAY)){
			PlayerPrefs.SetInt(INITIAL_DAY,currentDay);
		}
		int initialDay = PlayerPrefs.GetInt(INITIAL_DAY,currentDay);
		int dayDifference = currentDay - initialDay;
		// A first launch late last year: the days of that year are added, so day 364 then day 2 of
		// a year after a 365-day one gives 3.
		if(dayDifference < 0){
			dayDifference += DateTime.IsLeapYear(DateTime.Today.Year - 1) ? 366 : 365;
		}
		// The 0 entry is written before the range check, so it exists even for an offset with no
		// present.
		if(!PlayerPrefs.HasKey(CURRENT_DAY+ dayDifference)){
			PlayerPrefs.SetInt(CURRENT_DAY+ dayDifference,0);
		}
		int isPresentOpen = PlayerPrefs.GetInt(CURRENT_DAY+  dayDifference,0);
		// An offset past the last present ends setup here, with no present and no store shown.
		if(dayDifference > allPresents.Length -1 || dayDifference < 0){
			return;
		}

		bool showStore = false;
		Debug.Log(isPresentOpen);
		// Claiming sets the flag to 1, so a second launch on the same day gives nothing and does
		// not show the store.
		if(isPresentOpen ==0){
			//the player open this day present...
			if(allPresents[dayDifference].action == ItemPresentAction.GiveCoin){
				CoinSystemManager.Instance.AddPlayerCoins(allPresents[dayDifference].coinType,allPresents[dayDifference].amountCoin);
			}else if(allPresents[dayDifference].action == ItemPresentAction.Unlock){
				PlayerPrefs.SetInt(ItemUnlockBinder.ITEM_UNLOCK_PREFIX + allPresents[dayDifference].unlockCarName,1);
			}

			showStore = true;
			PlayerPrefs.SetInt(CURRENT_DAY+ dayDifference,1);
			
		}
		// Indexed in step with allPresents, so allStorePresents needs at least as many entries.
		for(int a=0;a<allPresents.Length;a++){
			if(PlayerPrefs.HasKey(CURRENT_DAY+a) && PlayerPrefs.GetInt(CURRENT_DAY+a,0) == 1){
				allStorePresents[a].UpdateItem(allPresents[a].itemSprite,allPresents[a].itemLabel,true);
			}
		}

		if(showStore){
			Show();
		}
	}
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			RaycastHit2D r = Physics2D.Raycast(cameraStore.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,100,layerStoreItems);
			// A tap outside the store item layer closes this store and, if it was shown, reopens the
			// previous one on backStack.
			if(r.collider == null){
				Hide();
				if(storeObj.activeSelf && StoreManager.backStack.Count > 0){
					StoreManager.backStack.Pop().Show();
				}
			}

			r = Physics2D.Raycast(cameraStore.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,100,layerMask);
			if(r.collider == buttonClose){
				// With cameback defaulting to true, the button shrinks to 0.85, grows back, and
				// only then does the callback close the store.
				BasicAnimation.Instance.Scale(buttonClose.transform,new Vector3(0.85f,0.85f,0.85f),14f,delegate {
						Hide();	
						if(StoreManager.backStack.Count > 0){
							StoreManager.backStack.Pop().Show();
						}
				});

			}
		}


	}



	public void Bind(){
		labelDiamond.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.Diamond).ToString();
		labelGoldCoin.text = labelGoldCoinTop.text= CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin).ToString();



	}

	public override void Show(){
		
		// The top coin bar is hidden while this store is open; Hide turns it back on.
		topCoinObj.SetActive(false);
		base.Show();
		storeObj.SetActive(true);
		// Grows from whatever scale storeObj has, such as zero after Hide, up to 1.
		BasicAnimation.Instance.Scale(storeObj.transform, new Vector3(1,1,1),10f,null,false);
		
		Bind();
	}
	public override void Hide(){
		
		
		topCoinObj.SetActive(true);
		base.Hide();
		// storeObj stays active until the shrink arrives, so the closing animation is visible; a
		// Show before then replaces this animation and its deactivating callback.
		BasicAnimation.Instance.Scale(storeObj.transform, Vector3.zero,10f,delegate {
			storeObj.SetActive(false);
				
		},false);


	}
}
