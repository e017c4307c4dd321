/*
 * Runs the clock timer while the target itself fades out; the timer callback restores the tool's
 * drag, slides the tool back and disables the target's collider.
 */
using UnityEngine;

public class ToolActionSimpleTimerAndAlpha : ToolAction {

	public override void DoAction (_Tool tool, GameObject mucu)
    {
        if (mucuRef == mucu) return;

        base.DoAction(tool, mucu);

        tool.transform.parent.GetComponent<Drag>().enabled = false;
        GameObject.FindObjectOfType<ClockTimerAnimation>().PlayAnimation(delegate {
            CompleteAction();
        });

        // The timer is started before the fade, so a target without a SimpleAlphaAnimation still
        // completes when the clock ends.
        SimpleAlphaAnimation simpleAlphaAnim = mucu.GetComponent<SimpleAlphaAnimation>();
		if (simpleAlphaAnim != null) {
			simpleAlphaAnim.FadeOut();
		} else {
			Debug.LogWarning("This mucu dont have a SimpleAlphaAnimation component");
		}
	}

	public override void CompleteAction ()
	{
        tool.transform.parent.GetComponent<Drag>().enabled = true;

		tool.transform.parent.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos();
		mucuRef.collider.enabled = false;
	}
}
