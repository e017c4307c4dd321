/// <summary>
/// The mucus fades out through its SimpleAlphaAnimation, then stops taking hits and hides, as the
/// spray's does.
/// </summary>
public class ToolActionSimpleAlpha : ToolActionSpray
{
}
