/*
 * Tests the hand-tools stage, the tool bar and lantern, the telescope and the patient's reactions.
 * Treating opens a patient, moves to the tools and forces every MucusInit under MucusFirstTools to
 * show and collide, so each tool test can rely on any mucus being present. Press starts a drag the
 * way a finger would and returns where the finger now is, so later SetFinger moves continue from
 * there. Gone and Shown read the same renderer and collider flags the tools switch off as they
 * clean.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests : PatientTest
{
	/// <summary>The hand tools' stage, with every mucus of it showing.</summary>
	void Treating(string character = "Cat")
	{
		Patient(character);
		Do("tap ArrowForward");
		Engine.Run(2);
		// Both the renderer and the collider are enabled, because a mucus without its collider
		// could not be reached by a tool.
		foreach (MucusInit m in Engine.FindAny("MucusFirstTools").GetComponentsInChildren<MucusInit>())
		{
			m.renderer.enabled = true;
			m.collider.enabled = true;
		}
		Forget();
	}

	/// <summary>A finger down that has started a drag six pixels above where it pressed.</summary>
	static Vector2 Press(Vector2 at)
	{
		Input.SetFinger(0, true, at); Engine.Step();
		Input.SetFinger(0, true, at + new Vector2(0, 6)); Engine.Step();
		// The caller gets the moved position; for example, Press((100, 200)) leaves the finger at
		// (100, 206).
		return at + new Vector2(0, 6);
	}

	/// <summary>
	/// A mucus counts as removed only when both its collider and its renderer are off.
	/// </summary>
	static bool Gone(string mucus) { return !Engine.FindAny(mucus).collider.enabled && !Engine.FindAny(mucus).renderer.enabled; }
	static List<string> Shown(string part)
	{
		return Engine.FindAny(part).GetComponentsInChildren<MucusInit>().Where(m => m.renderer.enabled).Select(m => m.name).ToList();
	}

	[Theory]
	[InlineData("Dog", "d_dropper", "d-cuticle", "d-finger")]
	[InlineData("Koala", "k_dropper", "k-cuticle", "k-finger")]
	public void MucusTakesTheCharactersSprites(string character, string dropper, string cuticle, string finger)
	{
		Patient(character);
		Do("tap ArrowForward");
		// One step after the arrow tap is enough for the mucus sprites to be assigned.
		Engine.Step();
		Assert.Equal(dropper, SpriteOf("dr_1"));
		Assert.Equal(cuticle, SpriteOf("t_cu_1"));
		Assert.Equal(finger, SpriteOf("t_nail_1"));
		var fingers = Shown("MucusFirstTools").Where(n => n.StartsWith("ic_")).ToList();
		// The dog shows no ic_ mucus, while every ic_ mucus on the koala uses the swelling-finger
		// sprite.
		if (character == "Dog") Assert.Empty(fingers);
		else Assert.All(fingers, f => Assert.Equal("k_swelling_finger", SpriteOf(f)));
	}

	[Fact]
	public void EachKindStaysWithinItsCapAndCountsResetOnLoad()
	{
		var seen = new List<List<string>>();
		for (int seed = 1; seed <= 6; seed++)
		{
			// Seeds 1 to 6 each load a patient. Every one must show at most one ba_ mucus, at most
			// one ic_ mucus, and always t_nail_1.
			Random.seed = seed;
			Patient();
			Do("tap ArrowForward");
			Engine.Step();
			var shown = Shown("MucusFirstTools");
			Assert.True(shown.Count(n => n.StartsWith("ba_")) <= 1);
			Assert.True(shown.Count(n => n.StartsWith("ic_")) <= 1);
			Assert.Contains("t_nail_1", shown);
			seen.Add(shown);
		}
		// At least one of the six seeds must actually show a bandage mucus, so the cap is not met
		// simply by never picking one.
		Assert.Contains(seen, s => s.Count(n => n.StartsWith("ba_")) == 1);
		// Seed 4 was stored at index 3. Reloading with it must give the same names in the same
		// order, showing that counts from the earlier loads were reset.
		Random.seed = 4;
		Patient();
		Do("tap ArrowForward");
		Engine.Step();
		Assert.Equal(seen[3], Shown("MucusFirstTools"));
	}

	[Fact]
	public void OnlyOneTelescopeTargetSideShows()
	{
		Patient();
		Do("tap TelescopeModeButton");
		Engine.Run(0.5f);
		// The exclusive or passes only when exactly one of the two targets is showing.
		Assert.True(Engine.FindAny("targetTelescope-left").renderer.enabled ^ Engine.FindAny("targetTelescope-right").renderer.enabled);
	}

	[Fact]
	public void DraggingShowsTheHintAndEffectsThenSlidesBack()
	{
		Treating();
		var tool = Engine.FindAny("tool8").transform;
		Vector3 start = tool.position;
		// The press starts (5, 10) off the tool's position. The next assertion shows the tool
		// moves by the finger's delta of (100, 300) rather than jumping to the finger.
		Vector2 from = Press((Vector2)start + new Vector2(5, 10));
		Input.SetFinger(0, true, from + new Vector2(100, 300)); Engine.Step();
		Assert.Equal(start + new Vector3(100, 300, 0), tool.position);
		Assert.True(Engine.FindAny("hint").renderer.enabled);
		Assert.Equal("h-tool8", SpriteOf("hint"));
		Assert.True(Find<ParticleSystem>("SprayParticles").isPlaying && Active("SprayCloud"));
		Assert.Contains("[sound] play tool selected", Output);

		Input.SetFinger(0, false, from + new Vector2(100, 300)); Engine.Step();
		Assert.False(Engine.FindAny("hint").renderer.enabled);
		Assert.False(Find<ParticleSystem>("SprayParticles").isPlaying || Active("SprayCloud"));
		Engine.Run(2);
		// After release the tool slides back to y 150 within two seconds.
		Assert.Equal(150, tool.position.y, 0);
	}

	[Fact]
	public void FrameAnimationRunsWhileDraggingAndResets()
	{
		Treating();
		Vector2 from = Engine.FindAny("tool4").transform.position;
		Press(from);
		var frames = new HashSet<string>();
		// Forty one-pixel moves must show both frames, and release followed by 0.5 seconds returns
		// to the base frame.
		for (int i = 1; i <= 40; i++) { Input.SetFinger(0, true, from + new Vector2(0, i)); Engine.Step(); frames.Add(SpriteOf("tool4")); }
		Assert.Equal(new[] { "tool4", "tool4_b" }, frames.OrderBy(f => f));
		Input.SetFinger(0, false, from + new Vector2(0, 40)); Engine.Step();
		Engine.Run(0.5f);
		Assert.Equal("tool4", SpriteOf("tool4"));
	}

	[Fact]
	public void DragIsClampedOnItsLimitedAxis()
	{
		Treating();
		Vector2 from = Engine.FindAny("tool14").transform.position;
		Press(from);
		Input.SetFinger(0, true, new Vector2(700, 700)); Engine.Step();
		// The finger goes to (700, 700) but the tool stops at y 500. X follows the finger and z
		// stays at -5.
		Assert.Equal(new Vector3(700, 500, -5), Engine.FindAny("tool14").transform.position);
	}

	[Theory]
	[InlineData("tool1", "ic_3")]
	[InlineData("tool3", "pa_1")]
	[InlineData("tool4", "t_cl_1")]
	[InlineData("tool6", "ic_2")]
	[InlineData("tool7", "la_1")]
	[InlineData("tool8", "po_1")]
	[InlineData("tool12", "co_1")]
	public void ToolFadesItsMucusAway(string tool, string mucus)
	{
		Treating();
		Do("drag " + tool + " " + mucus);
		Engine.Run(1.5f);
		Assert.True(Gone(mucus));
		Assert.True(Find<tk2dBaseSprite>(mucus).color.a < 0.1f);
	}

	[Fact]
	public void AMucusNotInTheToolsListIsLeft()
	{
		Treating();
		// co_1 is cleaned by tool12 in the rows above, so tool1 must leave it in place.
		Do("drag tool1 co_1");
		Engine.Run(1.5f);
		Assert.False(Gone("co_1"));
	}

	[Fact]
	public void CuticleRemoverAlsoSlidesTheCuticle()
	{
		Treating();
		Do("drag tool14 t_cu_1");
		Engine.Run(1.5f);
		Assert.True(Gone("t_cu_1"));
		// The cuticle must end above y 330 as well as fade.
		Assert.True(Engine.FindAny("t_cu_1").transform.position.y > 330);
	}

	[Fact]
	public void BandageHoldsTheToolWhileTheClockRuns()
	{
		Treating();
		Do("drag tool9 ba_1");
		// Tool9 cannot be dragged while the bandage clock runs. It is released, with the mucus and
		// bandage gone, after four seconds.
		Assert.False(Find<Drag>("tool9").enabled);
		Engine.Run(1);
		Assert.True(Find<tk2dBaseSprite>("medicalBandage").color.a > 0.9f);
		Assert.Equal(1f, Engine.FindAny("Clock").transform.localScale.x, 1);
		Engine.Run(3);
		Assert.True(Find<Drag>("tool9").enabled);
		Assert.False(Engine.FindAny("ba_1").collider.enabled);
		Assert.True(Find<tk2dBaseSprite>("medicalBandage").color.a < 0.1f);
	}

	[Fact]
	public void NeedleRunsTheClockWhileItsMucusFadesAndItsInjectionReleasesIt()
	{
		Treating();
		Do("drag tool10 ne_li_2");
		Assert.False(Find<Drag>("tool10").enabled);
		Engine.Run(1);
		Assert.True(Find<tk2dBaseSprite>("ne_li_2").color.a < 0.1f);
		Assert.Equal(1f, Engine.FindAny("Clock").transform.localScale.x, 1);
		// Tapping the needle logs the injection, makes it draggable again and removes ne_li_2's
		// collider.
		Do("tap tool10");
		Assert.Contains("MedicalInjectionAbsorb", Output);
		Assert.True(Find<Drag>("tool10").enabled);
		Assert.False(Engine.FindAny("ne_li_2").collider.enabled);
	}

	[Fact]
	public void CutterSoundsOncePerMucus()
	{
		Treating();
		Do("drag tool11 t_nail_1");
		Engine.Run(2);
		// A second drag onto the same nail must not repeat the sound, but a different nail adds
		// one.
		Do("drag tool11 t_nail_1");
		Engine.Run(2);
		Assert.Single(Output.Split('\n'), l => l == "[sound] play cutter nail");
		Do("drag tool11 t_nail_2");
		Assert.Equal(2, Output.Split('\n').Count(l => l == "[sound] play cutter nail"));
	}

	[Fact]
	public void DropperLetsThreeDropsFallAndTheThirdTapCompletes()
	{
		Treating();
		Do("drag tool2 dr_1");
		Assert.False(Find<Drag>("tool2").enabled);
		// Two taps let drops fall without finishing, and only the third tap removes dr_1 and frees
		// the dropper.
		for (int i = 0; i < 2; i++) { Do("tap tool2"); Engine.Run(0.3f); }
		Assert.True(Engine.FindAny("drop").renderer.enabled);
		Assert.False(Gone("dr_1"));
		Do("tap tool2");
		Engine.Run(1.5f);
		Assert.True(Gone("dr_1"));
		Assert.True(Find<Drag>("tool2").enabled);
		Assert.False(Engine.FindAny("drop").renderer.enabled);
	}

	[Fact]
	public void TweezerShowsThePlateAndTheThornFallsOnIt()
	{
		Treating();
		Vector2 from = Engine.FindAny("tool5").transform.position, to = Engine.FindAny("tw_1").transform.position;
		Press(from);
		// The finger stays held on the thorn. The plate rises to y 180 while the finger is held
		// and returns to y -100 after release.
		Input.SetFinger(0, true, to); Engine.Step();
		Engine.Run(0.7f);
		Assert.Contains("[sound] play thorn fall metal", Output);
		Assert.Equal("tweezers_after shaking", Animation("Patient"));
		Engine.Run(2);
		Assert.Equal(180, Engine.FindAny("metal_plate").transform.position.y, 0);
		Input.SetFinger(0, false, to); Engine.Step();
		Engine.Run(2);
		Assert.Equal(-100, Engine.FindAny("metal_plate").transform.position.y, 0);
	}

	[Fact]
	public void ToolBarThenLanternLightsTheMucusAndTurnsThePage()
	{
		Patient();
		Do("tap Tool1Bar");
		// Two taps on Tool1Bar enlarge Tool1 to 1.3, fade its tip and bring the lantern to x 760,
		// while the state stays Start.
		Do("tap Tool1Bar");
		Engine.Run(2);
		Assert.Equal(1.3f, Engine.FindAny("Tool1").transform.localScale.x, 1);
		Assert.True(Find<tk2dBaseSprite>("Tool1Tip").color.a < 0.1f);
		Assert.Equal(760, Engine.FindAny("Lantern").transform.position.x, 0);
		Assert.Equal(GameManager.CurrentState.Start, Game.SceneState);

		// Tapping the lantern lights it, disables its collider so it cannot be tapped again, and
		// moves the state to FirstTools.
		Do("tap Lantern");
		Assert.Equal("flashlight_1", SpriteOf("Lantern"));
		Assert.True(Active("LanternLight") && !Engine.FindAny("Lantern").collider.enabled);
		Assert.Equal(GameManager.CurrentState.FirstTools, Game.SceneState);
	}

	[Fact]
	public void LazerShowsItsEffectWithPain()
	{
		Treating();
		Vector2 at = Engine.FindAny("tool7").transform.position;
		// The finger presses tool7 without dragging, so the effect and the pain animation follow
		// press and release alone.
		Input.SetFinger(0, true, at); Engine.Step();
		Assert.True(Engine.FindAny("LazerEffect").renderer.enabled);
		Assert.Equal("pain_start", Animation("Patient"));
		Input.SetFinger(0, false, at); Engine.Step();
		Assert.False(Engine.FindAny("LazerEffect").renderer.enabled);
		Assert.Equal("pain_end", Animation("Patient"));
	}

	[Fact]
	public void ReactionsPlayOnceThenBreatheAndStopAfterTheEnd()
	{
		Patient();
		// The test waits 2.5 seconds after loading before the first tap.
		Engine.Run(2.5f);
		Do("tap EyesCollider");
		Assert.Equal("Blinck_on touch", Animation("Patient"));
		Assert.Contains("[sound] play cat blink", Output);
		// After one second the blink has given way to the sad breathing loop.
		Engine.Run(1);
		Assert.Equal("Breathing_sad_loop", Animation("Patient"));

		Do("tap FaceCollider");
		Do("tap FaceCollider");
		Assert.Equal("double touch over the face", Animation("Patient"));
		Do("tap Hanky");
		Assert.Equal("laugh", Animation("Patient"));
		Assert.Contains("[sound] play cat laugh", Output);

		// Once animations are stopped, a tap on the eyes leaves the patient on "Start".
		Game.SpineCharacter.StopAnimations();
		Do("tap EyesCollider");
		Assert.Equal("Start", Animation("Patient"));
	}
}
