using System;
using UnityEngine;

/// <summary>
/// SNSへの投稿
/// </summary>
public static class PostShare
{
	private const string TWITTER_URL = "https://twitter.com/intent/tweet?text=";
	private const string LINE_URL = "https://line.me/R/msg/text/?";

	/// <summary>
	/// Without a link, this app's store page is shared.
	/// </summary>
	public static void ToTwitter(string _text, string _url)
	{
		Application.OpenURL(TWITTER_URL + Uri.EscapeDataString(_text) + "&url=" + Uri.EscapeDataString(string.IsNullOrEmpty(_url) ? StoreUrl() : _url));
	}

	/// <summary>
	/// LINE takes text only: without one, this app's store page is shared.
	/// </summary>
	public static void ToLINE(string _text)
	{
		Application.OpenURL(LINE_URL + Uri.EscapeDataString(string.IsNullOrEmpty(_text) ? StoreUrl() : _text));
	}

	private static string StoreUrl()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? Define.URL_IOS_STORE : Define.URL_ANDROID_STORE;
	}
}
