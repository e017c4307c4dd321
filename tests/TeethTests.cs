/*
 * Tests the teeth stage by driving it with scripted input and simulated time. The constructor
 * opens the patient, taps the forward arrow twice, runs two seconds and calls Forget. Each test
 * then drags tools, shakes, taps or presses keys through Do, advances time with Engine.Run or
 * Engine.Step, and asserts on sprite names, colours, renderer and component flags, and the Output
 * text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TeethTests : PatientTest
{
	public TeethTests()
	{
		Patient();
		Do("tap ArrowForward");
		Do("tap ArrowForward");
		Engine.Run(2);
		Forget();
	}

	/// <summary>
	/// The shape is the last character of the tooth's sprite name; for example, a sprite named
	/// "up01t1m" gives 'm'.
	/// </summary>
	static char Shape(string tooth) { return SpriteOf(tooth).Last(); }
	static Color RootColor(string tooth) { return Find<tk2dBaseSprite>(tooth + "Root").color; }

	[Fact]
	public void EachToothHasAShapeAndAColour()
	{
		// These are the only root colours a tooth may have. The third is the one tool3 whitens in
		// Tool31WhitensOnlyAYellowTooth.
		var colours = new[] { new Color(1f, 1f, 1f, 1f), new Color(0.44f, 0.44f, 0.42f, 1f), new Color(0.76f, 0.61f, 0.33f, 1f) };
		foreach (string tooth in Example.Teeth.Names)
		{
			Assert.Contains(Shape(tooth), "gmc");
			// The sprite name must be the tooth name followed by exactly one shape letter, so
			// Shape never picks up part of the name itself.
			Assert.Equal(tooth + Shape(tooth), SpriteOf(tooth));
			Assert.Contains(RootColor(tooth), colours);
		}
	}

	[Theory]
	[InlineData("tool1", 'g', true)]
	[InlineData("tool2", 'm', true)]
	[InlineData("tool5", 'c', false)]
	public void OnlyTheMatchingToolCleansAShape(string tool, char shape, bool cries)
	{
		// FirstOrDefault returns null when no tooth has, or lacks, the shape, and then that half
		// of the check is skipped.
		string tooth = Example.Teeth.Names.FirstOrDefault(t => Shape(t) == shape);
		string other = Example.Teeth.Names.FirstOrDefault(t => Shape(t) != shape);
		if (tooth != null)
		{
			Do("drag " + tool + " " + tooth);
			Engine.Run(2.5f);
			// The alpha is compared to one decimal place, so the fade only has to be nearly
			// complete after 2.5 seconds. Of these rows, only tool5 on a 'c' tooth cleans without
			// the cry sound.
			Assert.Equal(0f, Find<tk2dBaseSprite>(tooth).color.a, 1);
			Assert.Equal(cries, Output.Contains("[sound] play tooth cry"));
		}
		if (other != null)
		{
			Do("drag " + tool + " " + other);
			Engine.Run(2.5f);
			// On a tooth of another shape the alpha must stay exactly 1.
			Assert.Equal(1f, Find<tk2dBaseSprite>(other).color.a);
		}
	}

	[Fact]
	public void Tool31WhitensOnlyAYellowTooth()
	{
		// The two root colours are set here so the result does not depend on the colours the stage
		// assigned.
		Find<tk2dBaseSprite>("lo02t002Root").color = new Color(0.76f, 0.61f, 0.33f, 1f);
		Find<tk2dBaseSprite>("up01t1Root").color = new Color(0.44f, 0.44f, 0.42f, 1f);
		Do("drag tool3 lo02t002");
		Engine.Run(1.5f);
		// At 1.5 seconds the blue channel must lie between its start of 0.33 and white, so the
		// whitening is gradual rather than instant.
		Assert.InRange(RootColor("lo02t002").b, 0.4f, 0.9f);
		Engine.Run(2);
		Assert.Equal(Color.white, RootColor("lo02t002"));
		Do("drag tool3 up01t1");
		Engine.Run(3.5f);
		// After 3.5 seconds the grey tooth's red channel is still 0.44, so tool3 left it alone.
		Assert.Equal(0.44f, RootColor("up01t1").r);
	}

	[Theory]
	[InlineData("lo01t001", "dt001", "_8_0", "lo010", "lo01_8_0")]
	[InlineData("up02t2", "u02t2", "_12_0", "up0", "up_12_0")]
	[InlineData("lo02t002", "dt002", "def", "lo020", "lo02t002w")]
	[InlineData("up01t1", "u01t1", "close", "up0", "up0")]
	public void PullingAToothByShakingThenPickingItsReplacement(string tooth, string companion, string button, string empty, string replaced)
	{
		// Dragging tool4 onto a tooth shows that tooth's outline and the shaking device, and hides
		// tool4 by setting its alpha to 0.
		Do("drag tool4 " + tooth);
		Assert.True(Engine.FindAny("shape_" + tooth).renderer.enabled);
		Assert.True(Engine.FindAny("device").renderer.enabled && Engine.FindAny("deviceShake").renderer.enabled);
		Assert.Equal(1f, Find<tk2dBaseSprite>(companion).color.a);
		Assert.Equal(0f, Find<tk2dBaseSprite>("tool4").color.a);

		Do("shake");
		Assert.False(Engine.FindAny("device").renderer.enabled);
		Assert.True(Engine.FindAny(button).renderer.enabled && Find<tk2dButton>(button).enabled);
		Engine.Run(1.2f);
		Assert.Equal(empty, SpriteOf(tooth + "Root"));
		// A speed of -1 means the outline animation plays backwards after the tooth comes out.
		Assert.Equal(-1f, Find<Animation>("shape_" + tooth)["shape_" + tooth].speed);

		Do("tap " + button);
		// In the "close" row the replaced sprite equals the empty one, so closing the picker
		// leaves the socket empty.
		Assert.Equal(replaced, SpriteOf(tooth + "Root"));
		Assert.False(Engine.FindAny("bgTeeth").renderer.enabled || Engine.FindAny("_8_0").renderer.enabled);
		Assert.True(Find<Drag>("tool4").enabled);
		Assert.Contains("[sound] play tooth in place", Output);

		// Moves tool4 off the tooth to y 300 before pulling the same tooth again. The repeat shake
		// must not reopen the picker.
		Do("drag tool4 " + Engine.FindAny(tooth).transform.position.x + " 300");
		Do("drag tool4 " + tooth);
		Do("shake");
		Assert.False(Engine.FindAny("bgTeeth").renderer.enabled);
		string second = tooth == "lo02t002" ? "up01t1" : "lo02t002";
		Do("drag tool4 " + second);
		Do("shake");
		Engine.Run(1.2f);
		Do("tap _10_0");
		// Cutting the last four characters keeps the jaw prefix: "up01t1" becomes "up" + "_10_0",
		// and "lo02t002" becomes "lo02" + "_10_0".
		Assert.Equal(second.Substring(0, second.Length - 4) + "_10_0", SpriteOf(second + "Root"));
		// Replacing a second tooth must not change the first tooth's replacement.
		Assert.Equal(replaced, SpriteOf(tooth + "Root"));
	}

	[Fact]
	public void AShakeWhileDraggingIsIgnored()
	{
		Vector2 from = Engine.FindAny("tool4").transform.position, to = Engine.FindAny("up01t1").transform.position;
		// The finger presses the tool, moves six pixels to start a drag, then stays held over the
		// tooth. The shake therefore arrives mid-drag.
		Input.SetFinger(0, true, from); Engine.Step();
		Input.SetFinger(0, true, from + new Vector2(0, 6)); Engine.Step();
		Input.SetFinger(0, true, to); Engine.Step();
		Do("shake");
		Assert.False(Engine.FindAny("bgTeeth").renderer.enabled);
	}

	[Fact]
	public void WaterFillsToTheFirstFrameAndDrainsBack()
	{
		Do("drag tool3 Mouth");
		Engine.Run(0.5f);
		Assert.True(Engine.FindAny("Water").renderer.enabled);
		Assert.Contains("[sound] play tool3 sound", Output);
		Engine.Run(1);
		// After 1.5 seconds the water has settled on its first frame and the tool3 sound has
		// stopped.
		Assert.Equal("water_1", SpriteOf("Water"));
		Assert.False(Find<AudioSource>("tool3").isPlaying);

		// Tool3 is moved out of the mouth before tool6 is dragged in. The water must then change
		// frame within 0.3 seconds and hide within 1.3 seconds.
		Do("drag tool3 300 200");
		Do("drag tool6 Mouth");
		Engine.Run(0.3f);
		Assert.NotEqual("water_1", SpriteOf("Water"));
		Engine.Run(1);
		Assert.False(Engine.FindAny("Water").renderer.enabled);
	}

	[Fact]
	public void LeavingTheMouthStopsTheWater()
	{
		Do("drag tool3 Mouth");
		Engine.Run(0.35f);
		Do("drag tool3 300 200");
		// Moving the tool out at 0.35 seconds freezes the water on its current frame and stops
		// both the sound and the particles.
		string frame = SpriteOf("Water");
		Engine.Run(1);
		Assert.Equal(frame, SpriteOf("Water"));
		Assert.False(Find<AudioSource>("tool3").isPlaying || Find<ParticleSystem>("WaterParticles").isPlaying);
	}

	[Fact]
	public void KeyKReloadsTheLevel()
	{
		var before = Engine.FindAny("GameManager");
		Do("key K");
		Assert.Equal("3_Patient2", Application.loadedLevelName);
		// A fresh GameManager object shows that the scene was really reloaded rather than kept.
		Assert.NotSame(before, Engine.FindAny("GameManager"));
	}

	[Fact]
	public void DrillSpinsWhileItMayAndThePlateTiltsTool1()
	{
		var drill = Find<drillRotate>("tool1");
		Do("tap tool1");
		var sprites = new System.Collections.Generic.HashSet<string>();
		// Over six steps the sprite must take both names, so it alternates while rotating.
		for (int i = 0; i < 6; i++) { Engine.Step(); sprites.Add(SpriteOf("tool1")); }
		Assert.Equal(new[] { "tool1", "tool1_rotation" }, sprites.OrderBy(s => s));
		// Once rotation is switched off, the sprite stays on whichever frame it last showed.
		drill.canRotate = false;
		Engine.Run(0.2f);
		string last = SpriteOf("tool1");
		Engine.Run(0.2f);
		Assert.Equal(last, SpriteOf("tool1"));

		Vector2 from = Engine.FindAny("tool1").transform.position, plate = Engine.FindAny("plate").transform.position;
		Input.SetFinger(0, true, from); Engine.Step();
		Input.SetFinger(0, true, from + new Vector2(0, 6)); Engine.Step();
		Input.SetFinger(0, true, plate); Engine.Step();
		// After the tool is dragged onto the plate and 200 pixels above it, tool1 must be tilted
		// to 30 degrees.
		Input.SetFinger(0, true, plate + new Vector2(0, 200)); Engine.Step();
		Assert.Equal(30f, Engine.FindAny("tool1").transform.localEulerAngles.z);
	}
}
