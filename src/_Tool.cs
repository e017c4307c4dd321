using UnityEngine;

/// <summary>
/// Sits on a tool's tip, a child of the object that carries Drag. Type is set in the scene; Action
/// is given by ToolManager.Start and run by MucusInit when the tip touches a mucus.
/// </summary>
public class _Tool : MonoBehaviour
{
	public ToolType Type;

	public ToolAction Action { get; set; }
}
