/// <summary>
/// Two item actions, either giving coins or unlocking something.
/// </summary>
public enum ItemPresentAction
{
    GiveCoin, Unlock
}
