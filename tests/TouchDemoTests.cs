/*
 * Tests the StartMenu touch demo. Single taps, double taps, a two-finger twist and a pinch are
 * checked against cube colours, rotation and a pinch counter. Reloads are detected by counting
 * "[level] StartMenu" lines in Output.
 */
using UnityEngine;
using Xunit;

public class TouchDemoTests : GameTest
{
	public TouchDemoTests() { Load("StartMenu"); }

	[Fact]
	public void DemoObjectsReactToTapDoubleTapAndTwistAndTheButtonsReload()
	{
		var tap = Engine.FindAny("TapCube").renderer.material;
		Do("tap TapCube");
		Assert.NotEqual(Color.white, tap.color);
		Assert.Equal(1f, tap.color.a);
		var twoFingers = Engine.FindAny("DoubleTapCube").renderer.material;
		Do("tap DoubleTapCube");
		Assert.Equal(Color.white, twoFingers.color);
		Do("tap2 DoubleTapCube");
		Assert.NotEqual(Color.white, twoFingers.color);

		var twist = Engine.FindAny("TwistCube").transform;
		Vector2 at = twist.position;
		Input.SetFinger(0, true, at); Engine.Step();
		Input.SetFinger(1, true, at + new Vector2(100, 0)); Engine.Step();
		// The second finger swings from +(100, 0) to +(0, 100) around the first, a quarter turn,
		// so the cube turns 90 degrees and resets on release.
		Input.SetFinger(1, true, at + new Vector2(0, 100)); Engine.Step();
		Assert.Equal(90f, twist.eulerAngles.z, 1);
		EasyTouch.SetEnablePinch(false);
		Input.SetFinger(0, false, at); Input.SetFinger(1, false, at + new Vector2(0, 100)); Engine.Step();
		Assert.Equal(0f, twist.eulerAngles.z);
		int pinches = 0;
		EasyTouch.On_PinchOut += g => pinches++;
		Do("pinch TapCube 50");
		Assert.True(pinches > 0);

		Do("tap 512 43");
		// Splitting on the marker gives one more piece than its count, so 2 means the first load
		// plus one reload.
		Assert.Equal(2, Output.Split("[level] StartMenu").Length - 1);
		Do("tap ExitButton");
		Assert.Equal(3, Output.Split("[level] StartMenu").Length - 1);
	}
}
