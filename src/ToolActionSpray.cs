/*
 * Fades the target out, and when the fade ends the GameObject overload of CompleteAction hides it
 * and disables its collider. A target without a SimpleAlphaAnimation only logs a warning and is
 * never completed.
 */
using UnityEngine;

public class ToolActionSpray : ToolAction {

    public override void DoAction (_Tool tool, GameObject mucu)
	{
		if (mucuRef == mucu) return;
		base.DoAction(tool, mucu);

		SimpleAlphaAnimation simpleAlphaAnim = mucu.GetComponent<SimpleAlphaAnimation>();

		if (simpleAlphaAnim != null) {
            simpleAlphaAnim.FadeOut(CompleteAction);
		} else {
			Debug.LogWarning("This mucu dont have a SimpleAlphaAnimation component");
		}
	}

	public override void CompleteAction (GameObject obj)
	{
        mucuRef.collider.enabled = false;
        mucuRef.renderer.enabled = false;
    }
}
