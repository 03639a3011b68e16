/*
 * Runs the main game scene as a chain of states on StateBaseClass. Resume registers this layer's
 * close callback, shows the bottom banner, restarts the stage BGM, initializes the game and UI
 * managers, and enters the start state. The chain goes from start to main, which updates
 * MainGameManager every frame unless paused. It then reaches game end, which MainGameManager
 * triggers through the callback handed to Init; game end waits for the game-set effect and then
 * shows the result.
 */
using UnityEngine;

/// <summary>
/// クラス：メルチチャレンジゲーム
/// </summary>
public class Scene_MainGame : StateBaseClass {
	/// <summary>
	/// backボタンで戻ってきたときの処理
	/// </summary>
	public override void Resume() {
		base.Resume();

		this.OpenLayer();

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);

		SingletonCustom<AudioManager>.Instance.BgmPlay(
			SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm(),
			isCrossFade: true,
			volume: GameDataParams.BGM_VOLUME
		);

		// The callback given here is the only way shown for play to end: invoking it switches to
		// the game-end states.
		SingletonCustom<MainGameManager>.Instance.Init(
			() => {
				this.SetState(this.StateGameEndInit, this.StateGameEnd);
			}
		);

		SingletonCustom<GameUiManager>.Instance.Init();

		this.SetState(this.StateStartInit, this.StateStart);
	}

	/// <summary>
	/// レイヤー終了処理
	/// </summary>
	/// <param name="_closeType">閉じた種類</param>
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		this.ReturnScene();
	}

	/// <summary>
	/// このレイヤーの初回表示処理
	/// </summary>
	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(this.LayerEnd);
	}

	/// <summary>
	/// このレイヤーがアクティブか判定
	/// </summary>
	/// <returns>true:アクティブ</returns>
	private bool IsActive() {
		// The layer is active only while its LayerEnd is the current close callback. Delegates
		// compare equal by target and method, so this freshly made delegate matches the one
		// registered in OpenLayer.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(this.LayerEnd);
	}

	/// <summary>
	/// スタート演出開始前処理
	/// </summary>
	private void StateStartInit() {

	}

	/// <summary>
	/// スタート演出
	/// </summary>
	private void StateStart() {
		// StateStart moves straight on to the main states.
		this.SetState(this.StateMainInit, this.StateMain);
	}



	/// <summary>
	/// メイン処理初期化
	/// </summary>
	private void StateMainInit() {
		SingletonCustom<MainGameManager>.Instance.GameStart();
	}

	/// <summary>
	/// メイン処理
	/// </summary>
	private void StateMain() {
		// While the pause menu is shown, the game manager gets no update, which freezes play.
		if(SingletonCustom<GameUiManager>.Instance.IsShowPause) {
			return;
		}

		SingletonCustom<MainGameManager>.Instance.UpdateMethod();
	}

	/// <summary>
	/// ゲーム演出開始前処理
	/// </summary>
	private void StateGameEndInit() {
		SingletonCustom<GameUiManager>.Instance.PlayGameSetEffect();
	}

	/// <summary>
	/// ゲーム演出
	/// </summary>
	private void StateGameEnd() {
		// Waits until the game-set effect has finished, then closes any pause menu, shows the
		// result and sets no further state.
		if(!SingletonCustom<GameUiManager>.Instance.IsPlayGameSetEffect()) {
			SingletonCustom<GameUiManager>.Instance.ClosePause();
			SingletonCustom<GameUiManager>.Instance.ShowResult();
			this.SetState(null, 0.0f);
		}
	}

	/// <summary>
	/// LateUpdate
	/// </summary>
	public override void LateUpdateMethod() {
		base.LateUpdateMethod();

		SingletonCustom<MainGameManager>.Instance.LateUpdateMethod();
	}

	/// <summary>
	/// 一時停止ボタン押下
	/// </summary>
	public void ClickPauseButton() {
		if(!this.IsActive()) {
			return;
		}

		// A pause tap is ignored while touch 0 is held and BallThrowUI reports the pitcher arrow
		// as touched.
		if(
			SingletonCustom<TouchManager>.Instance.TouchFlg(0) && 
			SingletonCustom<BallThrowUI>.Instance.IsTouchPitcherArrow()
		) {
			return;
		}

		SingletonCustom<GameUiManager>.Instance.ShowPause();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	private void ReturnScene() {
		// The back button opens the pause menu in any mode except network; in network mode it does
		// nothing.
		if(
			!GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK) &&
			!GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK)
		) {
			SingletonCustom<GameUiManager>.Instance.ShowPause();
		}
	}

	System.DateTime saveTime = new System.DateTime();
	bool isShowCutNetworkDialog = false;

	/// <summary>
	/// アプリケーション離脱
	/// </summary>
	private void OnApplicationPause(bool isPause) {
		// Once the result is shown, leaving or returning to the app changes nothing.
		if(SingletonCustom<GameUiManager>.Instance.IsShowResult) {
			return;
		}

		if(isPause) {
			if(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK)) {
				// In network mode, leaving the app only records the time for the check on return.
				// Other modes open the pause menu if it is not already open.
				this.saveTime = System.DateTime.Now;
			}
			else {
				if(!SingletonCustom<GameUiManager>.Instance.IsShowPause) {
					SingletonCustom<GameUiManager>.Instance.ShowPause();
				}
			}
		}
		else {
			// The flag is set once the dialog is shown, so the disconnect dialog opens only once.
			if(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK) && !this.isShowCutNetworkDialog) {
				// Being away 60 seconds or more counts as a disconnect. For example, 65 seconds
				// away opens the dialog once, and its callback loads the title scene.
				if((System.DateTime.Now - this.saveTime).TotalSeconds >= 60.0f) {
					this.isShowCutNetworkDialog = true;
					SingletonCustom<DM>.Instance.OpenDialog(
						DM.PARAM_LIST.DIALOG_TEXT, "通信が切断されました" + System.Environment.NewLine + "タイトルへ戻ります",
						DM.PARAM_LIST.SHOW_BACK_FADE, true,
						DM.PARAM_LIST.CALL_BACK, (System.Action)(() => {
							SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
						})
					);
					StateBaseClass.SetPauseFlg(PAUSE_LEVEL.GAME);
				}
			}
		}
	}

	/// <summary>
	/// Blurredの切り替え
	/// </summary>
	public void ClickDebugBlurred() {
		SingletonCustom<BallThrowUI>.Instance.isBlurred = !SingletonCustom<BallThrowUI>.Instance.isBlurred;
	}
}
