using UnityEngine;

/// <summary>
/// Fades the mucus out and slides it away through its SimpleSlideAnimation.
/// </summary>
public class ToolActionSimpleAlphaMove : ToolActionSimpleAlpha
{
	public override void DoAction (_Tool tool, GameObject mucu)
	{
		if (mucuRef == mucu) return;

		base.DoAction(tool, mucu);

		SimpleSlideAnimation simpleSlideAnim = mucu.GetComponent<SimpleSlideAnimation>();
		if (simpleSlideAnim != null) {
			simpleSlideAnim.SlideToDesiredPos();
		}
	}
}
