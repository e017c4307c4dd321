/// <summary>
/// Progress states of an action: still doing it, stopped, or completed.
/// </summary>
public enum ActionState
{
    DoingAction, Stopped, Completed
}
