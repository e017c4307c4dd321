// The teeth and mouth of the patient scene, in MucusParts[2]: teeth with their shapes, the tooth
// gallery, the mouth's water, and the teeth tools on the tray that slides in.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Teeth
	{
		public static void Build(GameObject part)
		{
			var moving = Obj("MovingTools", 512, -150, -5, part);
			Add<SimpleSlideAnimation>(moving, s => { s.Speed = 4; s.InitialPosition = new Vector3(512, -150, -5); s.DesiredPosition = new Vector3(512, 100, -5); s.SensitivityToStop = 0.5f; });
		}
	}
}
