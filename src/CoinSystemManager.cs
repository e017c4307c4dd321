/*
 * Keeps the player's balance for each currency type in memory and persists it in PlayerPrefs. The
 * singleton comes from first access or from a scene instance's Awake, and either path runs
 * Initialize. Initialize loads each balance from a key made of a prefix plus the enum name,
 * falling back to a configured starting amount. AddPlayerCoins changes a balance and saves by
 * default, and OnDestroy saves once more.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinSystemManager : MonoBehaviour {

    private static CoinSystemManager instance = null;
    public static CoinSystemManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("-CoinSystemManager").AddComponent<CoinSystemManager>();
                instance.Initialize();
            }
            return instance;
        }
    }
    private const string PREFIX_SAVE_PLAYER_COINS = "coin_sys_player_coins_";

	/// <summary>
	/// Indexed by casting each PurchaseCoinType to int, so each of those values must be a valid
	/// index here.
	/// </summary>
	[SerializeField]
	private float[] InitialAmountCoinForEachType = new float[]{500f,0f,0f} ;

    private Dictionary<PurchaseCoinType, float> playerCoins;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            Initialize();
        }
    }
    void OnDestroy()
    {
        SavePlayerInfo();
    }


	private void Initialize(){
		playerCoins = new Dictionary<PurchaseCoinType, float>();
		// The default amount applies only while no value is saved under the key.
		playerCoins.Add(PurchaseCoinType.GoldCoin,PlayerPrefs.GetFloat(PREFIX_SAVE_PLAYER_COINS+PurchaseCoinType.GoldCoin,InitialAmountCoinForEachType[(int)PurchaseCoinType.GoldCoin]));
		playerCoins.Add(PurchaseCoinType.Diamond,PlayerPrefs.GetFloat(PREFIX_SAVE_PLAYER_COINS+PurchaseCoinType.Diamond,InitialAmountCoinForEachType[(int)PurchaseCoinType.Diamond]));
		playerCoins.Add(PurchaseCoinType.RealMoney,PlayerPrefs.GetFloat(PREFIX_SAVE_PLAYER_COINS+PurchaseCoinType.RealMoney,InitialAmountCoinForEachType[(int)PurchaseCoinType.RealMoney]));
	}
	public bool HasCoinToBuy(PurchaseCoinType coinType,float price){
		return GetPlayerCoins(coinType) >= price;
	}
	public float GetPlayerCoins(PurchaseCoinType coinType){
		// Throws KeyNotFoundException for a type Initialize did not load.
		return playerCoins[coinType];
	}
	/// <summary>
	/// Nothing here stops a balance going negative; spending passes a negative amount.
	/// </summary>
	public void AddPlayerCoins(PurchaseCoinType coinType,float amount,bool automaticSave = true){
		playerCoins[coinType] += amount;
		if(automaticSave){
			SavePlayerInfo();
		}
	}

	public void SavePlayerInfo(){
		foreach(PurchaseCoinType coinType in playerCoins.Keys){
			PlayerPrefs.SetFloat(PREFIX_SAVE_PLAYER_COINS + coinType,playerCoins[coinType]);
		}
	}
}
