/*
 * Presents the end-of-challenge screen. Enabling the object registers LayerEnd as the current
 * layer-close callback. ShowResult then plays music and voice, animates the result mark through
 * iTween into OnUpdateAnim, saves the clear, may grant the area reward and shows a character. All
 * button handlers require this screen to be the current layer and no reward dialog to be pending.
 * Update keeps native ad slot 2 hidden while a house ad or the review dialog is up, and shows it
 * otherwise. Screenshots hide this panel and the registered objects around the capture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チャレンジリザルトクラス
/// </summary>
public class ChallengeResult : MonoBehaviourExtension
{
	/// <summary>
	/// Delay before the mark animation, its fade-in and the effect timing all start.
	/// </summary>
	[SerializeField,Header("演出遅延時間")]
	float DIRECTION_WAIT = 0.25f;
	/// <summary>
	/// ShowResult overwrites the serialized value: 0.75 s on clear, 1 s on failure.
	/// </summary>
	[SerializeField, Header("結果マーク出現時間")]
	float RESULT_MARK_APPEAR_TIME = 0.25f;
	const float CHARA_SCALE = 0.7f;

	[SerializeField, Header("結果マークアンカー")]
	GameObject resultMarkAnchor;
	[SerializeField, Header("結果マーク")]
	tk2dSpriteController resultMark;
	[SerializeField, Header("結果マークエフェクト")]
	ParticleSystem[] resultMarkEffect;
	[SerializeField, Header("リトライボタン")]
	GameObject retryBtn;
	[SerializeField, Header("スクショボタン")]
	GameObject screenShotBtn;

	/// <summary>
	/// While true, every button handler returns early. It is set when the area reward is granted
	/// and cleared by the dialog callback GotAreaClearReward.
	/// </summary>
	bool isGotAreaClearReward = false;
	float resultMarkRotTime = 0f;
	/// <summary>
	/// Must be assigned through SetInvisibleScreenShotObj before any screenshot, because
	/// ScreenShotBeforeAfter reads its Length.
	/// </summary>
	GameObject[] invisibleScreenShotObj;

	[SerializeField, Header("キャラ表示アンカー")]
	Transform characterAnchor;

	//--------------------------------------------------

	/// <summary>
	/// OnEnable
	/// </summary>
	void OnEnable()
	{
		// Also runs when the screenshot flow reactivates the object, and OpenLayer's check keeps
		// the callback from being added twice.
		OpenLayer();
	}
	/// <summary>
	/// OnDIsable
	/// </summary>
	void OnDIsable()
	{
		CancelInvoke("OpenAreaClearRewardDialog");
	}

	/// <summary>
	/// レイヤー終了
	/// </summary>
	/// <param name="_closeType"></param>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// Closing this layer from outside acts like the challenge-select button with the same
		// guards, so nothing happens while the reward dialog is pending.
		ClickChallengeBtn();
	}

	void OpenLayer()
	{
		if (!IsActive())
		{
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		}
	}

	bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	bool isClear;
	/// <summary>
	/// リザルト表示
	/// </summary>
	/// <param name="_clear">trueなら成功、falseなら失敗</param>
	public void ShowResult(bool _clear)
	{
		isClear = _clear;

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		SingletonCustom<AudioManager>.Instance.BgmPlay(
			AudioManager.BGM_INDEX.CHALLENGE, 
			true, 0, GameDataParams.BGM_VOLUME * 0.5f);

		if (isClear)
		{
			AudioManager.VOICE_GIRL_INDEX voice = AudioManager.VOICE_GIRL_INDEX.CHALLENGE_CLEAR_0;
			// Random.Range with int bounds excludes the upper bound, so each of the two voices has
			// an even chance.
			if (Random.Range(0, 2) == 1)
			{
				voice = AudioManager.VOICE_GIRL_INDEX.CHALLENGE_CLEAR_1;
			}
			SingletonCustom<AudioManager>.Instance.VoicePlay(voice, false, 0f, 1f, 1f, 0.75f, false);
		}
		else
		{
			AudioManager.VOICE_GIRL_INDEX voice = AudioManager.VOICE_GIRL_INDEX.CHALLENGE_FAILED_0;
			if (Random.Range(0, 2) == 1)
			{
				voice = AudioManager.VOICE_GIRL_INDEX.CHALLENGE_FAILED_1;
			}
			SingletonCustom<AudioManager>.Instance.VoicePlay(voice, false, 0f, 1f, 1f, 1f, false);
		}

		RESULT_MARK_APPEAR_TIME = (isClear ? 0.75f : 1f);

		// Feeds OnUpdateAnim a value that rises linearly from 0 to 1 over the appear time, after
		// DIRECTION_WAIT. On clear the mark settles 0.25 + 0.75 = 1 s after ShowResult.
		iTween.ValueTo(gameObject, iTween.Hash(iTween.PARAM_LIST.FROM, 0f,
		                                       iTween.PARAM_LIST.TO, 1f,
		                                       iTween.PARAM_LIST.TIME, RESULT_MARK_APPEAR_TIME,
		                                       iTween.PARAM_LIST.DELAY, DIRECTION_WAIT,
		                                       iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
		                                       iTween.PARAM_LIST.CALL_UPDATE_METHOD, "OnUpdateAnim",
		                                       iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject));

		// Fades the mark in from transparent during the first quarter of the appear time, 0.1875 s
		// on clear.
		iTween.ColorFrom(resultMark.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0),
															iTween.PARAM_LIST.DELAY, DIRECTION_WAIT,
		                                                    iTween.PARAM_LIST.TIME, RESULT_MARK_APPEAR_TIME * 0.25f,
		                                                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear));

		if (isClear)
		{
			// The burst fires at 80% of the appear time plus the delay: 0.75 × 0.8 + 0.25 = 0.85 s
			// on clear, and 1 × 0.8 + 0.25 = 1.05 s on failure with effect 1.
			StartCoroutine(_PlayResultMarkEffect(0, (RESULT_MARK_APPEAR_TIME * 0.8f) + DIRECTION_WAIT));
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_CLEAR);
			// The stage clear is saved before the area check below, so this clear already counts
			// toward CheckChallengeClear.
			GameSaveData.SetChallengeClearData(GameSaveData.GetSelectChallengeAreaNo(), GameSaveData.GetSelectChallengeStageNo(), true, true);

			// エリアクリア報酬取得可能なら取得
			if (!GameSaveData.IsChallengeGotAreaClearReward(GameSaveData.GetSelectChallengeAreaNo()) && 
				GameSaveData.CheckChallengeClear(GameSaveData.GetSelectChallengeAreaNo()))
			{
				// The dialog opens 0.75 + 0.5 = 1.25 s after ShowResult, once the mark animation
				// has ended.
				Invoke("OpenAreaClearRewardDialog", RESULT_MARK_APPEAR_TIME + 0.5f);

				// 報酬取得中は他の操作を受け付けない
				isGotAreaClearReward = true;

				// Points and the got-reward flag are saved at once, not when the dialog closes, so
				// a later clear in the same area skips this branch.
				GameSaveData.AddHavePoint(1000, true);
				GameSaveData.SetChallengeGotAreaClearReward(GameSaveData.GetSelectChallengeAreaNo(), true);
			}

			SingletonCustom<CharacterManager>.Instance.Show(0, characterAnchor.position, CharacterManager.FaceType.SP_1, CHARA_SCALE, false, 0.5f);

			WaitAfterExec(1.5f, () => 
			{
				ReviewDialog.Show();
			});
		}
		else
		{
			retryBtn.SetActive(true);
			// Replaces every '0' character in the sprite name with '1', which switches the mark's
			// texture.
			resultMark.TextureName = resultMark.TextureName.Replace("0", "1");
			StartCoroutine(_PlayResultMarkEffect(1, (RESULT_MARK_APPEAR_TIME * 0.8f) + DIRECTION_WAIT));
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_FAILED);

			SingletonCustom<CharacterManager>.Instance.Show(0, characterAnchor.position, CharacterManager.FaceType.SP_3, CHARA_SCALE, false, 0.5f);
			SingletonCustom<CharacterManager>.Instance.SetEffectVisible(false);
        }

		AdManager.Instance.ShowNativeAd(2, true);
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	/// <param name="_value"></param>
	void OnUpdateAnim(float _value)
	{
		// Scale runs from 3 at value 0 down to 1 at value 1 (2 at 0.5), while the Z rotation
		// reaches 720 degrees.
		resultMark.transform.SetLocalScale(1f + (2.0f * (1f - _value)), 1f + (2.0f * (1f - _value)), 1f);
		resultMark.transform.SetLocalEulerAnglesZ(360f * (isClear ? 2f : 2f) * _value);
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		// クロスプロモーションチェック
		if (IsActive())
		{
			// Hides ad slot 2 while the house ad manager reports a native ad. Otherwise it shows
			// the slot again once it is not showing and no fade is running.
			if (SingletonCustom<HouseAdManager>.Instance.IsShowNative())
			{
				AdManager.Instance.ShowNativeAd(2, false);
			}
			else if (!AdManager.Instance.IsShowNativeAd(2) && !SingletonCustom<SceneManager>.Instance.GetFadeFlg())
			{
				AdManager.Instance.ShowNativeAd(2, true);
			}
		}
		else
		{
			// While another layer is on top, the ad is hidden only when the review dialog is open.
			if (ReviewDialog.IsOpen())
			{
				AdManager.Instance.ShowNativeAd(2, false);
			}
		}

		return;
	}

	/// <summary>
	/// OnDisable
	/// </summary>
	void OnDisable()
	{
	}

	/// <summary>
	/// エリアクリア報酬取得ダイアログ表示
	/// </summary>
	void OpenAreaClearRewardDialog()
	{
		SingletonCustom<DM>.Instance.OpenDialog(
			DM.PARAM_LIST.DIALOG_TEXT, "エリアクリア報酬として" + System.Environment.NewLine + "1000Pを獲得しました",
			DM.PARAM_LIST.POS_H, 0.6f,
			DM.PARAM_LIST.CALL_BACK, DM.List(GotAreaClearReward));
	}
	/// <summary>
	/// エリアクリア報酬を獲得
	/// </summary>
	void GotAreaClearReward()
	{
		isGotAreaClearReward = false;
	}

	/// <summary>
	/// リザルトマークエフェクト再生
	/// </summary>
	/// <param name="_waitTime"></param>
	/// <returns></returns>
	IEnumerator _PlayResultMarkEffect(int _no, float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		resultMarkEffect[_no].Play();
	}


	// レイヤーイベント---------------------------------
	/// <summary>
	/// チャレンジボタン押下
	/// </summary>
	public void ClickChallengeBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT);
		AdManager.Instance.ShowNativeAd(2, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// NEXTボタン押下
	/// </summary>
	public void ClickNextBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		int areaNo = GameSaveData.GetSelectChallengeAreaNo();
		int stageNo = GameSaveData.GetSelectChallengeStageNo();

		// このエリアのステージがまだあるなら
		if (stageNo < ChallengeData.STAGE_ONESET_NUM - 1)
		{
			GameSaveData.SetSelectChallengeStageNo(stageNo + 1);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
		}
		// このエリア最終ステージで、次エリアがあるなら
		else if (GameSaveData.CheckChallengeUnlockNeedClear(areaNo) && 
				 areaNo < SingletonCustom<ChallengeStageData>.Instance.GetAreaNum() - 1)
		{
			GameSaveData.SetSelectChallengeStageNo(0);
			GameSaveData.SetSelectChallengeAreaNo(areaNo + 1);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
		}
		else // ゲームおわり
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT);
		}

		AdManager.Instance.ShowNativeAd(2, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// タイトルボタン押下
	/// </summary>
	public void ClickTitleBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		AdManager.Instance.ShowNativeAd(2, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// リトライボタン押下
	/// </summary>
	public void ClickRetryBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		Scene_Challenge.isGameRetry = true;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
		AdManager.Instance.ShowNativeAd(2, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// LINEボタン押下
	/// </summary>
	public void ClickLineBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		PostShare.ToLINE(string.Empty);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// Twitterボタン押下
	/// </summary>
	public void ClickTwitterBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		PostShare.ToTwitter(string.Empty, string.Empty);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	/// <summary>
	/// スクリーンショットボタン押下
	/// </summary>
	public void ClickScreenShotBtn()
	{
		if (!IsActive() || isGotAreaClearReward) return;

		// Captures the whole screen as JPEG and calls ScreenShotBeforeAfter around the capture.
		// The file name carries the selected area and stage numbers.
		SingletonCustom<ScreenShotManager>.Instance.ScreenShot(ScreenShotBeforeAfter, null, 0, 0,
			Screen.width, Screen.height,
			"TTOD_Challenge[" + GameSaveData.GetSelectChallengeAreaNo() + "," +
			GameSaveData.GetSelectChallengeStageNo() + "]_[time]",
			ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	//-------------------------------------------------

	/// <summary>
	/// スクリーンショットから除外するオブジェクトを登録
	/// </summary>
	/// <param name="_objList"></param>
	public void SetInvisibleScreenShotObj(GameObject[] _objList)
	{
		invisibleScreenShotObj = _objList;
	}

	/// <summary>
	/// スクリーンショット保存直前と直後
	/// </summary>
	/// <param name="_before"></param>
	public void ScreenShotBeforeAfter(bool _before)
	{
		// Before the capture, the registered objects, the ad and this panel are hidden, then shown
		// again afterwards.
		if (_before)
		{
			for (int i = 0; i < invisibleScreenShotObj.Length; ++i)
			{
				invisibleScreenShotObj[i].SetActive(false);
			}
			// The after branch does not show the ad again. Update does that on a later frame when
			// its conditions hold.
			AdManager.Instance.ShowNativeAd(2, false);
			gameObject.SetActive(false);
		}
		else
		{
			for (int i = 0; i < invisibleScreenShotObj.Length; ++i)
			{
				invisibleScreenShotObj[i].SetActive(true);
			}
			gameObject.SetActive(true);
			SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
		}
	}
}
