/*
 * Tests the reward store and the daily present. Gold is read through CoinSystemManager and saved
 * flags through PlayerPrefs, which the base class empties before each test. Menu loads the main
 * menu, taps away the first-start present store and waits two seconds, so the reward store opens
 * from a settled menu. Reward items pay gold and print an effect line. Some items show only after
 * others are used, and a used item's saved flag keeps it hidden across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
	static float Gold { get { return CoinSystemManager.Instance.GetPlayerCoins(PurchaseCoinType.GoldCoin); } }

	void Menu()
	{
		Load("1_Main_Menu");
		Do("tap 10 10");
		Engine.Run(2);
	}

	[Fact]
	public void RewardStoreOpensFromItsButtonsAndClosesOutside()
	{
		Menu();
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		Assert.True(Engine.FindAny("DayliRewardPanel").activeSelf);
		Assert.Equal(Gold.ToString(), Find<TextMesh>("DayliRewardGold").text);
		Assert.False(Engine.FindAny("TopGold").activeSelf);

		Do("tap 10 10");
		Engine.Run(2);
		Assert.False(Engine.FindAny("DayliRewardPanel").activeSelf);
		Assert.True(Engine.FindAny("TopGold").activeSelf);

		Do("tap ButtonPlusTop");
		Engine.Run(1);
		Assert.True(Engine.FindAny("DayliRewardPanel").activeSelf);
		Do("tap DayliRewardPanelClose");
		Engine.Run(3);
		Assert.False(Engine.FindAny("DayliRewardPanel").activeSelf);
	}

	[Fact]
	public void RewardButtonDoesNothingWhileAnotherStoreShows()
	{
		Menu();
		Do("tap ButtonBoosts");
		Engine.Run(1);
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		Assert.False(Engine.FindAny("DayliRewardPanel").activeSelf);
	}

	[Fact]
	public void OpeningOverTheUnlockStorePutsItOnTheBackStack()
	{
		Menu();
		var unlock = Find<UnlockStoreManager>("UnlockStore");
		// Shown directly so the reward store opens over it; closing the reward store brings the
		// unlock store back from the back stack.
		unlock.Show(Find<ItemUnlockBinder>("StickerPack"));
		Do("tap ButtonPlusTop");
		Engine.Run(1);
		Assert.False(unlock.IsShowing);
		Do("tap DayliRewardPanelClose");
		Engine.Run(3);
		Assert.True(unlock.IsShowing);
	}

	[Theory]
	[InlineData("RewardFacebook", 50, "[open url] https://www.facebook.com/ExampleGameStudio")]
	[InlineData("RewardTwitter", 20, "[open url] https://twitter.com/intent/tweet?url=")]
	[InlineData("RewardMail", 30, "[email] to yourname@example.com, subject Animal Hand Doctor")]
	[InlineData("RewardRateUs", 40, "")]
	[InlineData("RewardDorraLinTv", 20, "[open url] https://www.youtube.com/channel/CHANNEL_ID")]
	[InlineData("RewardDayli", 10, "[android] com.unity3d.player.UnityPlayer.currentActivity.showInterstitial()")]
	public void RewardItemPaysItsGoldOnline(string item, float reward, string effect)
	{
		Menu();
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		// Forced active because some items show only after another one has been used.
		Engine.FindAny(item).SetActive(true);
		float before = Gold;
		// Clearing the output makes the effect check see only this tap. An empty effect always
		// passes Contains, so for rating only the gold is checked.
		Forget();
		Do("tap " + item);
		Engine.Run(1);
		Assert.Equal(before + reward, Gold);
		Assert.Contains(effect, Output);
	}

	[Fact]
	public void MoreGamesPaysOnlyWithGamesLoaded()
	{
		Menu();
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		// Using the Facebook item first reveals the more-games item.
		Do("tap RewardFacebook");
		Engine.Run(3);
		float before = Gold;
		// GameDataList starts empty because the base class clears static collections, so this tap
		// pays nothing.
		Do("tap RewardMoreGames");
		Engine.Run(1);
		Assert.Equal(before, Gold);

		CrossAdsManager.GameDataList.Add(new CrossAdsManager.GameData { Name = "Game A", Link = "market://details?id=GameA" });
		Do("tap RewardMoreGames");
		Engine.Run(1);
		Assert.Equal(before + 10, Gold);
		Assert.Contains("[open url] market://details?id=GameA", Output);
	}

	[Fact]
	public void OneTimeItemShrinksAwayIsSavedAndRevealsTheNext()
	{
		Menu();
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		Do("tap RewardFacebook");
		Engine.Run(3);
		Assert.False(Engine.FindAny("RewardFacebook").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("dayli_store_RewardFacebook", 0));
		Assert.True(Engine.FindAny("RewardMoreGames").activeSelf);

		Do("tap RewardMail");
		Engine.Run(3);
		Do("load 2_Select_Character");
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		float before = Gold;
		// After the reload, taps at two fixed points must pay nothing, and only the items not yet
		// used still show.
		Do("tap 250 520");
		Do("tap 750 520");
		Engine.Run(1);
		Assert.False(Engine.FindAny("RewardFacebook").activeSelf || Engine.FindAny("RewardMail").activeSelf);
		Assert.True(Engine.FindAny("RewardMoreGames").activeSelf && Engine.FindAny("RewardDorraLinTv").activeSelf);
		Assert.Equal(before, Gold);
	}

	[Fact]
	public void OfflineShowsAToastAndPaysNothing()
	{
		Menu();
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		Do("offline");
		float before = Gold;
		Do("tap RewardTwitter");
		Engine.Run(1);
		Assert.Equal(before, Gold);
		Assert.Contains("[toast] No internet connection!", Output);
		Assert.DoesNotContain("[open url]", Output);
	}

	[Fact]
	public void StoreButtonsRaiseClickDownAndRelease()
	{
		Load("2_Select_Character");
		var events = new List<string>();
		var button = Find<StoreButton>("ButtonBoosts");
		button.OnClick += () => events.Add("click");
		button.OnDown += () => events.Add("down");
		button.OnRelease += () => events.Add("release");
		Vector2 at = new Vector2(900, 440);
		// The finger is held for three steps and then lifted. Click fires on the first frame down,
		// down fires on each later held frame, and release fires on the lift.
		Input.SetFinger(0, true, at); Engine.Step(); Engine.Step(); Engine.Step();
		Input.SetFinger(0, false, at); Engine.Step();
		Assert.Equal(new[] { "click", "down", "down", "release" }, events);
	}

	[Fact]
	public void TodaysPresentIsGivenOnceAndOpensTheStore()
	{
		Load("1_Main_Menu");
		Engine.Run(1);
		// A first launch takes gold from the 500 start to 550. A reload on the same day adds
		// nothing more.
		Assert.Equal(550f, Gold);
		Assert.True(Engine.FindAny("PresentsPanel").activeSelf);
		Assert.True(Engine.FindAny("PresentDay1Check").activeSelf);

		Do("load 1_Main_Menu");
		Engine.Run(1);
		Assert.Equal(550f, Gold);
		Assert.False(Engine.FindAny("PresentsPanel").activeSelf);
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(7, false)]
	[InlineData(-1, false)]
	public void ThePresentFollowsTheDaysSinceTheFirstLaunch(int days, bool given)
	{
		// The first-launch day is stored as a day of the year; subtracting days moves it back, and
		// -1 puts it tomorrow. Only the 2-day case unlocks the sticker pack, and no case pays
		// gold, which stays at 500.
		PlayerPrefs.SetInt("dayli_present_initial_", DateTime.Today.DayOfYear - days);
		Load("1_Main_Menu");
		Engine.Run(1);
		Assert.Equal(given ? 1 : 0, PlayerPrefs.GetInt("item_un_StickerPack", 0));
		Assert.Equal(given, Engine.FindAny("PresentsPanel").activeSelf);
		Assert.Equal(500f, Gold);
	}
}
