/*
 * Drives one store buy button priced in gold coins. Each frame it swaps between a buy button and a
 * get-coins button depending on whether the player can afford itemPrice. A tap plays a press
 * animation before acting, and the action depends on the mode. When giveCoinToPlayer is set, the
 * tap trades gold for amountCoin of coinType. Otherwise the tap buys the item by saving its itemId
 * flag, or opens the daily reward store when the player lacks gold. A bought item dims its buy
 * button and hides its locked sprite.
 */
using UnityEngine;

public class ItemUnlockFromStore : ItemBaseBinder {


	[SerializeField]
	private PurchaseCoinType coinType = PurchaseCoinType.Diamond;
	[SerializeField]
	private float amountCoin =1;

	[SerializeField]
	private bool giveCoinToPlayer;



	[SerializeField]
	private Camera cameraItems;
	[SerializeField]
	private LayerMask layerMaskItems;
	[SerializeField]
	private SpriteRenderer itemClockedSprite;
	[SerializeField]
	private TextMesh itemLabelPrice;

	[SerializeField]
	private Collider2D buttonBuy;
	[SerializeField]
	private GameObject buttonBuyObj;
	[SerializeField]
	private GameObject buttonGetCoinsObj;

	[SerializeField]
	private string itemId;
	[SerializeField]
	private float itemPrice =30;
	[SerializeField]
	private bool isUnlocked;


	public string ItemId{
		get{
			return itemId;
		}
	}
	public bool IsUnlocked{
		get{
			// A coin-exchange entry never counts as unlocked from the saved flag, so it can be
			// bought again and again.
			return (isUnlocked || (PlayerPrefs.GetInt(itemId,0) == 1 && !giveCoinToPlayer));
		}
	}


	
	private int layerMask;
	void Start () {
		layerMask = layerMaskItems.value;
		if(PlayerPrefs.GetInt(itemId,0) == 1 && !giveCoinToPlayer){
			isUnlocked = true;
			itemClockedSprite.enabled = false;
		}

		if(IsUnlocked){
			Color c = buttonBuyObj.GetComponent<SpriteRenderer>().color;
			c.a =0.2f;
			buttonBuyObj.GetComponent<SpriteRenderer>().color = c;
		}





	}

	//Atention this method is expecific by the game!=..
	void Update () {
		// A locked, unaffordable item shows the get-coins button in place of buy; the else branch
		// brings buy back whenever gold suffices, even after unlocking.
		if(!isUnlocked && !CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin,itemPrice)  && buttonBuyObj.activeSelf){
			buttonBuyObj.SetActive(false);
			buttonGetCoinsObj.SetActive(true);

		}else if(CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin,itemPrice) && !buttonBuyObj.activeSelf){
				buttonBuyObj.SetActive(true);
				buttonGetCoinsObj.SetActive(false);
		}


		if(Input.GetMouseButtonDown(0)){
			RaycastHit2D r = Physics2D.Raycast(cameraItems.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,100,layerMask);
			if(r.collider == buttonBuy && !isUnlocked){
				if(buttonBuyObj.activeSelf){
					BasicAnimation.Instance.Scale(buttonBuyObj.transform,new Vector3(0.85f,0.85f,0.85f),10f,delegate {
						if(giveCoinToPlayer){
							// Affordability is checked again because the balance is read after the
							// press animation, not at the tap.
							if(CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin,itemPrice)){
								CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin,-itemPrice);
								CoinSystemManager.Instance.AddPlayerCoins(coinType,amountCoin);
								storeManager.Bind();
							}
						}else{
							Buy();
						}
					});
				}else if(buttonGetCoinsObj.activeSelf){
					BasicAnimation.Instance.Scale(buttonGetCoinsObj.transform,new Vector3(0.85f,0.85f,0.85f),10f,delegate {
						storeManager.Hide();
						FindObjectOfType<DayliRewardStoreManager>().Show();
						
					});
				}

			}



		}
	}

	public void Buy(){
		if(isUnlocked){
			return;
		}
		if(CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin,itemPrice)){
			CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin,-itemPrice);
			itemClockedSprite.enabled = false;
			PlayerPrefs.SetInt(itemId,1);
			isUnlocked = true;
			((UnlockBoostsStoreManager)storeManager).Bind();
			if(IsUnlocked){
				Color c = buttonBuyObj.GetComponent<SpriteRenderer>().color;
				c.a =0.2f;
				buttonBuyObj.GetComponent<SpriteRenderer>().color = c;
			}

		}
	}
}
