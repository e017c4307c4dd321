/// <summary>
/// Delegate type receiving an item id and a tick, both passed as strings.
/// </summary>
public delegate void TimerTick(string itemId, string tick);
