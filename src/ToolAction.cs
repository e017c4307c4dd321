/*
 * Base for tool behaviours: DoAction stores the tool and the target object, and the stop and
 * completion hooks do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class ToolAction 
{
	protected GameObject mucuRef;

	protected _Tool tool;

	protected ToolCallback callback;
	public ToolCallback Callback
	{
		get {
			return callback;
		}
	}

	public virtual void DoAction (_Tool tool, GameObject mucu) 
	{
		this.tool = tool;

		mucuRef = mucu;
	}

	public virtual void StopAction() { }

	public virtual void CompleteAction() { }
	public virtual void CompleteAction(GameObject obj) { }



}
