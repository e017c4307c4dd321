/// <summary>
/// The patch covers the mucus: it fades out like the simple tools.
/// </summary>
public class ToolActionPatch : ToolActionSimpleAlpha
{
}
