/*
 * Runs a boosts store panel that shows gold and diamond balances. It opens from an optional button
 * and closes on its close button or on a tap outside the store-items layer. Closing pops the
 * shared back stack, so a panel hidden behind this one comes back. Showing and hiding it also
 * toggles the daily reward store's top gold label, so FindObjectOfType must be able to find that
 * store in the scene.
 */
using UnityEngine;

public class UnlockBoostsStoreManager : StoreManager
{
    [SerializeField] GameObject storeObj;
    [SerializeField] TextMesh labelGoldCoin;
    [SerializeField] TextMesh labelTopGoldCoin;
    [SerializeField] TextMesh labelDiamond;

    void Start()
    {
        // Buttons are hit-tested against this mask in Update, separately from the outside-tap
        // check.
        layerMask = LayerStore.value;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (
                Physics2D.Raycast(
                cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100, this.layerStoreItems).collider == null)
            {
                // A tap outside the store-items layer closes the panel and, if it was shown,
                // reopens whatever is on top of the back stack.
                Hide();
                // storeObj is deactivated only after Hide's shrink animation, so this still tells
                // whether the panel was open before the tap.
                if (storeObj.activeSelf && StoreManager.backStack.Count > 0)
                {
                    StoreManager.backStack.Pop().Show();
                }
            }

            RaycastHit2D hit = Physics2D.Raycast(
                cameraStore.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100, layerMask);
            if (hit.collider == buttonToClose)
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

    public override void Bind()
    {
        // The top gold label is optional; the other two labels must be assigned.
        if (labelTopGoldCoin != null)
        {
            labelTopGoldCoin.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin).ToString();
        }

        labelGoldCoin.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin).ToString();

        labelDiamond.text = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.Diamond).ToString();
    }

    public override void Show()
    {
        isShowing = true;
        Bind();
        base.Show();
        
        storeObj.SetActive(true);
        BasicAnimation.Instance.Scale(storeObj.transform, new Vector3(1, 1, 1), 6f);

        // The daily reward store's top gold label is hidden while this panel shows its own
        // balances, and Hide shows it again.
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

}
