using UnityEngine;

/// <summary>
/// Touching the mucus only marks it; it fades out when ToolManager.DropperDrop calls CompleteAction
/// after the drops.
/// </summary>
public class ToolActionDropper : ToolActionSimpleAlpha
{
	public override void DoAction (_Tool tool, GameObject mucu)
	{
		this.tool = tool;
		mucuRef = mucu;
	}

	public override void CompleteAction ()
	{
		if (mucuRef == null) return;

		GameObject mucu = mucuRef;
		mucuRef = null;
		base.DoAction(tool, mucu);
	}
}
