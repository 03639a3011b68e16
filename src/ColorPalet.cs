using UnityEngine;

/// <summary>
/// The game's shared colours.
/// </summary>
public static class ColorPalet
{
    public static readonly Color white = new Color(1f, 1f, 1f, 1f);
    public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1f);
    public static readonly Color green = new Color(0f, 1f, 0f, 1f);
    public static readonly Color yellow = new Color(1f, 0.92f, 0.016f, 1f);

    /// <summary>
    /// Wraps _text in a rich text colour tag; _hexRGBA is e.g. "FFE71AFF".
    /// </summary>
    public static string ConvertColor(string _text, string _hexRGBA)
    {
        return "<color=#" + _hexRGBA + ">" + _text + "</color>";
    }
}
