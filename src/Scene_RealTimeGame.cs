/*
 * Runs the real-time match scene as a series of states on the StateBaseClass state machine. Resume
 * shows the banner, restarts the stage's BGM, initialises RealTimeGameManager with a callback that
 * moves to the end states, and enters the start state. The start state passes straight to the main
 * init. That init waits until the ball and pins are set, then calls GameStart. From then on,
 * StateMain forwards each frame to the manager's UpdateMethod unless the pause screen is open. The
 * static ResultFlg stops late updates once the result is shown. The exit button and the app-pause
 * handler both lead to leaving the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene_RealTimeGame : StateBaseClass {
    public Scene_RealTimeGame() {
    }
    public static bool ResultFlg = false;
    public override void Resume() {
        base.Resume();

        //共通で必要
        OpenLayer();

        //BGM入れる
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);

        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        SingletonCustom<AudioManager>.Instance.BgmPlay(SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm()
                                                   , true
                                                   , 0f
                                                   , GameDataParams.BGM_VOLUME
                                                   , 1f
                                                   , 0f
                                                  );

        // RealTimeGameManager calls this callback from its End RPC, which the turn's owner sends
        // to all clients once every member has finished. Every client therefore switches to the
        // end states on its own.
        SingletonPhoton<RealTimeGameManager>.Instance.Init(
                                     () =>
                                     {
                                         SetState(StateGameEndInit, StateGameEnd, 0);
                                     }
                                    );

        SingletonCustom<GameUiManager>.Instance.Init();

        //ゲーム開始
        SetState(StateStartInit, StateStart, 0);

        // ResultFlg is static, so it keeps its value from a previous match; resetting it here lets
        // LateUpdateMethod forward to the manager again.
        ResultFlg = false;
    }

    /// <summary>
    /// 終了時に呼ばれる通知
    /// </summary>
    /// <param name="_closeType"></param>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    /// <summary>
    /// レイヤー位置更新
    /// </summary>
    void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 現在のシーンが戻ってきたシーンと同じなら
    /// </summary>
    /// <returns></returns>
    bool IsActive()
    {
        // Delegates that point to the same method on the same object compare equal, so this is
        // true only while the close callback now held by SceneManager is this scene's own
        // LayerEnd, as registered in OpenLayer.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    //==========処理呼び出し層==========//
    //開始初期化
    void StateStartInit()
    {
    }

    //開始
    void StateStart()
    {
        //メイン継続
        SetState(StateMainInit, StateMain, 0);
    }

    //メイン初期化
    void StateMainInit()
    {
        // Started by string name, like the manager's _Init, so only that name can stop it.
        StartCoroutine("_StateMainInit");
    }
    IEnumerator _StateMainInit()
    {
        // RealTimeGameManager._Init also waits on this flag before it creates the throw UI.
        // Waiting here too keeps GameStart, and with it the ConfirmLoad RPC, from running before
        // the ball manager is ready.
        yield return new WaitUntil(() => SingletonPhoton<MainBallManager>.Instance.GetBallSetFlg() == true);


        Debug.Log("ボールセット完了");
        //ピンが立つまで待機
        yield return new WaitUntil(() => SingletonCustom<MainStageManager>.Instance.GetPinSetFlg() == true);

        Debug.Log("ピンセット完了");
        //幻ピン回避処理
        yield return new WaitForEndOfFrame();

        //ゲーム開始合図
        SingletonPhoton<RealTimeGameManager>.Instance.GameStart();
    }

    //メイン
    void StateMain()
    {
        //ポーズ中は更新しない
        if (SingletonCustom<GameUiManager>.Instance.IsShowPause)
        {
            // The manager's disconnect check is inside UpdateMethod, so while the pause screen is
            // shown a dropped connection is not noticed either.
            return;
        }

        SingletonPhoton<RealTimeGameManager>.Instance.UpdateMethod();
    }

    //終了初期化
    void StateGameEndInit()
    {
        // Setting this stops LateUpdateMethod from forwarding to RealTimeGameManager while the
        // result is shown.
        ResultFlg = true;
        //リザルト表示
        SingletonCustom<GameUiManager>.Instance.ShowResult(false);

    }

    //終了
    void StateGameEnd()
    {
    }

    /// <summary>
    /// LateUpdateはUpdateよりも後に実行されるので
    /// カメラ移動を行う場合に、位置がYの振動に引っ張られる問題を軽減させる
    /// </summary>
    public override void LateUpdateMethod()
    {
        base.LateUpdateMethod();

        if (ResultFlg)
        {
            return;
        }
        SingletonPhoton<RealTimeGameManager>.Instance.LateUpdateMethod();
    }
    //==================================//
    /// <summary>
    /// ポーズボタンクリック時に呼ばれる
    /// </summary>
    public void ClickPauseButton()
    {
        // Ignores the click when the close callback SceneManager holds is not this scene's own, as
        // checked by IsActive.
        if (IsActive() == false)
        {
            return;
        }

        //ゲーム内停止
        //ポーズ中かによって挙動変更
        SingletonCustom<GameUiManager>.Instance.ShowPause();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON
                                                  , false
                                                  , 0f
                                                  , 1f
                                                  , 1f
                                                  , 0f
                                                 );

    }

    /// <summary>
    /// やめるボタンクリック時に呼ばれる
    /// </summary>
    public void ClickExitButton()
    {
        // Choosing yes only disconnects. RealTimeGameManager.UpdateMethod then sees the
        // Disconnected or Disconnecting state on its next frame and runs DisConnect, which returns
        // to the room-match scene.
        if (IsActive() == false)
        {
            return;
        }

        //切断した場合
        SingletonCustom<DM>.Instance.OpenDialog
                        (
                         DM.PARAM_LIST.DIALOG_TEXT, "途中退室します" + System.Environment.NewLine + "よろしいですか？",
                         DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] {"はい" ,"いいえ"}),
                         //"はい" ボタンを押したら切断するだけ 切断時には強制的にシーンタイトルへ遷移させる
                         DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] {
                                                                    //"はい" ボタンを押したらネットワーク切断
                                                                    () => {PhotonNetwork.Disconnect(); },
                                                                     //"いいえ" ボタンを押したら何もしない
                                                                     null })
                       );

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON
                                                  , false
                                                  , 0f
                                                  , 1f
                                                  , 1f
                                                  , 0f
                                                 );

    }

    void ReturnScene()
    {
    }

    /// <summary>
    /// ポーズ画面を表示
    /// </summary>
    /// <param name="isPause"></param>
    void OnApplicationPause(bool isPause)
    {
        //リザルト表示中は実行しない
        if (SingletonCustom<GameUiManager>.Instance.IsShowResult)
        {
            return;
        }

        if (isPause)
        {
            // In network mode the match is not paused, because peers keep playing; the moment of
            // going to the background is recorded instead.
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK))
            {
                saveTime = System.DateTime.Now;
            }
            else
            {
                //個人戦
                SingletonCustom<GameUiManager>.Instance.ShowPause();
            }
        }
        else
        {
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK)
                && !isShowCutNetworkDialog)
            {
                // For example, leaving at 10:00:00 and returning at 10:01:15 gives 75 seconds,
                // which passes the 60-second limit below.
                System.TimeSpan timeDiff = System.DateTime.Now - saveTime;

                if (60.0 <= timeDiff.TotalSeconds)
                {
                    // Setting the flag first means the disconnect dialog is opened only once, even
                    // if the app is paused and resumed again.
                    isShowCutNetworkDialog = true;
                    SingletonCustom<DM>.Instance.OpenDialog
                        (
                         DM.PARAM_LIST.DIALOG_TEXT, "通信が切断されました" + System.Environment.NewLine + "タイトルへ戻ります",
                         DM.PARAM_LIST.SHOW_BACK_FADE, true,
                         DM.PARAM_LIST.CALL_BACK, new System.Action(()=> { 
                             SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
                             })
                        );
                    // Raises the pause level to GAME so the game stays frozen behind the dialog
                    // until its callback moves to the title scene.
                    StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
                }
            }
        }
    }
    DateTime saveTime;
    bool isShowCutNetworkDialog;

}
