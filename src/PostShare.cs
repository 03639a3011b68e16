using System;
using UnityEngine;

/// <summary>
/// SNSへの投稿
/// </summary>
public static class PostShare
{
	private const string TWITTER_URL = "https://twitter.com/intent/tweet?text=";
	private const string LINE_URL = "https://line.me/R/msg/text/?";

	public static void ToTwitter(string _text, string _url)
	{
		string url = TWITTER_URL + Uri.EscapeDataString(_text);
		if (!string.IsNullOrEmpty(_url))
		{
			url += "&url=" + Uri.EscapeDataString(_url);
		}
		Application.OpenURL(url);
	}

	public static void ToLINE(string _text)
	{
		Application.OpenURL(LINE_URL + Uri.EscapeDataString(_text));
	}
}
