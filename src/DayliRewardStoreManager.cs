/*
 * Runs the daily-reward store panel. It shows gold and diamond balances, opens and closes with a
 * scale animation, and pays gold for social actions such as opening a page, sending a share mail
 * or showing an interstitial. Each frame it raycasts taps on two layers: one finds taps outside
 * the panel, the other finds which button was hit. Opening it while the unlock store is up pushes
 * that store onto the shared back stack, so closing this panel pops it and shows it again. Used
 * one-time items are recorded in PlayerPrefs, and at Start they are swapped for a follow-up item.
 */
using System.Collections.Generic;
using UnityEngine;

public class DayliRewardStoreManager : StoreManager
{
    /// <summary>
    /// Key prefix for the saved state of each one-time item. The full key is this prefix plus the
    /// item GameObject's name, so renaming an item in the scene loses its saved state.
    /// </summary>
    public const string STORE_PREFIX_PREFS = "dayli_store_";

    /// <summary>
    /// Saved values for an item. 0 is also the default read when no key exists, so an item that was
    /// never saved stays visible.
    /// </summary>
    private const int ITEM_ACTIVE = 0;
    private const int ITEM_DEACTIVED = 1;

    [SerializeField] TextMesh labelGoldCoin;
    /// <summary>
    /// Gold label shown while the panel is hidden and hidden while it is open. The other store
    /// panels also toggle it through ShowTopGold and HideTopGold.
    /// </summary>
    [SerializeField] TextMesh labelGoldCoinTop;
    [SerializeField] TextMesh labelDiamond;

    /// <summary>
    /// Opens this store from the top gold display. Unlike buttonToOpenStore, it is honoured even
    /// while another store is showing.
    /// </summary>
    [SerializeField] BoxCollider2D buttonPlusTop;

    [SerializeField] GameObject storeObj;

    /// <summary>
    /// These items stay in the scene so they can be revealed when a one-time item is used up:
    /// itemMoreGames replaces the Facebook item, and itemDorraLinTv replaces the mail and rate
    /// items.
    /// </summary>
    [SerializeField] GameObject itemFacebook;
    [SerializeField] GameObject itemMoreGames;
    [SerializeField] GameObject itemRateUs;
    [SerializeField] GameObject itemDorraLinTv;

    /// <summary>
    /// Looked up lazily in RewardDayliItem and kept once found.
    /// </summary>
    ManageStartApp manageStartAppRef;

    /// <summary>
    /// Resolved once in Start. It may be null, in which case Show skips the back-stack step.
    /// </summary>
    UnlockStoreManager unlockStoreRef;

    public void ShowTopGold()
    {
        labelGoldCoinTop.gameObject.SetActive(true);
    }

    public void HideTopGold()
    {
        labelGoldCoinTop.gameObject.SetActive(false);
    }

