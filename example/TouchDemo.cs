// The touch demo, "StartMenu", that GuiLayer, GuiOneFinger and ExitButton load: objects that
// react to a tap, a two-finger double tap and a twist, the two GUI headers with their "Main menu"
// button, an exit EasyButton, and the small animated pieces (a spinner, bugs, a bullet, a sprite
// whose colour follows its adapter).
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class TouchDemo
	{
		public static void Build()
		{
			Scenes.GuiCamera();
			Add<EasyTouch>(Obj("EasyTouch"));
			GameObject cube(string name, float x)
			{
				var g = Obj(name, x, 400);
				Add<MeshRenderer>(g);
				Box(g, 150, 150);
				return g;
			}
			Add<Tap>(cube("TapCube", 200));
			Add<TwoDoubleTap>(cube("DoubleTapCube", 512));
			Add<Twist>(cube("TwistCube", 824));
			Add<GuiLayer>(Obj("GuiLayer"));
			Add<GuiOneFinger>(Obj("GuiOneFinger"));
			var exit = Obj("ExitButton", 950, 700);
			Box(exit, 100, 100);
			Add<EasyButton>(exit);
			Add<ExitButton>(exit);

			Add<SlowRotate>(Obj("Spinner", 512, 600));
			Add<MoveBug>(Obj("MovingBug", 100, 200));
			Add<BugMovement>(Obj("Bug", 700, 200));
			Add<Bullet>(Obj("Bullet", 300, 200));
			var adapted = Obj("AdaptedSprite", 512, 200);
			Sprite(adapted, "adapted");
			Add<tk2dAnimationAdapter>(adapted, a => a.color = new Color(1, 0.5f, 0.5f, 1));
		}
	}
}
