/// <summary>
/// Four animation kinds, pairing Default or Loop with EasyOut or Linear timing.
/// </summary>
public enum AnimationType{
    Default_EasyOut, Default_Linear, Loop_EasyOut, Loop_Linear
}
