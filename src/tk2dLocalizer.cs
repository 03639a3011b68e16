/// <summary>
/// Localisation switches of the 2D Toolkit texts.
/// </summary>
public static class tk2dLocalizer
{
    // Debug switch: shows the English help pages on any language.
    public static bool isDebug = false;
}
