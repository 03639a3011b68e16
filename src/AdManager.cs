// Stand-in for the ad service (banners, full-screen, native and video ads): no ad shows, no video ad is ever available.
using System;
using UnityEngine;

/// <summary>
/// 広告管理
/// </summary>
public class AdManager : SingletonCustom<AdManager>
{
	public enum BANNER_POS
	{
		BOTTOM
	}

	public enum STAGE
	{
		LAUNCH
	}

	public void ShowBanner(BANNER_POS _pos, bool _isShow = true)
	{
	}

	public void ShowFullScreen(int _stage)
	{
	}

	public void ShowiMobileTextPopUp()
	{
	}

	public void ShowNativeAd(int _no, bool _isShow)
	{
	}

	public bool IsShowNativeAd(int _no = 0)
	{
		return false;
	}

	/// <summary>
	/// Nothing to load: the callback runs at once, since ball select reaches the match only through it.
	/// </summary>
	public void NativeLoadStart(Action _callBack)
	{
		if (_callBack != null)
		{
			_callBack();
		}
	}

	public bool IsCanPlayVideoAds(bool _isShowDialog)
	{
		return false;
	}

	/// <summary>
	/// No video ad plays: the callback hears at once that it was not watched.
	/// </summary>
	public void PlayVideoAds(Action<bool> _callBack)
	{
		if (_callBack != null)
		{
			_callBack(false);
		}
	}

	/// <summary>
	/// False: no quit dialog of the ad service, so the game asks itself.
	/// </summary>
	public bool ShowAppQuitDialog()
	{
		return false;
	}
}
