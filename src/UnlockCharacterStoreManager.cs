/*
 * Runs a panel for buying one item, picked through CustomShow. itemIds, itemSprites and itemPrices
 * are matched by index. With isCharStore off, the item is bought at once for gold. With it on,
 * paying gold starts a timed unlock through TimerUnlockItem, whose tick callback updates a
 * countdown label; while that timer runs, the same slot offers an instant unlock for diamonds.
 * Ownership is saved in PlayerPrefs as 1 under the item id. CustomShow must run before a purchase
 * tap, because it sets the item and points buttonUnlockChar at the collider that Update tests.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockCharacterStoreManager : StoreManager
{
    /// <summary>
    /// Chooses between the timed-unlock flow and the instant gold purchase in both Update and
    /// CustomShow.
    /// </summary>
    [SerializeField] private bool isCharStore = false;

    /// <summary>
    /// buttonUnlockCharGraphic is the gold button and buttonInstantUnlockChar the diamond one; the
    /// diamond button's first child holds its cost as text.
    /// </summary>
    [SerializeField] GameObject buttonUnlockCharGraphic;
    [SerializeField] GameObject buttonInstantUnlockChar;
    [SerializeField] GameObject storeObj;
    /// <summary>
    /// Reassigned in CustomShow and ChangeUnlockForCoinToDiamond to the collider of whichever
    /// button is visible, so Update tests the active one.
    /// </summary>
    [SerializeField] Collider2D buttonUnlockChar;

    /// <summary>
    /// Button sprites for having or lacking enough gold for the current price.
    /// </summary>
    [SerializeField] Sprite buttonGraphicHasCoin;
    [SerializeField] Sprite buttonGraphicGetCoin;

    [SerializeField] TextMesh labelGoldCoin;
    [SerializeField] TextMesh labelTopCoin;
    [SerializeField] TextMesh labelDiamond;

    [SerializeField] TextMesh labelPrice;

    [SerializeField] SpriteRenderer spriteChar;

    [SerializeField] TextMesh timerUnlock;
    [SerializeField] float totalTimeUnlock;
    float tempTimeUnlock;
    bool isUnlockingChar = false;

    /// <summary>
    /// Parallel lists: itemIds[i] has its price in itemPrices[i] and its picture in itemSprites[i].
    /// </summary>
    [SerializeField] List<string> itemIds;
    [SerializeField] Sprite[] itemSprites;
    [SerializeField] float[] itemPrices;
    [SerializeField] float[] itemPricesDiamond;

    /// <summary>
    /// Set by CustomShow and cleared after an instant gold purchase.
    /// </summary>
    string itemIdToBuy = string.Empty;
    /// <summary>
    /// The previously shown item, used to drop its timer tick when a different item is opened.
    /// </summary>
    string lastItemShowed = string.Empty;

    void Start()
    {
        layerMask = LayerStore.value;

        // Timers that finished while this store was absent are turned into saved ownership at
        // startup.
        for (int i = 0; i < itemIds.Count; i++)
        {
            if (TimerUnlockItem.Instance.HasItemBeenUnlocked(itemIds[i]))
            {
                PlayerPrefs.SetInt(itemIds[i], 1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (
                Physics2D.Raycast(
                cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 500, this.layerStoreItems).collider == null)
            {
                // Hide deactivates storeObj only after its animation, so activeSelf below still
                // reflects the state before the tap.
                Hide();
                // Only a panel that was shown gives back the one beneath it.
                if (storeObj.activeSelf && StoreManager.backStack.Count > 0)
                {
                    StoreManager.backStack.Pop().Show();
                }
            }

            RaycastHit2D hit = Physics2D.Raycast(
                cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 500, layerMask);
            if (hit.collider == buttonUnlockChar)
            {
                // The target scale differs by mode, and the purchase logic runs in the animation
                // callback.
                BasicAnimation.Instance.Scale(
                    buttonUnlockChar.transform,
                    isCharStore ? new Vector3(0.85f, 0.85f, 0.85f) : new Vector3(1.85f, 1.85f, 1),
                    10f,
                    delegate()
                    {
                        if (isCharStore)
                        {
                            // No timer is running for the item yet, so its gold price is charged
                            // and the timed unlock starts. For example, a price of 500 with 800
                            // gold leaves 300, and the button switches to the diamond option.
                            if (!TimerUnlockItem.Instance.IsUnlockingItem(itemIdToBuy))
                            {
                                if (CoinSystemManager.Instance.HasCoinToBuy(
                                    PurchaseCoinType.GoldCoin, itemPrices[itemIds.IndexOf(itemIdToBuy)]))
                                {
                                    CoinSystemManager.Instance.AddPlayerCoins(
                                        PurchaseCoinType.GoldCoin, -itemPrices[itemIds.IndexOf(itemIdToBuy)]);
                                    tempTimeUnlock = totalTimeUnlock;
                                    isUnlockingChar = true;

                                    Bind();

                                    TimerUnlockItem.Instance.SetItemToUnlock(itemIdToBuy);
                                    ChangeUnlockForCoinToDiamond();
                                }
                                else
                                {
                                    // Not enough gold sends the player to the daily reward store
                                    // to earn more.
                                    Hide();
                                    FindObjectOfType<DayliRewardStoreManager>().Show();
                                }
                            }
                            else
                            {
                                // A timer is already running: one diamond finishes the unlock at
                                // once; without a diamond, the boosts store opens instead.
                                if (CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.Diamond, 1))
                                {
                                    CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.Diamond, -1);
                                    UnlockChar(itemIdToBuy);
                                }
                                else
                                {
                                    Hide();
                                    FindObjectOfType<UnlockBoostsStoreManager>().Show();
                                }
                            }
                        }
                        else
                        {
                            if (CoinSystemManager.Instance.HasCoinToBuy(
                                PurchaseCoinType.GoldCoin, itemPrices[itemIds.IndexOf(itemIdToBuy)]))
                            {
                                CoinSystemManager.Instance.AddPlayerCoins(
                                        PurchaseCoinType.GoldCoin, -itemPrices[itemIds.IndexOf(itemIdToBuy)]);
                                // Non-character items are owned as soon as the gold is taken.
                                PlayerPrefs.SetInt(itemIdToBuy, 1);
                                itemIdToBuy = string.Empty;
                                Bind();
                                Hide();
                            }
                            else 
                            {
                                Hide();
                                FindObjectOfType<DayliRewardStoreManager>().Show();
                            }
                        }
                    }, true);
            }
            else if (hit.collider == buttonToClose)
            {
                BasicAnimation.Instance.Scale(
                    buttonToClose.transform, buttonToClose.transform.localScale * 0.8f, 14, delegate()
                {
                    Hide();
                    if (StoreManager.backStack.Count > 0)
                    {
                        StoreManager.backStack.Pop().Show();
                    }
                }, true);

            }
            else if (buttonToOpenStore != null && !StoreManager.isShowing && hit.collider == buttonToOpenStore)
            {
                BasicAnimation.Instance.Scale(
                    buttonToOpenStore.transform, new Vector3(0.8f, 0.8f, 0.8f), 14, delegate()
                {
                    Show();
                }, true);
            }

        }
    }

    /// <summary>
    /// Refreshes the balance labels; the top gold label is optional.
    /// </summary>
    public void Bind()
    {
        labelGoldCoin.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin).ToString();

        if (labelTopCoin != null)
        {
            labelTopCoin.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin).ToString();
        }

        labelDiamond.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.Diamond).ToString();
    }

    /// <summary>
    /// Saves ownership, closes the panel and stops the countdown callback for the item.
    /// </summary>
    public void UnlockChar(string itemId)
    {
        PlayerPrefs.SetInt(itemId, 1);
        Hide();
        TimerUnlockItem.Instance.RemoveTimerTickForItem(itemId);
    }

    public void CustomShow(string itemId)
    {
        Debug.Log(FindObjectOfType<DayliRewardStoreManager>().IsOpen);

        // itemId must appear in itemIds. IndexOf returns -1 for a missing id, and the array
        // lookups below would then fail.
        itemIdToBuy = itemId;

        spriteChar.sprite = itemSprites[itemIds.IndexOf(itemId)];
        // The price goes through the label text and is read back with int.Parse below, so prices
        // must be whole numbers. 250 becomes 250 and parses; a price with a fraction would not.
        labelPrice.text = itemPrices[itemIds.IndexOf(itemId)].ToString();

        if (!isCharStore)
        {
            if (buttonInstantUnlockChar != null)
            {
                buttonInstantUnlockChar.SetActive(false);
            }

            // Affordability picks the button sprite and toggles the button's first child, when it
            // has one.
            if (CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin, int.Parse(labelPrice.text)))
            {
                if (buttonUnlockChar.transform.childCount > 0)
                {
                    buttonUnlockChar.transform.GetChild(0).gameObject.SetActive(true);
                }

                buttonUnlockChar.GetComponent<SpriteRenderer>().sprite = buttonGraphicHasCoin;
                labelPrice.gameObject.SetActive(true);
            }
            else
            {
                if (buttonUnlockChar.transform.childCount > 0)
                {
                    buttonUnlockChar.transform.GetChild(0).gameObject.SetActive(false);
                }

                buttonUnlockChar.GetComponent<SpriteRenderer>().sprite = buttonGraphicGetCoin;
                labelPrice.gameObject.SetActive(true);
            }

            buttonUnlockChar = buttonUnlockChar.collider2D;
        }
        else
        {
            // Only one item's countdown should feed the label, so the previous item's tick is
            // removed when a different item is opened.
            if (lastItemShowed != string.Empty && lastItemShowed != itemId)
            {
                TimerUnlockItem.Instance.RemoveTimerTickForItem(lastItemShowed);
            }
            // Each tick finishes the unlock once the timer reports the item done, and unregisters
            // itself when the countdown label no longer exists.
            TimerUnlockItem.Instance.GetTimerToUnlockItem(itemId, "m:s", delegate(string id, string tick)
            {
                if (TimerUnlockItem.Instance.HasItemBeenUnlocked(id))
                {
                    UnlockChar(id);
                }

                if (timerUnlock == null)
                {
                    TimerUnlockItem.Instance.RemoveTimerTickForItem(id);
                    return;
                }

                timerUnlock.text = tick;
            });

            // A running timer swaps in the diamond button. Its cost label turns red when the
            // player has fewer diamonds than it shows.
            if (TimerUnlockItem.Instance.IsUnlockingItem(itemId))
            {
                buttonUnlockCharGraphic.SetActive(false);
                labelPrice.gameObject.SetActive(false);

                buttonInstantUnlockChar.SetActive(true);

                TextMesh timerCost = buttonInstantUnlockChar.transform.GetChild(0).GetComponent<TextMesh>();
                if (!CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.Diamond, int.Parse(timerCost.text)))
                {
                    timerCost.color = Color.red;
                }
                else
                {
                    timerCost.color = Color.white;
                }

                buttonUnlockChar = buttonInstantUnlockChar.collider2D;
            }
            else
            {
                // Without a running timer the gold button shows, and the price label is hidden
                // when gold is short.
                buttonUnlockCharGraphic.SetActive(true);
                buttonInstantUnlockChar.SetActive(false);

                buttonUnlockChar = buttonUnlockCharGraphic.collider2D;

                if (!CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin, int.Parse(labelPrice.text)))
                {
                    buttonUnlockChar.GetComponent<SpriteRenderer>().sprite = buttonGraphicGetCoin;
                    labelPrice.gameObject.SetActive(false);
                }
                else
                {
                    buttonUnlockChar.GetComponent<SpriteRenderer>().sprite = buttonGraphicHasCoin;
                    labelPrice.gameObject.SetActive(true);
                }
            }

        }

        Show();

        // Recorded after Show, so the next call can compare the new item against it.
        lastItemShowed = itemId;
        
    }

    public override void Show()
    {
        isShowing = true;
        Bind();
        base.Show();
        storeObj.SetActive(true);
        BasicAnimation.Instance.Scale(storeObj.transform, new Vector3(1, 1, 1), 6f);

        // Hides the daily reward store's top gold label while this panel is open; Hide shows it
        // again.
        FindObjectOfType<DayliRewardStoreManager>().HideTopGold();
    }

    public override void Hide()
    {
        base.Hide();
        BasicAnimation.Instance.Scale(storeObj.transform, new Vector3(0, 0, 0), 6f, delegate()
        {
            storeObj.SetActive(false);
        });

        FindObjectOfType<DayliRewardStoreManager>().ShowTopGold();
    }

    /// <summary>
    /// Called right after a timed unlock starts, so the same tap area now offers the diamond
    /// instant unlock.
    /// </summary>
    void ChangeUnlockForCoinToDiamond()
    {
        buttonUnlockCharGraphic.SetActive(false);
        buttonInstantUnlockChar.SetActive(true);

        buttonUnlockChar = buttonInstantUnlockChar.collider2D;

        TextMesh timerCost = buttonInstantUnlockChar.transform.GetChild(0).GetComponent<TextMesh>();
        if (!CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.Diamond, int.Parse(timerCost.text)))
        {
            timerCost.color = Color.red;
        }
        else
        {
            timerCost.color = Color.white;
        }
    }

    /// <summary>
    /// Reads the item id from the tapped UI element's IsItemUnlocked component and opens the panel
    /// for that item.
    /// </summary>
    void UnlockItem(tk2dUIItem sender)
    {
        
        IsItemUnlocked item = sender.GetComponent<IsItemUnlocked>();
        CustomShow(item.ItemId);
    }
}
