/*
 * Runs the challenge scene as a chain of StateBaseClass states: stage setup, then the
 * clear-condition dialog (skipped on a retry), then the start effect. After that, a per-frame
 * check waits for clear or failure and shows the result. The public static flags are shared game
 * status; StateCheckGameEnd reacts to isStageOnceFailed, isStageClear and isStageFailed. The
 * pause, retry and screenshot handlers act only while this scene's LayerEnd is the current layer
 * close callback. Taking a screenshot pauses every state object and hides the listed objects until
 * the preview dialog is closed.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Scene_Challenge : StateBaseClass
{
    /// <summary>
    /// Hidden while the screenshot is taken and restored afterwards. The same list is passed to
    /// ChallengeResult along with the result screen.
    /// </summary>
    [SerializeField]
    [Header("スクリーンショット時に非表示にするもの")]
    GameObject[] invisibleScreenShotObj;

    [SerializeField]
    [Header("説明文ダイアログ")]
    SimpleDialogBase descDialog;

    [SerializeField]
    [Header("説明文ダイアログテキスト")]
    TextMesh descDialogText;

    public Scene_Challenge()
    {
    }

    public override void Init()
    {
        // Registers LayerEnd, switches the BGM, shows the bottom banner and starts at stage
        // creation.
        base.Init();

        //レイヤーが開いたことを知らせる
        OpenLayer();

        //BGMを鳴らす
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true, 0, GameDataParams.BGM_VOLUME, 1, 0);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        SetState(StateCreateStageInit, StateCreateStage);
    }

    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
    }

    void OpenLayer()
    {
        // IsActive compares the current close callback against this registered one.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    bool IsActive()
    {
        // True only while LayerEnd is the current close callback; otherwise the button handlers do
        // nothing.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    //ゲームが始まっているかどうかのフラグ
    public static bool isGameStart
    {
        get;
        set;
    }

    //ゲームが終了しているかどうかのフラグ
    public static bool isGameEnd
    {
        get;
        set;
    }

    //ステージをクリアしているかどうかのフラグ
    public static bool isStageClear
    {
        get;
        set;
    }

    //ステージに失敗しているかどうかのフラグ
    public static bool isStageFailed
    {
        get;
        set;
    }

    //ステージに失敗したことがあるかどうかのフラグ
    public static bool isStageOnceFailed
    {
        get;
        set;
    }

    //リトライ直後であるかどうかのフラグ
    public static bool isGameRetry
    {
        get;
        set;
    }

    //ゲーム中であるかのチェック関数
    public static bool IsDuringGame(bool _isStartInc = true)
    {
        // A past failure ends the game even if clear is set, and _isStartInc false drops the
        // isGameStart requirement. For example, before the start with no result flags,
        // IsDuringGame() is false and IsDuringGame(false) is true.
        return (isGameStart || !_isStartInc) &&
               !(isGameEnd || isStageClear || isStageFailed) &&
               !isStageOnceFailed;
    }

    //ステージ生成関数初期化
    void StateCreateStageInit()
    {
        //ゲームステート系をリセット
        isGameStart = false;
        // Every result flag is reset, but isGameRetry is left alone for StateCreateStage to read.
        isGameEnd = false;
        isStageClear = false;
        isStageFailed = false;
        isStageOnceFailed = false;

        // The callback given to ChallengeGameManager jumps to StateGameEnd, which chooses the
        // result from isStageClear.
        SingletonCustom<ChallengeGameManager>.Instance.Init(
            () =>
        {
            SetState(StateGameEndInit, StateGameEnd);
        });
    }

    //ステージ生成関数
    void StateCreateStage()
    {
        // A retry skips the dialog and start effect and goes to the end check with 0.2 passed to
        // SetState. The next state is chosen before GameStart runs, and isGameRetry is cleared
        // afterwards so a normal load shows the dialog again.
        if (isGameRetry)
        {
            SetState(StateCheckGameEndInit, StateCheckGameEnd, 0.2f);
        }
        else
        {
            SetState(StateStartDescriptionInit, StateStartDescription);
        }

        SingletonCustom<ChallengeGameManager>.Instance.GameStart();

        isGameRetry = false;
    }

    //ステージ説明開始(初期化)
    void StateStartDescriptionInit()
    {
        // The dialog shows the current stage's clearConditions. StateStartDescription waits until
        // the dialog reports closed.
        descDialogText.text = SingletonCustom<ChallengeStageManager>.Instance.GetStage().clearConditions;
        descDialog.Open();
    }

    //ステージ説明(メイン)
    void StateStartDescription()
    {
        if (!descDialog.IsOpen())
        {
            SetState(StateStartProductionInit, StateStartProduction);
        }
    }

    //ゲーム開始時演出開始(初期化)
    void StateStartProductionInit()
    {
        SingletonCustom<GameUiManager>.Instance.PlayStartEffect();
    }
    
    //ゲーム開始時演出(メイン)
    void StateStartProduction()
    {
        // Moves on at once, passing 2.0 to SetState for the end check.
        SetState(StateCheckGameEndInit, StateCheckGameEnd, 2.0f);
    }

    //ゲーム終了フラグチェック初期化
    void StateCheckGameEndInit()
    {
        //ピッチャーモード用ボタン設定
        SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(true);
        // The throw controls are enabled before isGameStart is set, and setting it makes
        // IsDuringGame true.
        SingletonCustom<BallThrowUI>.Instance.SetParameterGauge();

        //ゲーム開始フラグを立てる
        isGameStart = true;
    }
    
    //ゲーム終了フラグチェック
    void StateCheckGameEnd()
    {
        // Nothing here runs while pause is shown, including the score update.
        if (SingletonCustom<GameUiManager>.Instance.IsShowPause)
        {
            return;
        }
        //スコア加算処理
        SingletonCustom<ChallengeGameManager>.Instance.UpdateMethod();

        //ステージの失敗フラグが立っている場合
        if (isStageOnceFailed)
        {
            // isStageOnceFailed is checked first, so it wins over a clear. This path sets
            // isGameEnd and goes straight to the failure result without the wait state.
            isGameEnd = true;

            //ピッチャーの操作を無効化
            SingletonCustom<BallThrowUI>.Instance.ChallengeEndThorw();

            SetState(StateGameEndInit, StateStageFailed, 0.0f);

            //画面遷移までの時間セット
            mIntervalTime = 1.0f;

        }
        else if (isStageClear || isStageFailed)
        {
            //ピッチャーの操作を無効化
            SingletonCustom<BallThrowUI>.Instance.ChallengeEndThorw();

            //ゲーム終了フラグチェック待機用ステートに移行
            SetState(StateGameEndWait, 0.0f, false);
        }
    }

    //ゲーム終了フラグチェック待機
    public void StateGameEndWait()
    {
        //スコア加算処理
        SingletonCustom<ChallengeGameManager>.Instance.UpdateMethod();

        //ステージクリア、失敗の結果表示
        if (isStageClear && !isStageOnceFailed)
        {
            //結果表示のタイミング調整
            if (mStateTime >= 1.0f)
            {
                // A clear counts only when there has been no earlier failure. The result waits
                // until mStateTime reaches 1.0, and scoring keeps updating meanwhile.
                isGameEnd = true;
                SetState(StateGameEndInit, StateStageClear);
            }
        }
        else if (isStageFailed)
        {
            //結果表示のタイミング調整
            if (mStateTime >= 1.0f)
            {
                isGameEnd = true;
                SetState(StateGameEndInit, StateStageFailed);
            }
        }
        else
        {
            // If neither result holds any more, the check state resumes with isGameEnd false.
            isGameEnd = false;
            SetState(StateCheckGameEnd, 0.0f, false);
        }
    }

    //ゲーム終了処理初期化=============================================================
    void StateGameEndInit()
    {
    }

    //ゲーム終了処理
    void StateGameEnd()
    {
        // Reached through the ChallengeGameManager callback. Once mStateTime reaches 1.0, it shows
        // clear if isStageClear is set and failure otherwise.
        if(!isStageClear)
        {
            if (mStateTime >= 1.0f)
            {
                isGameEnd = true;
                SetState(StateGameEndInit, StateStageFailed);
            }
        }
        else
        {
            if (mStateTime >= 1.0f)
            {
                isGameEnd = true;
                SetState(StateGameEndInit, StateStageClear);
            }
        }
    }

    override public void LateUpdateMethod()
    {
        base.LateUpdateMethod();
        // ChallengeGameManager's late update is driven from here, after the base class's.
        SingletonCustom<ChallengeGameManager>.Instance.LateUpdateMethod();
    }

    //ステージ失敗後処理
    public void StateStageFailed()
    {
        Debug.Log("StateGameFailed");
        // Hides the game UI and shows the failure result, then sets a null state so this runs only
        // once.
        SingletonCustom<ChallengeGameManager>.Instance.SetUiActive(false);

        //画面表示処理
        ShowResult(false);

        SetState(null, 0.0f, false);
    }

    //ステージクリア後処理
    public void StateStageClear()
    {
        Debug.Log("StateGameClear");
        // Same steps as StateStageFailed, with the clear result.
        SingletonCustom<ChallengeGameManager>.Instance.SetUiActive(false);

        //画面表示処理
        ShowResult(true);
        
        SetState(null, 0.0f, false);
    }

    void OnApplicationPause(bool isPause)
    {
        // No pause screen is shown over the result. When the app is suspended, the pause screen
        // opens unless it is already shown.
        if(SingletonCustom<GameUiManager>.Instance.IsShowResult)
        {
            return;
        }
        if (isPause)
        {
            //ポーズ状態でなければポーズ画面を表示
            if (!SingletonCustom<GameUiManager>.Instance.IsShowPause)
            {
                SingletonCustom<GameUiManager>.Instance.ShowPause();
            }
        }
        else
        {
        }
    }

    //結果表示関数
    void ShowResult(bool _clear)
    {
        // Pause is closed before the result is shown. ChallengeResult is looked up in the scene
        // each time and given the hide list.
        SingletonCustom<GameUiManager>.Instance.ClosePause();
        SingletonCustom<GameUiManager>.Instance.ShowResult(_clear);
        FindObjectOfType<ChallengeResult>().SetInvisibleScreenShotObj(invisibleScreenShotObj);
    }

    //ポーズボタン押した時のコールバック
    public void ClickPauseBtn()
    {
        if (!IsActive())
        {
            return;
        }

        // A touch that began this frame on the pitcher arrow does not open pause.
        if (SingletonCustom<TouchManager>.Instance.TouchFlg((int)TouchManager.TOUCH_TYPE.BEGAN) &&
            SingletonCustom<BallThrowUI>.Instance.IsTouchPitcherArrow())
        {
            return;
        }
        SingletonCustom<GameUiManager>.Instance.ShowPause();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickRetryBtn()
    {
        if (!IsActive())
        {
            return;
        }

        // Set before the scene reloads, so the next StateCreateStage skips the dialog.
        isGameRetry = true;
        if (AdManager.Instance.IsShowNativeAd(2))
        {
            AdManager.Instance.ShowNativeAd(2, false);            
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickScreenShotBtn()
    {
        // The file name carries the selected area and stage numbers plus a [time] token.
        // ScreenShotBeforeAfter runs around the capture, and CloseScreenShotDialog is the callback
        // that lifts the pause.
        if (!IsActive())
        {
            return;
        }

        //_beforeアフターはあとでコールバック通して更新処理を止める
        SingletonCustom<ScreenShotManager>.Instance.ScreenShot(
            ScreenShotBeforeAfter,
            CloseScreenShotDialog, 
            0, 
            0, 
            Screen.width, 
            Screen.height, 
            "TTOD_Challenge[" + GameSaveData.GetSelectChallengeAreaNo() + "," + GameSaveData.GetSelectChallengeStageNo() + "]_[time]",
            ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ScreenShotBeforeAfter(bool _before)
    {
        //スクリーンショット前
        if (_before)
        {
            // PAUSE_LEVEL.ALL freezes the state objects while the listed objects are hidden.
            StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.ALL);

            for (int n = 0; n < invisibleScreenShotObj.Length; n++)
            {
                invisibleScreenShotObj[n].SetActive(false);
            }
        }
        //スクリーンショット後
        else
        {
            // The objects come back after the capture, but the pause stays on during the preview.
            // Only CloseScreenShotDialog sets it back to NONE.
            for (int n = 0; n < invisibleScreenShotObj.Length; n++)
            {
                invisibleScreenShotObj[n].SetActive(true);
            }

            //スクリーンショットできた写真を見る画面表示処理
            SingletonCustom<ScreenShotManager>.Instance.ShowScreenShot(true);
        }
    }


    public void CloseScreenShotDialog()
    {
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }
}
