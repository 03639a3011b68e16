using UnityEngine;

/// <summary>
/// App-wide constants.
/// </summary>
public static class Define
{
    // Store pages of this app. Placeholders: the real app ids are not in the scripts.
    public const string URL_IOS_STORE = "itms-apps://apps.apple.com/app/id0000000000";
    public const string URL_ANDROID_STORE = "market://details?id=com.example.archery";

    /// <summary>
    /// English assets and texts are used on every device whose language is not Japanese.
    /// </summary>
    public static bool IsEnglishLanguage()
    {
        return Application.systemLanguage != SystemLanguage.Japanese;
    }
}
