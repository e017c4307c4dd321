using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
	/// <summary>
	/// Looked up on every access, so after a scene reload this finds whichever manager is left in
	/// the scene.
	/// </summary>
	static ManageStartApp Ads { get { return Object.FindObjectOfType<ManageStartApp>(); } }
	/// <summary>As the ad plug-ins call back into the game: a method of the ad manager by name.</summary>
	static void Callback(string method, string message)
	{
		// Calls the non-public handler with the message as its only argument, the way a plug-in
		// callback arrives; a wrong method name makes GetMethod return null and the call throw.
		typeof(ManageStartApp).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Ads, new object[] { message });
	}
	/// <summary>
	/// Counts whole lines only, so a line that merely contains the text is not counted.
	/// </summary>
	int Count(string line) { return Output.Split('\n').Count(l => l == line); }

	public AdTests()
	{
		Load("1_Main_Menu");
		Do("tap 10 10");
	}

	[Fact]
	public void SetUpInitialisesStartAppOnceAndTheOthersEachTime()
	{
		// The exact order is asserted: InMobi first, then StartApp init and its first ad load,
		// then AdColony and Vungle.
		Assert.Contains("[ads] InMobi initialize\n[ads] StartApp init\n[ads] StartApp loadAd\n[ads] AdColony configure\n[ads] Vungle init", Output);
		// A second set-up must not initialise StartApp again, while Vungle is initialised once
		// more.
		Ads.ManagedInitAds();
		Assert.Equal(1, Count("[ads] StartApp init"));
		Assert.Equal(2, Count("[ads] Vungle init"));

		Do("load 2_Select_Character");
		Do("load 1_Main_Menu");
		// Going away from the menu and back must still leave exactly one ad manager.
		Assert.Single(Object.FindObjectsOfType(typeof(ManageStartApp)));
	}

	[Fact]
	public void BannerFallsFromAmazonToInMobiToStartAppOnce()
	{
		Ads.ManagedShowBanner();
		Assert.DoesNotContain("banner", Output);
		Callback("OnAmazonFailed", "no fill");
		Assert.Contains("[ads] InMobi banner TOP_CENTER\nInmobi onBannerRequestFailedEvent: NO_FILL", Output);
		Assert.Contains("[ads] StartApp banner TOP", Output);
		Assert.True(Ads.isShowingBanner);
		// A repeated Amazon failure and a repeated show must not run the fallback chain again.
		Callback("OnAmazonFailed", "no fill");
		Ads.ManagedShowBanner();
		Assert.Equal(1, Count("[ads] InMobi banner TOP_CENTER"));
		Assert.Equal(1, Count("[ads] StartApp banner TOP"));
	}

	[Fact]
	public void InterstitialTriesAppLovinThenFallsThroughTheVideoNetworksToStartApp()
	{
		// Two passes check that one complete fallback pass does not stop the next from running the
		// whole chain again.
		for (int i = 0; i < 2; i++)
		{
			Forget();
			Do("tap buttonMoreGames");
			Do("wait 1");
			Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.showInterstitial()\nOnAmazonInsterstitialFailed:no ad", Output);
			Assert.Contains("[ads] AdColony no video\nAdColony Failed", Output);
			Assert.Contains("[ads] Vungle no video\nVungle Failed", Output);
			Assert.Contains("[ads] StartApp showAd\n[ads] StartApp loadAd", Output);
		}
	}

	[Fact]
	public void AfterShowAdAndExitPausingGoesHome()
	{
		Do("load 2_Select_Character");
		Do("pause");
		Assert.DoesNotContain("doHome", Output);
		Ads.ManagedShowAdAndExit();
		Assert.Contains("[ads] StartApp showAd (back button)", Output);
		// doHome is answered only on a pause after ShowAdAndExit, and it is followed by a fresh ad
		// load.
		Do("pause");
		Do("resume");
		Assert.Contains("[ads] StartApp doHome\n[ads] StartApp loadAd", Output);
	}

	[Fact]
	public void BackAndHomeScriptsAnswerOnlyWhatTheirSceneHolds()
	{
		Forget();
		Do("key Escape");
		Do("pause");
		Do("resume");
		// The menu answers both the back key and going home.
		Assert.Equal("[ads] StartApp showAd (back button)|[ads] StartApp doHome|[ads] StartApp loadAd", string.Join("|", Output.Split('\n').Where(l => l.StartsWith("[ads]"))));

		Do("load 2_Select_Character");
		// One step lets the new scene's start code run before the key is sent.
		Engine.Step();
		Forget();
		Do("key Escape");
		Do("pause");
		// Character select answers only the back key.
		Assert.Equal("[ads] StartApp showAd (back button)", string.Join("|", Output.Split('\n').Where(l => l.StartsWith("[ads]"))));

		GameManager.SelectedCharacter = "Dog";
		Do("load 3_Patient2");
		Engine.Step();
		Forget();
		Do("key Escape");
		Do("pause");
		// The patient scene answers only going home.
		Assert.Equal("[ads] StartApp doHome", string.Join("|", Output.Split('\n').Where(l => l.StartsWith("[ads]"))));
	}
}
