// Stand-in for the SocialConnector plugin (the OS share sheet): records each share and opens its URL.
using System.Collections.Generic;
using UnityEngine;

public static class SocialConnector
{
    public static readonly List<string[]> Shares = new List<string[]>();   // text, url, image path

    public static void Share(string text, string url = null, string textureUrl = null)
    {
        Shares.Add(new[] { text, url, textureUrl });
        if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
    }
}
