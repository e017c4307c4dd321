using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The end condition and callback of each animation component, in the touch demo scene.</summary>
public class AnimationTests : GameTest
{
	public AnimationTests() { Load("StartMenu"); }

	static GameObject Made(string name)
	{
		var g = new GameObject(name);
		g.AddComponent<tk2dSprite>();
		return g;
	}

	[Fact]
	public void BasicScaleKeepsOneAnimationPerObjectAndCallsBackAfterTheReturnTrip()
	{
		var t = Made("scaled").transform;
		var calls = new List<string>();
		// This Scale is replaced by the next one on the same transform, so its callback never
		// runs.
		BasicAnimation.Instance.Scale(t, new Vector3(2, 2, 2), 10f, () => calls.Add("dropped"));
		// The final true makes the scale go back to where it started (1) before the callback runs.
		BasicAnimation.Instance.Scale(t, new Vector3(0.5f, 0.5f, 0.5f), 10f, () => calls.Add("back"), true);
		Engine.Run(0.3f);
		// After 0.3 s the object is on its way to 0.5, and no callback has run yet.
		Assert.True(t.localScale.x < 0.9f && calls.Count == 0);
		Engine.Run(1);
		Assert.Equal(new[] { "back" }, calls);
		Assert.Equal(1f, t.localScale.x, 1);
		// A call without a callback must still reach its target, here zero.
		BasicAnimation.Instance.Scale(t, Vector3.zero, 10f);
		Engine.Run(2);
		Assert.Equal(0f, t.localScale.x, 1);
	}

	[Fact]
	public void ScaleAnimationStopsNearItsTargetAndCallsBackOnce()
	{
		var s = Made("grow").AddComponent<SimpleScaleAnimation>();
		s.InitialScale = Vector3.one; s.DesiredScale = new Vector3(2, 2, 2); s.Speed = 5;
		int calls = 0;
		s.ScaleToDesiredPos(() => calls++);
		Engine.Run(0.2f);
		// Pause holds the scale and the progress made so far, which the check below reads as over
		// 10 percent.
		s.Pause();
		Engine.Run(1);
		Assert.True(s.transform.localScale.x < 1.9f && calls == 0 && s.GetPercentage() > 10);
		// Resuming without a callback keeps the one passed first, which still runs exactly once.
		s.ScaleToDesiredPos();
		Engine.Run(2);
		Assert.Equal(1, calls);
		// At the end the component stops playing and disables itself.
		Assert.False(s.IsPlaying || s.enabled);
	}

	[Theory]
	[InlineData(AnimationType.Default_EasyOut)]
	[InlineData(AnimationType.Default_Linear)]
	public void SlideReachesItsPositionAndCallsBack(AnimationType type)
	{
		var s = Made("slide").AddComponent<SimpleSlideAnimation>();
		s.InitialPosition = Vector3.zero; s.DesiredPosition = new Vector3(100, 0, 0); s.Speed = 2; s.SensitivityToStop = 2; s.Type = type;
		int calls = 0;
		s.SlideToDesiredPos(() => calls++);
		Engine.Run(0.25f);
		float quarter = s.transform.position.x;
		Engine.Run(3);
		Assert.Equal(1, calls);
		Assert.InRange(s.transform.position.x, 98f, 102f);
		// At 0.25 s with Speed 2 a linear slide has covered about half of the 100 units (45 to
		// 55); the easy-out slide must lie between 35 and 45.
		Assert.InRange(quarter, type == AnimationType.Default_Linear ? 45f : 35f, type == AnimationType.Default_Linear ? 55f : 45f);
	}

	[Fact]
	public void LinearSlideStopsOnItsPositionWhenTheStepsDoNotDivideTheWay()
	{
		var s = Made("linear").AddComponent<SimpleSlideAnimation>();
		// With Speed 7 the steps do not divide 100 evenly, yet the slide must end exactly on 100
		// and call back.
		s.DesiredPosition = new Vector3(100, 0, 0); s.Speed = 7; s.Type = AnimationType.Default_Linear;
		int calls = 0;
		s.SlideToDesiredPos(() => calls++);
		Engine.Run(1);
		Assert.Equal(1, calls);
		Assert.Equal(100f, s.transform.position.x, 3);
	}

