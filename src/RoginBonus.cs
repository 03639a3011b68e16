using System;
using UnityEngine;

/// <summary>
/// ログインボーナスダイアログ
/// The first start of each day grants BONUS_POINT and shows the dialog until it is closed; any other start ends at once.
/// Either way the end callback runs exactly once, since the title's buttons wait for it.
/// </summary>
public class RoginBonus : MonoBehaviour
{
	private const string PREF_ROGIN_BONUS_DATE = "PREF_ROGIN_BONUS_DATE";

	[SerializeField, Header("ボーナスポイント")]
	private int BONUS_POINT = 100;

	[SerializeField, Header("ダイアログ")]
	private GameObject dialogObj;

	[SerializeField, Header("ポイントテキスト")]
	private TextMesh pointText;

	private Action callBackEndProcess;

	private bool isEnd = false;

	void Start()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");

		if (PlayerPrefs.GetString(PREF_ROGIN_BONUS_DATE, string.Empty) == today)
		{
			End();
			return;
		}

		// Granted and saved before the dialog shows, so leaving early cannot grant it twice.
		PlayerPrefs.SetString(PREF_ROGIN_BONUS_DATE, today);
		GameSaveData.AddHavePoint(BONUS_POINT, true);

		pointText.text = "+" + BONUS_POINT + "P";
		dialogObj.SetActive(true);
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);
	}

	/// <summary>
	/// Sets the end callback; if the dialog has already ended, it runs at once.
	/// </summary>
	public void SetCallBackEndProcess(Action _callBack)
	{
		callBackEndProcess = _callBack;

		if (isEnd)
		{
			CallEndProcess();
		}
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void ClickClose()
	{
		if (isEnd || SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		End();
	}

	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		if (isEnd)
		{
			return;
		}

		if (_closeType != SceneManager.LayerCloseType.CHANGE_SCENE)
		{
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}
		End();
	}

	void End()
	{
		isEnd = true;
		Destroy(gameObject);
		CallEndProcess();
	}

	void CallEndProcess()
	{
		// Cleared before the call, so the callback can never run twice.
		Action callBack = callBackEndProcess;
		callBackEndProcess = null;

		if (callBack != null)
		{
			callBack();
		}
	}
}
