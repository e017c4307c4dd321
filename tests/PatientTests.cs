/*
 * Tests the patient treatment scene, whose stages the forward arrow, the back arrow and the back
 * key move between. PatientTest reaches the scene as play does: it loads the menu, closes the
 * present store, sets the chosen character on GameManager and loads the scene by command. It then
 * steps once so the scene's start code has run. The helpers read activity, sprite names and
 * animation names from named objects, so the tests assert visible state. PatientTests calls
 * Patient in its constructor, so each test begins at the Start stage with the cat.
 */
using UnityEngine;
using Xunit;

/// <summary>Opens the patient scene the way the game does: from the menu, with a patient chosen.</summary>
public abstract class PatientTest : GameTest
{
	protected GameManager Game { get { return GameManager.Instance; } }

	protected void Patient(string character = "Cat")
	{
		MenuManager.audioPlay = true;
		Load("1_Main_Menu");
		Do("tap 10 10");
		Engine.Run(2);
		GameManager.SelectedCharacter = character;
		Do("load 3_Patient2");
		Engine.Step();
	}

	protected static bool Active(string name) { return Engine.FindAny(name).activeInHierarchy; }
	protected static string SpriteOf(string name) { return Find<tk2dBaseSprite>(name).spriteName; }
	/// <summary>
	/// GetCurrent returns null when nothing plays on the track, so this helper throws there instead
	/// of returning a name.
	/// </summary>
	protected static string Animation(string name, int track = 0) { return Find<SkeletonAnimation>(name).state.GetCurrent(track).Animation.Name; }
}

public class PatientTests : PatientTest
{
	public PatientTests() { Patient(); }

	[Fact]
	public void StartShowsThePatientCoughingAndTheFirstMucus()
	{
		Assert.Equal("Cat", Find<SkeletonAnimation>("Patient").skeleton.SkinName);
		Assert.Equal("Cat-hand-A", SpriteOf("CharacterHand"));
		Assert.Equal("Start", Animation("Patient"));
		Assert.Contains("[sound] play cat cough", Output);
		Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.showInterstitial()", Output);
		Assert.True(Active("MucusStart") && !Active("MucusFirstTools"));
		Assert.True(Active("ArrowForward") && !Game.ButtonBackwardArrow.activeInHierarchy);
		Engine.Run(2.1f);
		Assert.Equal("Breathing_sad_loop", Animation("Patient"));
	}

	[Fact]
	public void ArrowsShowTheirPressedSprite()
	{
		// (950, 60) is a screen point over the forward arrow. Holding a finger there shows the
		// pressed sprite, and lifting it brings the normal one back.
		Input.SetFinger(0, true, new Vector2(950, 60));
		Engine.Step();
		Assert.Equal("right_B", SpriteOf("ArrowForwardSprite"));
		Input.SetFinger(0, false, new Vector2(950, 60));
		Engine.Step();
		Assert.Equal("right_A", SpriteOf("ArrowForwardSprite"));
	}

	[Fact]
	public void ForwardGoesThroughTheFourStagesAndBackReturns()
	{
		Do("tap ArrowForward");
		Assert.Equal(GameManager.CurrentState.FirstTools, Game.SceneState);
		Assert.Equal("Cat-hand-B", SpriteOf("CharacterHand"));
		Assert.True(!Active("MucusStart") && Active("MucusFirstTools") && Game.ButtonBackwardArrow.activeInHierarchy);

		Do("tap ArrowForward");
		Assert.Equal(GameManager.CurrentState.SecondTools, Game.SceneState);
		Assert.True(!Active("MucusFirstTools") && Active("MucusSecondTools"));
		// The moving tools slide into place over time; after two seconds they rest at y 100.
		Engine.Run(2);
		Assert.Equal(100, Engine.FindAny("MovingTools").transform.position.y, 0);

		Do("tap ArrowForward");
		Assert.Equal(GameManager.CurrentState.End, Game.SceneState);
		Assert.True(!Active("CameraMain") && Active("CameraLast") && !Active("ArrowForward"));
		Assert.True(Find<EndGameManager>("EndGameManager").enabled && Find<picManager>("picManager").enabled);
		Assert.Equal("Cat-hand-A", SpriteOf("CharacterHand"));
		Assert.Equal("Start", Animation("Patient"));
		Assert.False(Engine.FindAny("tool1").renderer.enabled);
		foreach (Renderer mucus in Game.AllActiveMucus) Assert.True(mucus.enabled);

		Do("tap ArrowBackward");
		Assert.Equal(GameManager.CurrentState.SecondTools, Game.SceneState);
		Assert.True(Active("CameraMain") && !Find<EndGameManager>("EndGameManager").enabled);
		Do("tap ArrowBackward");
		Do("tap ArrowBackward");
		Assert.Equal(GameManager.CurrentState.Start, Game.SceneState);
		Assert.True(Active("MucusStart") && !Game.ButtonBackwardArrow.activeInHierarchy);
	}

	void ToEnd()
	{
		Do("tap ArrowForward");
		Do("tap ArrowForward");
		// The wait matches the forward test, so the third tap comes after the tools have settled.
		Engine.Run(2);
		Do("tap ArrowForward");
	}

