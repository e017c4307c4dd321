/// <summary>
/// The finger fixer treats the mucus like the simple tools: it fades out.
/// </summary>
public class ToolActionFixerFinger : ToolActionSimpleAlpha
{
}
