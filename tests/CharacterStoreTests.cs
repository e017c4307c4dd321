using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CharacterStoreTests : GameTest
{
	public CharacterStoreTests() { Load("2_Select_Character"); }

	static float Coins(PurchaseCoinType type) { return CoinSystemManager.Instance.GetPlayerCoins(type); }

	void OpenKoala()
	{
		Do("tap Koala");
		Engine.Run(1);
	}

	[Fact]
	public void TimedUnlockTakesGoldStartsTheCountdownAndADiamondSkipsIt()
	{
		// Exactly one diamond, the price of skipping the countdown.
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.Diamond, 1);
		OpenKoala();
		Do("tap CharacterStoreUnlock");
		Engine.Run(1.5f);
		// The timed unlock leaves 200 gold, and the top counter must show the same.
		Assert.Equal(200f, Coins(PurchaseCoinType.GoldCoin));
		Assert.Equal("200", Find<TextMesh>("TopGold").text);
		Assert.True(TimerUnlockItem.Instance.IsUnlockingItem("char_koala"));
		Assert.True(Engine.FindAny("CharacterStoreInstant").activeSelf);
		// The countdown is one hour, so 1.5 s later it reads 59:5x.
		Assert.Matches("^59:5[0-9]$", Find<TextMesh>("CharacterStoreTimer").text);

		Do("tap CharacterStoreInstant");
		Engine.Run(3);
		Assert.Equal(0f, Coins(PurchaseCoinType.Diamond));
		// The unlock is saved as PlayerPrefs key "char_koala" set to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("char_koala", 0));
		Assert.False(StoreManager.IsShowing);
		Assert.False(Engine.FindAny("KoalaLock").activeSelf);

		Do("tap Koala");
		Assert.Equal("Koala", GameManager.SelectedCharacter);
	}

	[Fact]
	public void SkipWithoutADiamondOpensTheBoostsShop()
	{
		OpenKoala();
		Do("tap CharacterStoreUnlock");
		Engine.Run(1.5f);
		Do("tap CharacterStoreInstant");
		Engine.Run(1.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("char_koala", 0));
		Assert.True(Engine.FindAny("BoostsPanel").activeSelf);
	}

	[Fact]
	public void AnEndedCountdownUnlocksOnTheTick()
	{
		OpenKoala();
		// Hours, minutes, seconds: a 2 second countdown.
		TimerUnlockItem.Instance.SetItemToUnlock("char_koala", 0, 0, 2);
		Engine.Run(1);
		Assert.Equal(0, PlayerPrefs.GetInt("char_koala", 0));
		// The countdown follows the system clock, not engine time, so the test sleeps past the 2
		// seconds.
		System.Threading.Thread.Sleep(2100);
		Engine.Run(1.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("char_koala", 0));
		Assert.False(Engine.FindAny("KoalaLock").activeSelf);
	}

	[Theory]
	[InlineData(0, -5)]
	[InlineData(-30, 0)]
	public void ACountdownThatRanOutWhileClosedUnlocksAtTheNextStart(int hours, int seconds)
	{
		TimerUnlockItem.Instance.SetItemToUnlock("char_panda", hours, 0, seconds);
		Do("load 2_Select_Character");
		Engine.Run(1.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("char_panda", 0));
		Assert.False(Engine.FindAny("PandaLock").activeSelf);
		// Only the item whose timer ran out is unlocked.
		Assert.True(Engine.FindAny("KoalaLock").activeSelf);
	}

	[Theory]
	[InlineData("h:m:s", "^01:02:0[23]$")]
	[InlineData("m:s", "^02:0[23]$")]
	[InlineData("s", "^0[23]$")]
	[InlineData("x", "^later$")]
	public void TimeLeftIsWrittenInTheAskedFormat(string format, string pattern)
	{
		TimerUnlockItem.Instance.SetItemToUnlock("item", 1, 2, 3);
		Assert.Matches(pattern, TimerUnlockItem.Instance.GetTimerToUnlockItem("item", format, "later"));
	}

	[Fact]
	public void FinishedOrUnsetTimers()
	{
		var timers = TimerUnlockItem.Instance;
		Assert.Equal("none", timers.GetTimerToUnlockItem("never", "h:m:s", "none"));
		Assert.False(timers.HasItemBeenUnlocked("never"));
		timers.SetItemToUnlock("past", 0, 0, -1);
		Assert.True(timers.HasItemBeenUnlocked("past"));
		// Hours are not wrapped at 24, so 25 hours reads 24:59:59 or 25:00:00.
		timers.SetItemToUnlock("tomorrow", 25);
		Assert.Matches("^(24:59:59|25:00:00)$", timers.GetTimerToUnlockItem("tomorrow", "h:m:s", "none"));
		PlayerPrefs.SetInt("bought", 1);
		// An item already saved as 1 counts as unlocked and reads 00:00:00 in any format instead
		// of the fallback.
		Assert.Equal("00:00:00", timers.GetTimerToUnlockItem("bought", "m:s", "none"));
		Assert.True(timers.HasItemBeenUnlocked("bought"));
	}

	[Fact]
	public void OneTickListenerPerItemUntilRemoved()
	{
		var ticks = new List<string>();
		TimerUnlockItem.Instance.SetItemToUnlock("item");
		TimerUnlockItem.Instance.GetTimerToUnlockItem("item", "m:s", (id, tick) => ticks.Add("first"));
		// A second listener for the same item is ignored; the first one gets every tick.
		TimerUnlockItem.Instance.GetTimerToUnlockItem("item", "m:s", (id, tick) => ticks.Add("second"));
		Engine.Run(2.5f);
		// One tick a second: three within 2.5 s.
		Assert.Equal(new[] { "first", "first", "first" }, ticks);

		TimerUnlockItem.Instance.RemoveTimerTickForItem("item");
		Engine.Run(2);
		Assert.Equal(3, ticks.Count);
	}
}

public class ItemStoreTests : PatientTest
{
	[Theory]
	[InlineData(0f, true)]
	[InlineData(-500f, false)]
	public void LockedToolIsBoughtAtOnceWithEnoughGold(float goldChange, bool bought)
	{
		Patient();
		Do("tap ArrowForward");
		Engine.Run(2);
		Assert.False(Find<Drag>("tool13").enabled);
		CoinSystemManager.Instance.AddPlayerCoins(PurchaseCoinType.GoldCoin, goldChange);
		float gold = CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin);
		Do("tap tool13");
		Engine.Run(1);
		Assert.Equal("tool_raspador", Find<SpriteRenderer>("ToolsStoreItem").sprite.name);
		Assert.Equal("150", Find<TextMesh>("ToolsStorePrice").text);
		Assert.Equal(bought ? "button_has_coin" : "button_get_coin", Find<SpriteRenderer>("ToolsStoreUnlock").sprite.name);

		Do("tap ToolsStoreUnlock");
		Engine.Run(3);
		Assert.Equal(bought ? gold - 150 : gold, CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin));
		Assert.Equal(bought ? 1 : 0, PlayerPrefs.GetInt("tool_raspador", 0));
		Assert.Equal(bought, Find<Drag>("tool13").enabled && !Active("tool13Lock"));
		// Without enough gold the daily reward panel opens instead.
		Assert.Equal(!bought, Active("DayliRewardPanel"));
	}
}
