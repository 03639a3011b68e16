using System;
using UnityEngine;

/// <summary>
/// 無料ポイント獲得
/// </summary>
public class PointGetManager : SingletonCustom<PointGetManager>
{
	/// <summary>
	/// Offers GameDataParams.VIDEO_AD_POINT for watching a video ad, or says none can be had now.
	/// </summary>
	public void OpenDialog()
	{
		if (AdManager.Instance.IsCanPlayVideoAds(false))
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "動画を見て" + GameDataParams.VIDEO_AD_POINT + "Pを" + Environment.NewLine + "獲得しますか？",
				DM.PARAM_LIST.SHOW_BACK_FADE, true,
				DM.PARAM_LIST.CALL_BACK, DM.List(PlayVideoAd, null));
		}
		else
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "現在獲得できる" + Environment.NewLine + "無料ポイントはありません",
				DM.PARAM_LIST.SHOW_BACK_FADE, true);
		}
	}

	void PlayVideoAd()
	{
		AdManager.Instance.PlayVideoAds(CompleteVideoAd);
	}

	void CompleteVideoAd(bool _success)
	{
		// Only a fully watched ad pays; the production adds and saves the points.
		if (_success)
		{
			SingletonCustom<PointGetProduction>.Instance.Play(GameDataParams.VIDEO_AD_POINT, true, null, 0, true);
		}
	}
}
