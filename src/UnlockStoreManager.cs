/*
 * Unlock panel of the store for one item. Show(item) remembers the item, writes its price, shows
 * the big lock and picks the unlock or get-coins button sprite from the player's coins, then
 * scales the box in. Update raycasts each left click against the store layer. Tapping the unlock
 * button either spends the price and unlocks the item, or hides the panel, pushes it onto
 * backStack and opens the daily reward store.
 */
using UnityEngine;

public class UnlockStoreManager : StoreManager 
{
	
	[SerializeField] DayliRewardStoreManager dayliRewardStoreRef;
	[SerializeField] GameObject bigLockGraphic;
	[SerializeField] GameObject unlockBoxObj;
	[SerializeField] TextMesh labelPriceUnlockBox;
	[SerializeField] Collider2D buttonUnlock;
	[SerializeField] Sprite spriteButtonUnlock;
	[SerializeField] Sprite spriteButtonGetCoins;
	
	
	ItemUnlockBinder itemToBuy;
	public ItemUnlockBinder ItemToBuy { get { return itemToBuy; } }

	bool isShowing = false;
	public bool IsShowing { get { return isShowing; } }
	
	void Start () 
	{
		layerMask = layerStore.value;
		bigLockGraphic.SetActive(false);
	}
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			Vector2 ray = cameraStore.ScreenToWorldPoint(Input.mousePosition);
			// A zero-direction 2D raycast hits the collider containing the clicked point, limited
			// to layerMask.
			RaycastHit2D hit = Physics2D.Raycast( ray, Vector2.zero, 100f, layerMask);
			
			if (hit.collider != null)
			{
				if(hit.collider == buttonUnlock)
				{
					BasicAnimation.Instance.Scale(buttonUnlock.transform, new Vector3(0.85f, 0.85f, 0.85f), 14f, delegate() 
					{
						// The coin check runs in the animation's completion callback, so it uses
						// the balance at the moment the press animation ends.
						if(CoinSystemManager.Instance.HasCoinToBuy(itemToBuy.CoinType, itemToBuy.Price))
						{
							Hide();
							bigLockGraphic.SetActive(false);
							itemToBuy.IsUnlocked = true;
							// Adds the negated price, so a price of 50 removes 50 coins.
							CoinSystemManager.Instance.AddPlayerCoins(itemToBuy.CoinType, -1 * itemToBuy.Price, true);
							dayliRewardStoreRef.Bind();
						}
						else
						{
							Hide();
							backStack.Push(this);
							dayliRewardStoreRef.Show();
						}
					}, true);
				}
			}
		}
	}
	
	public override void Show()
	{
		isShowing = true;
		Show(itemToBuy);
	}
	
	public override void Show(ItemUnlockBinder item)
	{
		itemToBuy = item;
		isShowing = true;
		base.Show(item);
		
		labelPriceUnlockBox.text = item.Price.ToString();
		if(!item.IsUnlocked)
		{
			bigLockGraphic.SetActive(true);
			if(CoinSystemManager.Instance.HasCoinToBuy(item.CoinType, item.Price))
			{
				buttonUnlock.GetComponent<SpriteRenderer>().sprite = spriteButtonUnlock;
			}
			else
			{
				buttonUnlock.GetComponent<SpriteRenderer>().sprite = spriteButtonGetCoins;
			}
		}
		else
		{
			bigLockGraphic.SetActive(false);
		}
		unlockBoxObj.SetActive(true);
		BasicAnimation.Instance.Scale(unlockBoxObj.transform , new Vector3(1f, 1f, 1f) , 10f , null , false);
	}
	
	public override void Hide()
	{
		isShowing = false;
		
		// The box stays active until the shrink finishes; the callback then deactivates it.
		BasicAnimation.Instance.Scale(unlockBoxObj.transform , Vector3.zero , 15f , delegate() {
			unlockBoxObj.SetActive(false);
		} , false);
	}
	
	public void HideLockGraphic()
	{
		bigLockGraphic.SetActive(false);
	}
}
