// Stand-in for the ad service (house ads / cross-promotion of the maker's other apps): no ad shows; the app list holds placeholder store pages.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自社広告管理
/// </summary>
public class HouseAdManager : SingletonCustom<HouseAdManager>
{
	/// <summary>
	/// MAX stands for the current recommendation.
	/// </summary>
	public enum HouseAdType
	{
		SWIMMING_ON_DESK,
		VOLLEYBALL_ON_DESK,
		LORMERIO_LINE,
		MAX
	}

	[Serializable]
	public class AppData
	{
		public string url;

		public string GetUrl()
		{
			return url;
		}
	}

	private const string STORE_URL = "https://play.google.com/store/apps/details?id=app.example.no";

	/// <summary>
	/// The ad service's app list: callers index it up to 20.
	/// </summary>
	private const int APP_DATA_NUM = 21;

	[SerializeField, Header("アプリ一覧")]
	public List<AppData> appDataList = CreateAppDataList();

	private static List<AppData> CreateAppDataList()
	{
		List<AppData> list = new List<AppData>();
		for (int i = 0; i < APP_DATA_NUM; i++)
		{
			list.Add(new AppData { url = STORE_URL + i });
		}
		return list;
	}

	public string GetAppUrl(HouseAdType _type)
	{
		// No ad service picks a recommendation: it is the first app.
		return appDataList[_type == HouseAdType.MAX ? 0 : (int)_type].GetUrl();
	}

	public void OpenRecommendAppStore(HouseAdType _type)
	{
		Application.OpenURL(GetAppUrl(_type));
	}

	/// <summary>
	/// No ad service to fetch the recommendation's icon and text from: the sprites stay as they are.
	/// </summary>
	public void UpdateRecommendApp(tk2dBaseSprite _text, tk2dBaseSprite _icon)
	{
	}

	public void ShowRecommendNative(bool _isShow)
	{
	}

	public bool IsShowNative()
	{
		return false;
	}

	public bool CheckShowLineFriendRegister()
	{
		return false;
	}

	public void PresentLineFriendRegister()
	{
	}
}
