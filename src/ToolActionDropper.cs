using UnityEngine;

/// <summary>
/// Touching the mucus holds the dropper on it; the mucus fades out when ToolManager.DropperDrop
/// calls CompleteAction after the drops, and the dropper goes back to its place.
/// </summary>
public class ToolActionDropper : ToolActionSimpleAlpha
{
	public override void DoAction (_Tool tool, GameObject mucu)
	{
		if (mucuRef == mucu) return;

		this.tool = tool;
		mucuRef = mucu;

		// DropperDrop lets drops fall only while the dropper cannot be dragged.
		tool.transform.parent.GetComponent<Drag>().enabled = false;
	}

	public override void CompleteAction ()
	{
		if (mucuRef == null) return;

		tool.transform.parent.GetComponent<Drag>().enabled = true;
		tool.transform.parent.GetComponent<SimpleSlideAnimation>().SlideToDesiredPos();

		GameObject mucu = mucuRef;
		mucuRef = null;
		base.DoAction(tool, mucu);
	}
}
