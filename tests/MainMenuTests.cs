/*
 * Drives the main menu scene through the shared test base. Each test loads the menu and clears the
 * first-start present store. It then taps, presses keys or runs time while checking scene objects,
 * static members and printed output. Many actions take effect only when their press animation
 * ends, so the tests run the engine for set amounts of time before asserting. Music, store and
 * back-button state live in static members, which the base class restores before every test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	/// <summary>Loads the menu and closes the day's present store that opens on a first start.</summary>
	void Menu(bool music = true)
	{
		// Set before loading so the menu's start code reads it as the saved music choice.
		MenuManager.audioPlay = music;
		Load("1_Main_Menu");
		Do("tap 10 10");
		Engine.Run(1);
	}

	[Theory]
	[InlineData(true, "music on")]
	[InlineData(false, "music off")]
	public void StartAppliesTheSavedMusicChoice(bool on, string skin)
	{
		Menu(on);

		AudioSource music = Find<AudioSource>("AudioManager");
		Assert.Equal(on, music.isPlaying);
		Assert.Equal(!on, music.mute);
		Assert.Equal(on ? 0.5f : 0f, music.volume);
		Assert.Equal(skin, Find<SkeletonAnimation>("ButtonMusicOnOff").skeleton.SkinName);
	}

	[Fact]
	public void MusicButtonFlipsOncePerCompletedPress()
	{
		Menu();
		// Two taps in one frame, before the first press has finished, flip the choice only once.
		// The flag is already false, but the music keeps playing until time runs.
		Do("tap ButtonMusicOnOff");
		Do("tap ButtonMusicOnOff");
		Assert.True(MenuManager.audioPlay == false && Find<AudioSource>("AudioManager").isPlaying);

		Engine.Run(1);
		Assert.False(Find<AudioSource>("AudioManager").isPlaying);
		Assert.Equal("music off", Find<SkeletonAnimation>("ButtonMusicOnOff").skeleton.SkinName);

		Do("tap ButtonMusicOnOff");
		Engine.Run(1);
		Assert.True(MenuManager.audioPlay && Find<AudioSource>("AudioManager").isPlaying);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MusicIsKeptAcrossScenesOnlyWhileOn(bool on)
	{
		Menu(on);
		Do("load 2_Select_Character");
		// The AudioManager object survives the scene load only when music was on; otherwise it is
		// gone from the new scene.
		Assert.Equal(on, Engine.FindAny("AudioManager") != null);
	}

	[Fact]
	public void PlayLoadsCharacterSelectWhenItsPressEnds()
	{
		Menu();
		Do("tap ButtonPlay");
		// At 0.3 s the press has not ended and the menu stays loaded; by 0.8 s the next scene is
		// in.
		Engine.Run(0.3f);
		Assert.Equal("1_Main_Menu", Application.loadedLevelName);
		Engine.Run(0.5f);
		Assert.Equal("2_Select_Character", Application.loadedLevelName);
	}

	[Fact]
	public void PlayAndLinksDoNothingWhileAStoreShows()
	{
		Menu();
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		Assert.True(StoreManager.IsShowing);
		Do("tap ButtonPlay");
		Do("tap ButtonDorraLin");
		Engine.Run(1);

		Assert.Equal("1_Main_Menu", Application.loadedLevelName);
		Assert.DoesNotContain("[open url]", Output);
	}

	[Theory]
	[InlineData("ButtonStore", "[open url] https://play.google.com/store/apps/details?id=com.lorrilia.android.animalhand")]
	[InlineData("ButtonDorraLin", "[open url] http://www.youtube.com/playlist?list=EXAMPLE_PLAYLIST_ID")]
	[InlineData("ButtonDorraLinTv", "[open url] http://www.youtube.com/playlist?list=EXAMPLE_PLAYLIST_ID")]
	public void LinkButtonsOpenTheirAddress(string button, string opened)
	{
		Menu();
		Do("tap " + button);
		Engine.Run(2);
		Assert.Contains(opened, Output);
	}

	[Fact]
	public void MoreGamesShowsAnInterstitial()
	{
		Menu();
		Do("tap buttonMoreGames");
		Engine.Run(1);
		Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.showInterstitial()", Output);
	}

	[Fact]
	public void OneBackPressIsSingleAndTwoAskToQuit()
	{
		Menu();
		var raised = new List<string>();
		DorraLinManager.Instance.SingleClickBackButton += () => raised.Add("single");
		DorraLinManager.Instance.DoubleClickBackButton += () => raised.Add("double");

		// The 0.5 s wait is what makes this a single press. Two presses with no time between them
		// raise the double event and the quit dialog, and answering no leaves the game running.
		Do("key Escape");
		Engine.Run(0.5f);
		Assert.Equal(new[] { "single" }, raised);
		Assert.DoesNotContain("[dialog]", Output);

		Do("key Escape");
		Do("key Escape");
		Assert.Equal(new[] { "single", "double" }, raised);
		Assert.Contains("[dialog] Quit: Are you sure you want to quit? [Yes] [No] [Cancel]", Output);
		Do("no");
		Assert.DoesNotContain("[quit]", Output);

		Do("key Escape");
		Do("key Escape");
		Do("yes");
		Assert.Contains("[quit]", Output);
	}

	[Fact]
	public void ShareAddressesCarryTheEscapedText()
	{
		Menu();
		// The share text is form-escaped: '!' becomes %21 and each space becomes '+'.
		Assert.Equal(DorraLinManager.sTweetURL + "Wow%21+Check+this+Animal+Hand+Doctor+game&hashtags=PlayStore,AnimalHandDoctor,app",
			DorraLinManager.sCompleteTweetURL);
	}

	[Fact]
	public void TvButtonPlaysEveryFourToNineSeconds()
	{
		Menu();
		var played = new List<float>();
		Find<SkeletonAnimation>("ButtonDorraLinTv").state.End += (s, e) => played.Add(Time.time);
		Engine.Run(20);
		// Over 20 s, gaps of 4 to 9 s allow between 2 plays (20 / 9, rounded down) and 5 plays (20
		// / 4).
		Assert.InRange(played.Count, 2, 5);
	}
}
