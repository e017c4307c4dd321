/*
 * Plays the nail cutter sound once per new target; a repeat call with the same target does
 * nothing.
 */
using UnityEngine;

public class ToolActionCutterNail : ToolAction 
{

	public override void DoAction (_Tool tool, GameObject mucu)
	{
		if (mucuRef == mucu) return;
		
		base.DoAction(tool, mucu);
		
		AudioManager.Instance.PlayCutterNailSound();
	}
	
	public override void CompleteAction ()
	{
		base.CompleteAction();
	}
	
}
