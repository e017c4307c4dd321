/*
 * Applies the bandage: the tool's drag is disabled and the medicalBandage object fades in. When
 * the clock timer animation finishes, CompleteAction fades the bandage out, re-enables the drag,
 * slides the tool back and disables the target's collider.
 */
using UnityEngine;

public class ToolActionMedicalBandage : ToolAction 
{

	public override void DoAction(_Tool tool, GameObject mucu)
	{
		if (mucuRef == mucu) return;
		
		base.DoAction(tool, mucu);

		tool.transform.parent.GetComponent<Drag>().enabled = false;

		GameObject.Find ("medicalBandage").GetComponent<SimpleAlphaAnimation>().FadeIn();

		GameObject.FindObjectOfType<ClockTimerAnimation>().PlayAnimation(delegate {
			CompleteAction();
		});
	}

	public override void CompleteAction ()
	{
		GameObject.Find ("medicalBandage").GetComponent<SimpleAlphaAnimation>().FadeOut();

		tool.transform.parent.GetComponent<Drag>().enabled = true;
		
		tool.transform.parent.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos();
		mucuRef.collider.enabled = false;
	}
}