    void Start()
    {
        // Buttons are matched against this layerStore mask, while taps outside the panel are
        // tested against layerStoreItems in Update.
        layerMask = layerStore.value;
        unlockStoreRef = FindObjectOfType(typeof (UnlockStoreManager)) as UnlockStoreManager;
        // One-time items saved as used stay hidden, with the item that took their place shown:
        // the more-games item for Facebook, the channel item for the others.
        foreach (Transform item in storeObj.transform)
        {
            if (PlayerPrefs.GetInt(STORE_PREFIX_PREFS + item.name, ITEM_ACTIVE) == ITEM_DEACTIVED)
            {
                item.gameObject.SetActive(false);
                (item.gameObject == itemFacebook ? itemMoreGames : itemDorraLinTv).SetActive(true);
            }
        }
        // Labels are filled at startup so balances show before the panel is ever opened.
        Bind();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A tap that hits nothing on the store-items layer counts as a tap outside the panel:
            // close it and, if it was shown, bring back the panel that was hidden beneath it.
            if (Physics2D.Raycast(cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100, this.layerStoreItems).collider == null)
            {
                // Hide defers deactivating storeObj to the end of its shrink animation, so
                // activeSelf below still reports whether the panel was open before this tap.
                Hide();
                if (storeObj.activeSelf && StoreManager.backStack.Count > 0)
                {
                    StoreManager.backStack.Pop().Show();
                }
            }

            // This second cast uses the button layer, and at most one of the three branches below
            // runs, checked in order.
            RaycastHit2D hit = Physics2D.Raycast(cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100, layerMask);
            if (hit.collider == buttonToClose)
            {
                // The close button shrinks to 80% of its current scale. When that animation ends,
                // the panel hides and the most recently pushed panel, if any, is shown again.
                BasicAnimation.Instance.Scale(
                    buttonToClose.transform,
                    buttonToClose.transform.localScale * 0.8f, 14, delegate()
                {
                    Hide();
                    if (StoreManager.backStack.Count > 0)
                    {
                        StoreManager.backStack.Pop().Show();
                    }
                }, true);

            }
            else if (hit.collider == buttonPlusTop)
            {
                BasicAnimation.Instance.Scale(
                    buttonPlusTop.transform,
                    new Vector3(0.85f, 0.85f, 0.85f), 14, delegate()
                {
                    Show();
                }, true);
            }
            else if (buttonToOpenStore != null && !StoreManager.isShowing && hit.collider == buttonToOpenStore)
            {
                // buttonToOpenStore is optional and is ignored while any store is showing, because
                // isShowing is shared by every StoreManager.
                BasicAnimation.Instance.Scale(
                    buttonToOpenStore.transform,
                    new Vector3(0.8f, 0.8f, 0.8f), 14, delegate()
                {
                    Show();
                }, true);
            }

        }
    }

    public void Bind()
    {
        // Chained assignment gives both gold labels the same string read from CoinSystemManager.
        labelGoldCoin.text = 
           labelGoldCoinTop.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin).ToString();
        labelDiamond.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.Diamond).ToString();
    }

    public override void Show()
    {
        isShowing = true;
        if (unlockStoreRef != null && unlockStoreRef.IsShowing)
        {
            // Remembering the unlock store lets a later close, from the close button or an outside
            // tap, pop it and show it again.
            StoreManager.backStack.Push(unlockStoreRef);
            unlockStoreRef.Hide();
        }
        base.Show();
        Bind();
        storeObj.SetActive(true);
        // Grows the panel to full size; Hide shrinks it back to zero before deactivating it.
        BasicAnimation.Instance.Scale(storeObj.transform, new Vector3(1, 1, 1), 6f);
        // The top gold label is hidden while the panel is open, since the panel shows its own gold
        // label.
        labelGoldCoinTop.gameObject.SetActive(false);
    }

    public override void Hide()
    {
        base.Hide();
        // storeObj stays active until the shrink ends, which the outside-tap check in Update
        // relies on.
        BasicAnimation.Instance.Scale(storeObj.transform, new Vector3(0, 0, 0), 6f, 
            delegate()
        {
            storeObj.SetActive(false);
        });
        labelGoldCoinTop.gameObject.SetActive(true);
    }

    public void RewardFacebookItem(ItemRewardBinder sender)
    {
        // Every reward action needs network reachability. Without it only a toast is shown and no
        // gold is paid.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
            // Gold is paid as soon as the page is opened, before any one-time cleanup.
            RewardPlayerGoldCoin(sender);

            // A one-time item shrinks away, is deactivated and removed, and its used state is
            // saved under the same key Start reads. Then itemMoreGames grows into its place.
            if (sender.IsOneTimeAction)
            {
                BasicAnimation.Instance.Scale(
                    sender.transform,
                    Vector3.zero, 6f, delegate()
                {
                    sender.gameObject.SetActive(false);
                    sender.Remove();
                    PlayerPrefs.SetInt(STORE_PREFIX_PREFS + sender.name, ITEM_DEACTIVED);

                    itemMoreGames.SetActive(true);
                    BasicAnimation.Instance.Scale(
                        itemMoreGames.transform,
                        new Vector3(1f, 1f, 1f), 6f);
                });
            }
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }
    }

    public void RewardMoreGames(ItemRewardBinder sender)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // With no cross-promoted games the method returns before paying any gold.
            if (CrossAdsManager.GameDataList.Count <= 0)
            {
                return;
            }

            // Random.Range with int arguments excludes the upper bound, so with 3 entries the
            // index is 0, 1 or 2.
            Application.OpenURL(
                CrossAdsManager.GameDataList[Random.Range(0, CrossAdsManager.GameDataList.Count)].Link);
            RewardPlayerGoldCoin(sender);
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }
    }

    public void RewardTwitterItem(ItemRewardBinder sender)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(DorraLinManager.sCompleteTweetURL);
            RewardPlayerGoldCoin(sender);
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }

    }

    public void RewardSendMail(ItemRewardBinder sender)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Opens the platform mail composer prefilled with the game name and link. Gold is paid
            // right after, whether or not a mail is actually sent.
            EtceteraAndroid.showEmailComposer("yourname@example.com",
                DorraLinManager.sGameName,
                "I thought you would like this " + DorraLinManager.sGameName + " game by studio.example: " + DorraLinManager.sGameURL,
                true, "");
            RewardPlayerGoldCoin(sender);

            if (sender.IsOneTimeAction)
            {
                BasicAnimation.Instance.Scale(
                    sender.transform,
                    Vector3.zero, 6f, delegate()
                {
                    sender.gameObject.SetActive(false);
                    sender.Remove();
                    PlayerPrefs.SetInt(STORE_PREFIX_PREFS + sender.name, ITEM_DEACTIVED);

                    itemDorraLinTv.SetActive(true);
                    BasicAnimation.Instance.Scale(
                        itemDorraLinTv.transform,
                        new Vector3(1f, 1f, 1f), 6f);
                });
            }
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }
    }

    public void RewardRateUsItem(ItemRewardBinder sender)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Nothing is opened here: the item only pays gold and, if it is one-time, retires
            // itself.
            RewardPlayerGoldCoin(sender);

            if (sender.IsOneTimeAction)
            {
                BasicAnimation.Instance.Scale(
                    sender.transform,
                    Vector3.zero, 6f, delegate()
                {
                    sender.gameObject.SetActive(false);
                    sender.Remove();
                    PlayerPrefs.SetInt(STORE_PREFIX_PREFS + sender.name, ITEM_DEACTIVED);

                    // As with the mail item, finishing this item reveals itemDorraLinTv.
                    itemDorraLinTv.SetActive(true);
                    BasicAnimation.Instance.Scale(
                        itemDorraLinTv.transform,
                        new Vector3(1f, 1f, 1f), 6f);
                });
            }
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }
    }

    public void RewardDorraLinTv(ItemRewardBinder sender)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(DorraLinManager.sDorraLinYouTube);
            RewardPlayerGoldCoin(sender);
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }
    }

    public void RewardDayliItem(ItemRewardBinder sender)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The lookup repeats on every call until a ManageStartApp exists in the scene.
            if (manageStartAppRef == null)
            {
                manageStartAppRef = FindObjectOfType<ManageStartApp>();
            }

            // Gold is still paid when no ManageStartApp is found and no interstitial is shown.
            if (manageStartAppRef != null)
            {
                manageStartAppRef.ManagedShowInterstitial();
            }
            RewardPlayerGoldCoin(sender);
        }
        else
        {
            EtceteraAndroid.showToast("No internet connection!", true);
        }

    }

    /// <summary>
    /// Shared payout for all reward actions: adds the item's Reward as gold, then refreshes the
    /// balance labels.
    /// </summary>
    void RewardPlayerGoldCoin(ItemRewardBinder sender)
    {
        CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, sender.Reward, true);
        Bind();
    }
    
}
