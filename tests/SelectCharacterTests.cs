/*
 * Tests character select, which the constructor loads fresh before each test. Unlocked characters
 * play a select animation on track 2 and load the patient scene when it ends; locked ones open a
 * store instead. The Facebook locker releases a pet only when the granted session holds both
 * permissions.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class SelectCharacterTests : GameTest
{
	public SelectCharacterTests() { Load("2_Select_Character"); }

	[Fact]
	public void PickingAnUnlockedCharacterLoadsThePatientWhenItsSelectEnds()
	{
		Do("tap Cat");
		Assert.Equal("Cat", GameManager.SelectedCharacter);
		Assert.Equal("character_select", Find<SkeletonAnimation>("Cat").state.GetCurrent(2).Animation.Name);
		// Half a second in, the select animation is still playing; by 1.5 s the patient scene is
		// loaded.
		Engine.Run(0.5f);
		Assert.Equal("2_Select_Character", Application.loadedLevelName);
		Engine.Run(1);
		Assert.Equal("3_Patient2", Application.loadedLevelName);
	}

	[Fact]
	public void LockedCharacterOpensItsStoreUnlessAStoreShows()
	{
		Do("tap Koala");
		Engine.Run(1);
		Assert.True(StoreManager.IsShowing);
		Assert.Equal("char_koala", Find<SpriteRenderer>("CharacterStoreItem").sprite.name);
		Assert.Null(Find<SkeletonAnimation>("Koala").state.GetCurrent(2));

		// With the koala's store showing, a tap on another locked character neither changes the
		// store item nor plays a select animation.
		Do("tap Panda");
		Assert.Equal("char_koala", Find<SpriteRenderer>("CharacterStoreItem").sprite.name);
		Assert.Null(Find<SkeletonAnimation>("Panda").state.GetCurrent(2));
	}

	[Fact]
	public void IntroShakesTheClipboardOnceAndCharactersSwing()
	{
		Engine.Run(1.6f);
		Assert.Equal("shaking_after character start", Find<SkeletonAnimation>("Dog").state.GetCurrent(1).Animation.Name);
		Assert.Equal("shaking_after character start", Find<SkeletonAnimation>("Clipboard").state.GetCurrent(0).Animation.Name);

		int swings = 0;
		foreach (string name in new[] { "Dog", "Cat", "Koala", "Panda" })
			Find<SkeletonAnimation>(name).state.End += (s, e) => { if (((Spine.AnimationState)s).GetCurrent(e.TrackIndex).Animation.Name.StartsWith("character swing")) swings++; };
		Engine.Run(20);
		Assert.InRange(swings, 2, 5);
	}

	[Fact]
	public void LockerOpensAndClosesTheFacebookPopup()
	{
		Do("tap ButtonLocker");
		Assert.True(Engine.FindAny("FacebookPopup").activeSelf);
		Do("tap FacebookClose");
		Assert.False(Engine.FindAny("FacebookPopup").activeSelf);
	}

	[Theory]
	[InlineData(new[] { "email", "publish_actions" }, true)]
	[InlineData(new[] { "email" }, false)]
	[InlineData(new string[0], false)]
	public void FacebookLoginReleasesThePetOnlyWithBothPermissions(string[] granted, bool released)
	{
		// With no permissions listed, no session is granted at all.
		if (granted.Length > 0) FacebookAndroid.GrantSession(granted);
		Do("tap ButtonLocker");
		Do("tap FacebookLogin");

		Assert.Equal(!released, Engine.FindAny("ButtonLocker").activeSelf);
		Assert.Equal(!released, Engine.FindAny("FacebookPopup").activeSelf);
		Assert.Equal(released, Engine.FindAny("SelectionManager").GetComponent<SelectionManager>().CheckPermissions());
	}

	[Fact]
	public void BackGoesToTheMainMenu()
	{
		// No run time is needed here, because back loads the menu at once.
		Do("tap ButtonBack");
		Assert.Equal("1_Main_Menu", Application.loadedLevelName);
	}
}
