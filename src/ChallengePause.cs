/*
 * Drives the pause panel of a challenge stage. Show registers LayerEnd as the scene manager's
 * current layer-close callback, sets the global pause level to ALL, opens the panel and fills the
 * description with the current stage's clear conditions. Every button handler first checks
 * IsActive, so input counts only while this panel's callback is the current one. The title,
 * challenge-select and retry buttons start a scene change. The return button, or the layer being
 * closed from outside through LayerEnd, runs ClosePause, which hides the panel, reports
 * CloseComplete and lifts the pause.
 */
using UnityEngine;

/// <summary>
/// チャレンジ関連ポーズクラス
/// </summary>
public class ChallengePause : MonoBehaviourExtension
{
	[SerializeField,Header("ポーズオブジェクト")]
	GameObject pauseObj;
	[SerializeField, Header("サウンドマネージャー")]
	SoundManager soundManager;

	[SerializeField, Header("説明文")]
	TextMesh descText;

	//--------------------------------------------------

	/// <summary>
	/// レイヤー終了通知
	/// </summary>
	/// <param name="_closeType"></param>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClosePause();
	}

	void OpenLayer()
	{
		// Stops a repeated Show from registering the same callback a second time.
		if (!IsActive())
		{
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		}
	}

	bool IsActive()
	{
		// Compares delegates, so this is true only while the current layer's close callback
		// targets this instance's LayerEnd.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	public void Show()
	{
		OpenLayer();

		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.ALL);

		pauseObj.SetActive(true);
		// Reads the stage instance built by ChallengeStageManager.CreateStage, so Show needs that
		// to have run first.
		descText.text = SingletonCustom<ChallengeStageManager>.Instance.GetStage().clearConditions;
	}

	/// <summary>
	/// タイトルボタン押下
	/// </summary>
	public void ClickTitleBtn()
	{
		if (!IsActive()) return;

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// チャレンジモードボタン押下
	/// </summary>
	public void ClickChallengeBtn()
	{
		if (!IsActive()) return;

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// リトライボタン押下
	/// </summary>
	public void ClickRetryBtn()
	{
		if (!IsActive()) return;

		// The retry flag is static, so its value survives the scene load that follows.
		Scene_Challenge.isGameRetry = true;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	public void ClickReturnBtn()
	{
		if (!IsActive()) return;

		ClosePause();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	/// <summary>
	/// ポーズ閉じる
	/// </summary>
	public void ClosePause()
	{
		// A call while this pause is not the current layer changes nothing, not even the pause
		// level.
		if (!IsActive()) return;

		pauseObj.SetActive(false);

		SingletonCustom<SceneManager>.Instance.CloseComplete();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}
	/// <summary>
	/// ヘルプボタン押下
	/// </summary>
	public void ClickHelpBtn()
	{
		if (!IsActive()) return;

		SingletonCustom<Scene_Help>.Instance.ShowHelp();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// サウンドボタン押下
	/// </summary>
	public void ClickSoundBtn()
	{
		if (!IsActive()) return;

		soundManager.ClickConfigBtn();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//--------------------------------------------------

	public bool IsShow()
	{
		// Reports only the panel object's active state, independent of the layer check that the
		// buttons use.
		return pauseObj.activeSelf;
	}
}
