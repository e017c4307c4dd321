/// <summary>
/// The sixteen tool kinds, as named values.
/// </summary>
public enum ToolType
{
    Ice, MedicalDrop, Patch, NailFile, Tweezer, FixerBrokenFinger, Lazer, MedicalSpray, MedicalBandage, Needle, CutterNail, CottonTweezer, RaspadorNail, CuticleRemover, LensTool, RaioX
}