	[Fact]
	public void BackFromEndGivesBackTheSecondToolsStageAsItWas()
	{
		ToEnd();
		// Each back press is followed by 0.5 s so that it counts as a single press. Closer presses
		// would count as a double and ask to quit, which the final asserts rule out.
		Do("key Escape");
		Engine.Run(0.5f);
		Assert.True(Active("MucusSecondTools") && Active("MovingTools") && !Active("MucusStart"));
		Assert.Equal("Cat-hand-B", SpriteOf("CharacterHand"));
		Assert.True(Engine.FindAny("tool7").renderer.enabled && !Engine.FindAny("LazerEffect").renderer.enabled);
		Do("key Escape");
		Engine.Run(0.5f);
		Do("key Escape");
		Engine.Run(0.5f);
		Assert.Equal(GameManager.CurrentState.Start, Game.SceneState);
		Assert.DoesNotContain("error:", Output);
		Assert.DoesNotContain("[dialog]", Output);
	}

	[Fact]
	public void AfterThePhotoScreensBackButtonTheArrowsWorkAndForwardOpensItAgain()
	{
		ToEnd();
		Do("tap BackNavigateButton");
		Assert.False(Active("PhotoScreen"));
		Do("tap ArrowBackward");
		Do("tap ArrowForward");
		Assert.Equal(GameManager.CurrentState.End, Game.SceneState);
		Assert.True(Active("PhotoScreen") && Find<EndGameManager>("EndGameManager").enabled);
		Assert.DoesNotContain("error:", Output);
	}

	[Fact]
	public void BackKeyGoesOneStageBackAndLeavesFromTheStart()
	{
		Do("tap ArrowForward");
		Do("key Escape");
		Engine.Run(0.5f);
		Assert.Equal(GameManager.CurrentState.Start, Game.SceneState);
		Do("key Escape");
		// From the Start stage the back key leaves for character select instead of going back a
		// stage.
		Engine.Run(0.5f);
		Assert.Equal("2_Select_Character", Application.loadedLevelName);
	}

	[Fact]
	public void PageDoesNotChangeWhileAStoreShows()
	{
		Do("tap ArrowForward");
		Do("tap ButtonDayliReward");
		Engine.Run(1);
		// The back key closes the store here. The forward tap after it must still land on the
		// FirstTools stage, so neither the store nor its closing moved the page.
		Do("key Escape");
		Engine.Run(0.5f);
		Do("tap ArrowForward");
		Assert.Equal(GameManager.CurrentState.FirstTools, Game.SceneState);
	}

	[Fact]
	public void TelescopeOpensMovesItsLensAndCloses()
	{
		Do("tap TelescopeModeButton");
		Engine.Run(1.5f);
		Assert.True(Engine.FindAny("TelescopeTool").collider.enabled && !Engine.FindAny("EyesCollider").collider.enabled);
		Assert.False(Engine.FindAny("FadeLeft").collider.enabled);
		// Exactly one of the two lens targets shows.
		Assert.True(Engine.FindAny("targetTelescope-left").renderer.enabled ^ Engine.FindAny("targetTelescope-right").renderer.enabled);

		Do("tap TelescopeTool");
		Engine.Run(2);
		Assert.True(!Active("CameraMain") && !Active("CameraMain2"));
		Do("drag Joystick 240 600");
		Engine.Run(0.5f);
		// Dragging the joystick to (240, 600) moves the lens mask. The range only checks that it
		// moved within the view, not that it reached an exact point.
		Assert.InRange(Engine.FindAny("LensMask").transform.position.x, 280, 500);

		// Called directly to put the telescope into its finger view. A tap at (74, 160) then
		// leaves that view and turns the scene camera back on.
		Game.ActiveTelescopeForFinger(2);
		Assert.True(Active("TelescopeFinger2") && !Active("CameraRenderScene"));
		Do("tap 74 160");
		Assert.True(!Active("TelescopeFinger2") && Active("CameraRenderScene"));
		Do("tap TelescopeExit");
		Assert.True(Active("CameraMain") && Active("CameraMain2"));
	}

	[Fact]
	public void LeavingTheTelescopeGivesBackTheTreatmentViewAndItCanBeUsedAgain()
	{
		Do("tap ArrowForward");
		// Two rounds check that leaving the telescope resets it fully, so that a second use
		// behaves like the first.
		for (int i = 0; i < 2; i++)
		{
			Do("tap TelescopeModeButton");
			Engine.Run(1.5f);
			Do("tap TelescopeTool");
			Engine.Run(2);
			Assert.False(Active("CameraMain"));
			Do("tap TelescopeExit");
			Engine.Run(1.5f);
			Assert.True(Engine.FindAny("EyesCollider").collider.enabled && Engine.FindAny("FadeLeft").collider.enabled);
			Assert.Equal(1f, Find<tk2dBaseSprite>("FadeLeft").color.a, 3);
			Assert.True(Game.ButtonBackwardArrow.activeSelf && !Engine.FindAny("TelescopeTool").collider.enabled);
		}
	}

	[Fact]
	public void HomeLoadsTheMenuAndExitShowsTheExitAd()
	{
		Do("tap ButtonExit");
		Assert.Contains("[ads] StartApp showAd (back button)", Output);
		Do("tap ButtonHome");
		Assert.Equal("1_Main_Menu", Application.loadedLevelName);
	}
}
