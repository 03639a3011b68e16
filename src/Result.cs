/*
 * Drives the result screen, which has one layout root per game mode. Init hides every root and
 * resets the point-get button sprite. Show stops the BGM, activates the root for the selected mode
 * and hands off to that mode's setup method. While the component is enabled, Update runs an
 * ad-availability check about once a second. The video ad callback grants 100 points on completion
 * and then restarts the stage BGM.
 */
using UnityEngine;

/// <summary>
/// クラス：結果画面
/// </summary>
public class Result : MonoBehaviourExtension {
	/// <summary>モード別レイアウトルート</summary>
	[SerializeField, Header("モード別レイアウトルート")]
	private GameObject[] arrayRoot;
	/// <summary>一人用 到達エリア 今回 ルート</summary>
	[SerializeField, Header("一人用到達エリア（今回）ルート")]
	private Transform rootSingleCurrentAreaNum;
	/// <summary>一人用 到達エリア 今回 スプライトルート</summary>
	[SerializeField, Header("一人用到達エリア（今回）スプライトルート")]
	private Transform rootSingleCurrentSpriteRoot;
	/// <summary>一人用 到達エリア 今回 スプライト配列</summary>
	[SerializeField, Header("一人用到達エリア（今回）スプライト配列")]
	private tk2dSprite[] arraySingleCurrentSpAreaNum;
	/// <summary>一人用 到達エリア 今回 X座標配列</summary>
	private readonly float[] ARRAY_CURRENT_TEXT_POS_X = new float[] { 0.0f, -40.0f, -95.0f };
	/// <summary>一人用 到達エリア 最高 ルート</summary>
	[SerializeField, Header("一人用到達エリア（最高）ルート")]
	private Transform rootSingleRecordAreaNum;
	/// <summary>一人用 到達エリア 最高 スプライト配列</summary>
	[SerializeField, Header("一人用到達エリア（最高）スプライト配列")]
	private tk2dSprite[] arraySingleRecordSpAreaNum;
	/// <summary>一人用 到達エリア 最高 X座標配列</summary>
	private readonly float[] ARRAY_RECORD_TEXT_POS_X = new float[] { 0.0f, -26.0f, -52.0f };
	/// <summary>一人用 獲得ポイント</summary>
	[SerializeField, Header("一人用獲得ポイント")]
	private TextMesh textGetPoint;
	/// <summary>結果発表 タイトル</summary>
	[SerializeField, Header("結果発表タイトル")]
	private GameObject captionTitle;
	/// <summary>到達エリアのキャプション</summary>
	[SerializeField, Header("到達エリアキャプション")]
	private GameObject captionCurrentArea;
	/// <summary>背景画像カラー設定配列</summary>
	[SerializeField, Header("背景画像カラークラス")]
	private SpriteColorSetter[] arrayBackSpColorSetter;
	/// <summary>記録更新マーク</summary>
	[SerializeField, Header("記録更新マーク")]
	private tk2dSprite spNewRecordMark;
	/// <summary>記録更新時エフェクトルート</summary>
	[SerializeField, Header("記録更新時エフェクトルート")]
	private GameObject objRecordEffectRoot;
	/// <summary>ボタン配列</summary>
	[SerializeField, Header("アニメーションさせるボタン")]
	private GameObject[] arrayAnimButton;
	/// <summary>プレイヤー勝敗画像</summary>
	[SerializeField, Header("対戦用プレイヤー勝敗画像")]
	private tk2dSprite[] arrayPlayerResultSp;
	/// <summary>ボタン配列</summary>
	[SerializeField, Header("アニメーションさせるボタン")]
	private GameObject[] arrayAnimButtonMulti;
	/// <summary>勝敗結果</summary>
	[SerializeField, Header("勝敗表示画像")]
	private tk2dSprite[] arrayNetworkResultSp;
	/// <summary>キャラを出現させる場所</summary>
	[SerializeField, Header("キャラ表示位置用アンカー")]
	private GameObject charAnchor;
	/// <summary>ポイントを獲得するボタンに入ったスプライト</summary>
	[SerializeField, Header("ポイントゲットボタン")]
	private tk2dSprite pointGetButton;
	/// <summary>再生できる時間を計算するため</summary>
	private float intervalTime;
	/// <summary>
	/// 表示中判定
	/// </summary>
	/// <returns>true 表示中</returns>
	public bool IsShow() {
		// The screen counts as shown while any mode root is active, so this stays true until Init
		// hides them again.
		for(int i = 0; i < arrayRoot.Length; i++) {
			if(arrayRoot[i].activeSelf) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show() {
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);

		GameSaveData.MainGameMode game_mode = GameSaveData.GetSelectGameMode();
		// The mode's enum value is used directly as the index into arrayRoot, so the inspector
		// order of roots must match the enum order. A mode with no case below still gets its root
		// activated.
		arrayRoot[(int)game_mode].SetActive(true);
		switch(game_mode) {
			case GameSaveData.MainGameMode.SINGLE:
				this.SetSingleResult();
				break;
			case GameSaveData.MainGameMode.MULTI:
				this.SetMultiResult();
				break;
			case GameSaveData.MainGameMode.NETWORK:
				this.SetNetworkResult();
				break;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		for(int i = 0; i < arrayRoot.Length; i++) {
			arrayRoot[i].SetActive(false);
		}

		pointGetButton.SetSprite("pointget_2");
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		// Frame times are summed and the check runs once the total reaches one second; the counter
		// then resets to zero. At 60 fps it fires on about every 60th frame.
		intervalTime += Time.deltaTime;
		if (intervalTime >= 1.0f) {
			CheckCanPlayVideoAds();
			intervalTime = 0.0f;
		}
	}	

	/// <summary>
	/// 動画広告生成判定
	/// </summary>
	private void CheckCanPlayVideoAds() {
	}

	/// <summary>
	/// 一人用モード リザルト設定
	/// </summary>
	private void SetSingleResult() {

	}

	/// <summary>
	/// 対戦モード リザルト設定
	/// </summary>
	private void SetMultiResult() {

	}

	/// <summary>
	/// 通信対戦モード リザルト設定
	/// </summary>
	private void SetNetworkResult() {

	}

	/// <summary>
	/// ポイントゲットボタン押下
	/// </summary>
	public void ClickPoingGet() {
		// Clicks are ignored while a scene fade is in progress, so the dialog never opens
		// mid-transition.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}

		SingletonCustom<PointGetManager>.Instance.OpenDialog();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// video広告再生
	/// </summary>
	private void PlayVideoAd() {
		// CompleteVideoAd is passed as the callback and is told whether the ad finished.
		AdManager.Instance.PlayVideoAds(CompleteVideoAd);
	}

	/// <summary>
	/// Videoの再生完了時のコールバック
	/// </summary>
	/// <param name="_success">true 広告終了 false 止めた</param>
	private void CompleteVideoAd(bool _success) {
		// Only a finished ad awards points: 100 are added to the save data first, then the same
		// amount is shown by the point-get effect.
		if (_success) {
            GameSaveData.AddHavePoint(100);
            SingletonCustom<PointGetProduction>.Instance.Play(100);
        }

		// Whether or not the ad finished, the selected stage's BGM restarts with a cross-fade at
		// the standard volume, but only while sound is enabled.
		if(SingletonCustom<AudioManager>.Instance.IsSound()) {
			// BGM再生
			SingletonCustom<AudioManager>.Instance.BgmPlay(
				SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm(),
				isCrossFade: true,
				volume: GameDataParams.BGM_VOLUME
			);
		}
	}
}