	[Fact]
	public void LoopSlideStartsAgainFromItsInitialPosition()
	{
		var s = Made("loop").AddComponent<SimpleSlideAnimation>();
		s.InitialPosition = Vector3.zero; s.DesiredPosition = new Vector3(100, 0, 0); s.Speed = 2; s.SensitivityToStop = 2; s.Type = AnimationType.Loop_Linear;
		int calls = 0;
		s.SlideToDesiredPos(() => calls++);
		var seen = new List<float>();
		for (int i = 0; i < 90; i++) { Engine.Step(); seen.Add(s.transform.position.x); }
		// A position under 10 after the 20th step shows the loop has started again from
		// InitialPosition.
		Assert.Contains(seen, x => x < 10 && seen.IndexOf(x) > 20);
		// A looping slide never finishes, so it never calls back and stays enabled.
		Assert.Equal(0, calls);
		Assert.True(s.enabled);
	}

	[Fact]
	public void AlphaFadesASpriteOrATintAndCallsBackOnce()
	{
		var sprite = Made("fading").AddComponent<SimpleAlphaAnimation>();
		sprite.Speed = 2;
		int calls = 0;
		// FadeIn without a callback must not run the fade-out callback a second time.
		sprite.FadeOut(g => calls++);
		Engine.Run(1);
		sprite.FadeIn();
		Engine.Run(1);
		Assert.Equal(1, calls);
		Assert.Equal(1f, sprite.GetComponent<tk2dSprite>().color.a, 1);

		var g = new GameObject("tinted");
		// With no tk2dSprite the alpha of the material's _TintColor is faded instead.
		g.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 0.5f));
		var tint = g.AddComponent<SimpleAlphaAnimation>();
		tint.FadeOut();
		Engine.Run(0.5f);
		// Half a second into fading out from 0.5 leaves the alpha between 0.2 and 0.3.
		Assert.InRange(g.renderer.material.GetColor("_TintColor").a, 0.2f, 0.3f);
		// ResetAlpha sets the top the fade-in returns to, so it ends at 0.5, not 1.
		tint.ResetAlpha(0.5f);
		tint.FadeIn(x => calls++);
		Engine.Run(1.5f);
		Assert.Equal(2, calls);
		Assert.Equal(0.5f, g.renderer.material.GetColor("_TintColor").a, 3);
	}

	[Fact]
	public void ClockSweepsShrinksAndCallsBackOnce()
	{
		var g = new GameObject("clock");
		// The clock starts at scale 0: it grows to 1, the hand turns to -90 degrees by 1.5 s, then
		// it shrinks back to 0 and calls back.
		g.transform.localScale = Vector3.zero;
		var hand = new GameObject("hand");
		hand.transform.parent = g.transform;
		var clock = g.AddComponent<ClockTimerAnimation>();
		Example.Build.Set(clock, "clockPoint", hand.transform);
		int calls = 0;
		clock.PlayAnimation(() => calls++);
		Engine.Run(1.5f);
		Assert.Equal(1f, g.transform.localScale.x, 1);
		Assert.Equal(-90f, hand.transform.localEulerAngles.z, 0);
		Engine.Run(3);
		Assert.Equal(1, calls);
		Assert.Equal(0f, g.transform.localScale.x, 1);
	}

	[Fact]
	public void DemoPiecesMoveWithinTheirBoundsAndTheBulletGoesAfterTwoSeconds()
	{
		var bug = Engine.FindAny("Bug").transform;
		var moving = Engine.FindAny("MovingBug").transform;
		var spinner = Engine.FindAny("Spinner").transform;
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			Assert.InRange(bug.position.x, 690f, 710f);
			Assert.InRange(bug.position.y, 190f, 210f);
			Assert.InRange(moving.position.x, 100f, 200f);
		}
		Assert.InRange(System.Math.Abs(spinner.eulerAngles.z), 0f, 300f);
		Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Find<tk2dSprite>("AdaptedSprite").color);
		Assert.Null(Engine.FindAny("Bullet"));
	}
}
