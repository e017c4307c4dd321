/*
 * Tests the coin balances, the unlock store and the boosts shop in the character-select scene,
 * which the constructor loads. Balances are read and changed through CoinSystemManager, and their
 * saved copies are checked through PlayerPrefs keys. The base class empties PlayerPrefs first, so
 * each test starts at 500 gold. When gold runs short, both shops send the player to the reward
 * store.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	public StoreTests()
	{
		Load("2_Select_Character");
	}

	static float Coins(PurchaseCoinType type) { return CoinSystemManager.Instance.GetPlayerCoins(type); }

	[Fact]
	public void BalancesStartAt500GoldAndAreReadBackAtTheNextStart()
	{
		Assert.Equal(new[] { 500f, 0f, 0f }, new[] { Coins(PurchaseCoinType.GoldCoin), Coins(PurchaseCoinType.Diamond), Coins(PurchaseCoinType.RealMoney) });
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.Diamond, 3);
		Assert.Equal(3f, PlayerPrefs.GetFloat("coin_sys_player_coins_Diamond", 0));

		// With false the change is not saved at once. The saved gold stays 500 until the scene
		// load, where 500 - 120 = 380 is written and read back.
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, -120, false);
		Assert.Equal(500f, PlayerPrefs.GetFloat("coin_sys_player_coins_GoldCoin", 0));
		Do("load 2_Select_Character");
		Assert.Equal(380f, PlayerPrefs.GetFloat("coin_sys_player_coins_GoldCoin", 0));
		Assert.Equal(380f, Coins(PurchaseCoinType.GoldCoin));
	}

	[Theory]
	[InlineData(200f, true)]
	[InlineData(199f, false)]
	public void HasCoinToBuyHoldsAtThePrice(float gold, bool can)
	{
		// Adds gold - 500 to the 500 start: 200 is exactly the price and passes, while 199 falls
		// one short.
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, gold - 500);
		Assert.Equal(can, CoinSystemManager.Instance.HasCoinToBuy(PurchaseCoinType.GoldCoin, 200));
	}

	[Fact]
	public void TappingALockedItemOpensItsUnlockWhichTakesItsPriceAndSavesIt()
	{
		Do("tap StickerPack");
		Engine.Run(0.5f);
		Assert.Equal("200", Find<TextMesh>("UnlockPrice").text);
		Assert.Equal("button_unlock", Find<SpriteRenderer>("UnlockButton").sprite.name);

		Do("tap UnlockButton");
		Engine.Run(1);
		// 500 - 200 = 300 after the unlock.
		Assert.Equal("300", Find<TextMesh>("TopGold").text);
		Assert.Equal(1, PlayerPrefs.GetInt("item_un_StickerPack", 0));
		Assert.False(Engine.FindAny("StickerPackLock").activeSelf);
		Assert.False(Engine.FindAny("UnlockBox").activeSelf);
	}

	[Fact]
	public void ShortOfCoinsTheUnlockPanelWaitsOnTheBackStackBehindTheRewardStore()
	{
		// Leaves 50 gold, under the 200 price, so the button asks for coins.
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, -450);
		var unlock = Find<UnlockStoreManager>("UnlockStore");
		Do("tap StickerPack");
		Engine.Run(0.5f);
		Assert.Equal("button_get_coins", Find<SpriteRenderer>("UnlockButton").sprite.name);

		Do("tap UnlockButton");
		Engine.Run(1);
		Assert.True(Engine.FindAny("DayliRewardPanel").activeSelf);
		Assert.False(unlock.IsShowing);
		Assert.Equal(0, PlayerPrefs.GetInt("item_un_StickerPack", 0));

		Do("tap DayliRewardPanelClose");
		Engine.Run(3);
		Assert.False(Engine.FindAny("DayliRewardPanel").activeSelf);
		Assert.True(unlock.IsShowing && Engine.FindAny("UnlockBox").activeSelf);
	}

	[Fact]
	public void BoostsShopOpensShowsBalancesAndClosesOnATapOutside()
	{
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.Diamond, 2);
		Do("tap ButtonBoosts");
		Engine.Run(1);
		Assert.True(Engine.FindAny("BoostsPanel").activeSelf);
		Assert.Equal("500", Find<TextMesh>("BoostsGold").text);
		Assert.Equal("2", Find<TextMesh>("BoostsDiamond").text);
		Assert.False(Engine.FindAny("TopGold").activeSelf);

		// A tap at (10, 10), outside the panel, closes it and brings the top gold counter back.
		Do("tap 10 10");
		Engine.Run(2);
		Assert.False(Engine.FindAny("BoostsPanel").activeSelf);
		Assert.True(Engine.FindAny("TopGold").activeSelf);
	}

	[Fact]
	public void BoostIsBoughtOnceAndExchangeRepeats()
	{
		Do("tap ButtonBoosts");
		Engine.Run(1);
		Do("tap BoostGloveBuy");
		Engine.Run(1);
		Do("tap BoostGloveBuy");
		Engine.Run(1);
		// The glove costs 100, and the second tap charges nothing: gold goes from 500 to 400, and
		// the bought graphic fades to alpha 0.2.
		Assert.Equal(400f, Coins(PurchaseCoinType.GoldCoin));
		Assert.Equal(1, PlayerPrefs.GetInt("boost_glove", 0));
		Assert.Equal(0.2f, Find<SpriteRenderer>("BoostGloveBuyGraphic").color.a);

		Do("tap BoostDiamondBuy");
		Engine.Run(1);
		Do("tap BoostDiamondBuy");
		Engine.Run(1);
		// Each exchange tap takes 50 gold for one diamond: gold goes from 400 to 300 over two
		// taps.
		Assert.Equal(300f, Coins(PurchaseCoinType.GoldCoin));
		Assert.Equal("300", Find<TextMesh>("TopGold").text);
		Assert.Equal(2f, Coins(PurchaseCoinType.Diamond));
	}

	[Fact]
	public void WithoutGoldABoostOffersCoinsFromTheRewardStore()
	{
		// Leaves 40 gold, too little for the 50-gold diamond exchange, so that boost shows its
		// get-coins graphic.
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, -460);
		Do("tap ButtonBoosts");
		Engine.Run(1);
		Assert.False(Engine.FindAny("BoostDiamondBuyGraphic").activeSelf);
		Assert.True(Engine.FindAny("BoostDiamondGetCoins").activeSelf);

		Do("tap BoostDiamondBuy");
		Engine.Run(3);
		Assert.False(Engine.FindAny("BoostsPanel").activeSelf);
		Assert.True(Engine.FindAny("DayliRewardPanel").activeSelf);
	}
}
