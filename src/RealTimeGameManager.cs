using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 専有ゲーム内で使うメソッドを管理するクラス
/// </summary>
public class RealTimeGameManager : SingletonPhoton<RealTimeGameManager>
{
    /// <summary>
    /// The values run in the order of one throw cycle, and ChangeState sends them across the
    /// network as their int values, so reordering the members changes what peers receive.
    /// </summary>
    public enum GameStateType
    {
        THROW_STANDBY,     //==投球待機
        THROW_WAIT, //==投球
        OBJ_STOP_WAIT,          //==物体静止待機中
        THROW_RESULT,      //==投球結果
        LANE_RESET,          //==レーンリセット
        NEXT_THROW,             //==次の投球準備中
    };
    [SerializeField]
    GameStateType gameState;
    public GameStateType GameState
    {
        get { return gameState; }
        set { gameState = value; }
    }

    /// <summary>
    /// 今のステートが指定のステートか
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    public bool CheckGameState(GameStateType _state)
    {
        return gameState == _state;
    }

    //ゲーム終了時の通知アクション
    public System.Action gameEndCallBack;

    //間隔時間
    float intervalTime;
    /// <summary>
    /// Set from the result effect in ChangeState_RPC; a timed-out turn leaves the previous value in
    /// place, so the wait after a foul can reuse the last effect's length.
    /// </summary>
    float effectTime;

    /// <summary>
    /// 一人が何投できるか
    /// </summary>
    /// <returns></returns>
    public int ShotNum
    {
        get { return shotNum; }
    }
    int shotNum;

    /// <summary>
    /// 現在何投目か
    /// </summary>
    public int PlayShotNo
    {
        get { return playShotNo; }
    }
    int playShotNo;

    //CPUの知能
    [SerializeField, Header("AI")]
    public CpuArtificialIntelligence cpuAi = null;


    /// <summary>
    /// プレイヤー番号保存用
    /// </summary>
    int playerNum;

    //オブジェクトに触るか
    bool punFlg;

    /// <summary>
    /// ロードが終了しているプレイヤー
    /// </summary>
    int loadedPlayers;

    //カメラの更新時間
    float cameraInterval = 0;

    /// <summary>
    /// Set when a turn times out; the time-over result is sent with it.
    /// </summary>
    bool noThrowFlg = false;

    //待機時間
    float signalStartDelayTime = 5.0f;

    bool toSelectFlg;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_gameEndCallBack"></param>
    public void Init(System.Action _gameEndCallBack)
    {
        //ゲーム終了時の挙動を保存
        gameEndCallBack = _gameEndCallBack;

        //切断タイミング調整
        PhotonNetwork.BackgroundTimeout = 2;

        //プレイヤー番号保存
        playerNum = (int)Scene_RoomMatch.playerNum;

        //メッセージ機能初期化
        SingletonCustom<IconMessageManager>.Instance.Init(playerNum, IconPushCallBack);
        // Started by name, so the coroutine can only be stopped by that same string name.
        StartCoroutine("_Init");
    }
    IEnumerator _Init()
    {
        ///+++++ 本日の投球数 +++++///
        shotNum = GameDataParams.GetPlayShotNum(GameSaveData.GetPlayShotNum());
        // Counts finished rounds, from 0 up to shotNum - 1; it advances only when NextMember()
        // reports a change of player.
        playShotNo = 0;

        ///+++++ ステージ初期化 +++++///
        SingletonCustom<MainStageManager>.Instance.InitRealTimeGame(true);

        ///+++++ プレイヤー初期化 +++++///
        SingletonCustom<MainPlayerManager>.Instance.Init();

        ///+++++ ボール初期化 +++++///
        SingletonPhoton<MainBallManager>.Instance.InitRealTimeGame();
        Debug.Log("処理を中断");
        // The throw UI and the score setup below need the ball manager to be ready, so this waits
        // until it reports that the ball is set.
        yield return new WaitUntil(() => SingletonPhoton<MainBallManager>.Instance.GetBallSetFlg() == true);
        Debug.Log("処理を再開");

        ///++++ ボール投球 +++++///
        BallThrowUI.Create(SingletonCustom<GameUiManager>.Instance.transform);
        SingletonCustom<BallThrowUI>.Instance.Init();

        ///++++ スコア +++++///
        SingletonCustom<ScoreManager>.Instance.Init(SingletonCustom<MainPlayerManager>.Instance.MemberNum, shotNum, false);

    }
    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void GameStart()
    {
        //ボールを投げれる状態にする
        SingletonPhoton<MainBallManager>.Instance.BallStandby();

        //ゲームスタート
        gameState = GameStateType.THROW_STANDBY;

        //各プレイヤーのデータをロードし終わるまで待つ
        photonView.RPC("ConfirmLoad", PhotonTargets.All);
    }

    void CheckLoaded()
    {
        // Only the master client runs this, once per frame while in THROW_STANDBY, so it relies on
        // every client's ConfirmLoad having reached it. If a player leaves before their
        // confirmation arrives, PlayerCount drops, and the count can then match or overshoot.
        bool condition = loadedPlayers == PhotonNetwork.room.PlayerCount;

        if (condition)
        {
            double time = PhotonNetwork.time;
            // Schedules the start half a second ahead in the shared PhotonNetwork.time, so every
            // client's countdown ends at about the same moment despite different RPC arrival
            // times.
            time += 0.5;
            // The count is cleared once this is sent, so StartCountdown is sent only once.
            photonView.RPC("StartCountdown", PhotonTargets.All, time);
            loadedPlayers = 0;
        }
    }

    /// <summary>
    /// ゲームスタート合図
    /// </summary>
    [PunRPC]
    public void ConfirmLoad()
    {
        // Every client counts these, but only the master client's count is compared in
        // CheckLoaded.
        loadedPlayers++;
    }
    /// <summary>
    /// カウントダウンをスタート合図
    /// </summary>
    /// <param name="_time"></param>
    [PunRPC]
    public void StartCountdown(double _time)
    {
        // The time left until the shared start. For example, if it was sent at 100.0 for 100.5 and
        // arrives at 100.2, this gives 0.3 seconds. It can be negative when the RPC arrives late,
        // and WaitForSeconds then finishes on the next frame.
        double countDown = _time - PhotonNetwork.time;

        signalStartDelayTime = (float)countDown;
        StartCoroutine(GameStartReady(signalStartDelayTime));
    }
    /// <summary>
    /// GameStart()を反映するまでの描画不具合を防ぐためにウェイトを置いている
    /// </summary>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    IEnumerator GameStartReady(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        //自分のターン、または席に誰も座っていない場合
        if (SingletonCustom<MainPlayerManager>.Instance.IsPlayer(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo)
            || !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect)
        {
            //ボールを投げるためのEventTriggerを機能させる
            SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(true, true);
            SingletonCustom<BallThrowUI>.Instance.SetParameterGauge();
        }
        //楽譜の演出を再生する
        if (SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2
            && SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0)
        {
            SingletonCustom<GameUiManager>.Instance.PlayTurnProduction();
            SingletonCustom<GameUiManager>.Instance.StartProductionUserData(Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].achieve
                                                                      , Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].name
                                                                       );
        }
        // THROW_WAIT is set locally here, not through ChangeState, so each client enters it on its
        // own timer.
        gameState = GameStateType.THROW_WAIT;

        //投球可能時間の開始
        SingletonCustom<TimeManager>.Instance.CountStart();

        SingletonCustom<GameUiManager>.Instance.PlayHelpBalloon();
    }

    /// <summary>
    /// 接続が切れた際の挙動
    /// </summary>
    IEnumerator DisConnect()
    {
        toSelectFlg = true;
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "接続が切れました" + System.Environment.NewLine + "対戦を終了します");

        //少し待ってから戻る
        yield return new WaitForSeconds(3f);

        //切断時の処理
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ROOM_MATCH, LoadingManager.FADE_TYPE.OUT, false, 0);
    }

    /// <summary>
    /// 相手がリタイアした時の挙動
    /// </summary>
    IEnumerator Disqualification()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "相手がリタイアになりました" + System.Environment.NewLine + "対戦を終了します");

        //少し待ってから戻る
        yield return new WaitForSeconds(3f);

        //切断時の処理
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ROOM_MATCH, LoadingManager.FADE_TYPE.OUT, false, 0);
    }

    public void UpdateMethod()
    {
        // A debug key that drops the connection, which then goes through the normal disconnect
        // path below.
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            PhotonNetwork.Disconnect();
        }
#endif

        //きちんと切断できているかチェック
        if (!toSelectFlg)
        {
            // toSelectFlg is set as soon as DisConnect starts, so the coroutine is started only
            // once per disconnect.
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected ||
                PhotonNetwork.connectionState == ConnectionState.Disconnecting)
            {
                StartCoroutine("DisConnect");
            }
        }

        //管理クラス更新
        SingletonCustom<MainStageManager>.Instance.UpdateMethod();

        //punRPCを回避
        if (punFlg)
        {
            // punFlg is set when this client has sent a state change and clears in
            // ChangeState_RPC, so the state logic below stays paused until the server echoes that
            // change back.
            return;
        }

        switch (gameState)
        {
            //==投球待機
            case GameStateType.THROW_STANDBY:
                if (PhotonNetwork.isMasterClient)
                {
                    //ロード終わったかチェック
                    CheckLoaded();

                }
                noThrowFlg = false;
                break;

            //==投球
            case GameStateType.THROW_WAIT:
                SingletonCustom<MainPlayerManager>.Instance.UpdateMethod();

                noThrowFlg = false;
                if (cameraInterval > 0)
                {
                    cameraInterval -= Time.deltaTime;
                }

                //投球が終わるまでカメラは近づけておく
                if ((SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(true)).x > 0.6f || (SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(true)).x < -0.6f)
                {
                    cameraInterval = 1.5f;
                    SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX(0);
                }
                else
                {
                    if (cameraInterval <= 0)
                    {
                        SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX((SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(true)).x);
                    }
                    else
                    {
                        SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX(0);
                    }
                }

                if (SingletonCustom<TimeManager>.Instance.TimeOut())
                {
                    // Only the thrower's own client, or the master client standing in for a
                    // disconnected thrower, records the foul. This keeps the foul from being
                    // counted twice.
                    if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == playerNum
                        || (PhotonNetwork.isMasterClient && !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect))
                    {
                        //タイマーダウンなのでファールにします
                        SingletonCustom<ScoreManager>.Instance.AddFoulCnt(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);
                        // The local count is made directly and the others receive it by RPC, so
                        // each client adds exactly one foul.
                        photonView.RPC("AddFoulCnt", PhotonTargets.Others, SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);

                        SingletonCustom<MainStageManager>.Instance.SetCameraMoveStartData();
                        noThrowFlg = true;
                        SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(false, false);
                        ChangeState((int)GameStateType.THROW_RESULT, null, false, noThrowFlg);
                        punFlg = true;
                    }
                    // Stopping the count makes TimeOut() return false from the next frame on, so
                    // this block runs once per timeout.
                    SingletonCustom<TimeManager>.Instance.CountEnd();
                }

                break;

            //==物体静止待機中
            case GameStateType.OBJ_STOP_WAIT:

                //OBJで静止を待つ処理変数の直接呼び出し回避用
                SingletonCustom<TimeManager>.Instance.CountEnd();

                SingletonCustom<MainStageManager>.Instance.MoveCameraWork(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos());


                //ボールが止まっているかをチェックする
                //また、結果も取る
                if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == playerNum
                        || (PhotonNetwork.isMasterClient && !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect))
                {
                    // Only the owning client, or the master client standing in for a disconnected
                    // player, checks whether the ball has stopped. This makes it the only source
                    // of the result.
                    SingletonPhoton<MainBallManager>.Instance.CheckBallStop();
                    if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.HOLE)
                        || SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.STOP))
                    {
                        //矢のブルブル開始
                        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().StartArrowShake();
                        ChangeState((int)GameStateType.THROW_RESULT);
                        //フラグを台無しにする
                        punFlg = true;
                    }
                }
                break;

            //- 投球結果
            case GameStateType.THROW_RESULT:

                if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == playerNum
                        || (PhotonNetwork.isMasterClient && !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect))
                {
                    // intervalTime was set in ChangeState_RPC to the length of the result effect.
                    // Moving on waits for both that time to pass and the rake to stop.
                    intervalTime -= Time.deltaTime;
                    //規定時間以上経過したら、ピン復帰へ移行する
                    if (intervalTime <= 0
                        && SingletonCustom<MainStageManager>.Instance.IsRakeStop())
                    {
                        if (CheckGameEnd())
                        {
                            Debug.Log("全フレーム終了");

                            //終了処理
                            photonView.RPC("End", PhotonTargets.AllViaServer);
                            //フラグを台無しにする
                            punFlg = true;
                        }
                        else
                        {
                            //次のプレイヤーへ
                            if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == playerNum 
                                || (PhotonNetwork.isMasterClient && !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect))
                            {
                                ChangeState((int)GameStateType.LANE_RESET);

                                //フラグを台無しにする
                                punFlg = true;
                            }
                        }
                    }
                }

                break;

            //==レーンリセット
            case GameStateType.LANE_RESET:

                // LANE_RESET lasts only one frame on each client before the next throw is
                // prepared.
                gameState = GameStateType.NEXT_THROW;
                break;

            //==次の投球準備中
            case GameStateType.NEXT_THROW:
                // Every client runs ThrowStandby itself, so the turn order stays the same
                // everywhere only if each client's score and connection data agree.
                ThrowStandby();
                break;
        }

    }
    /// <summary>
    /// LateUpdateはUpdateよりも後に実行されるので
    /// カメラ移動を行う場合に、位置がYの振動に引っ張られる問題を軽減させる
    /// </summary>
    public void LateUpdateMethod()
    {
        SingletonPhoton<MainBallManager>.Instance.LateUpdateMethod();
    }

    /// <summary>
    /// ゲームが終了しているか
    /// </summary>
    /// <returns></returns>
    public bool CheckGameEnd()
    {
        // Returns true when there are no members. The match ends only after every member is
        // finished.
        for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
        {
            if (!SingletonCustom<ScoreManager>.Instance.IsPlayFinish(i))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 次投球の準備を行う
    /// </summary>
    public void ThrowStandby()
    {
        //投球待機中でプレイ君が現れるのを回避
        gameState = GameStateType.THROW_STANDBY;

        //前の矢をフレームから除外して非表示
        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().LeaveAnArrowObj(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowHitObj);
        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ResetPos();
        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().gameObject.SetActive(false);

        SingletonCustom<MainStageManager>.Instance.ResetCameraPos(false);


        // A player who is disqualified or disconnected has the turn skipped without taking any
        // throws.
        if (SingletonCustom<ScoreManager>.Instance.IsDisqualification(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo)
            || !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect)
        {
            if (SingletonCustom<MainPlayerManager>.Instance.NextMember())
            {
                //プレイヤー替えたのでスコアを変える
                playShotNo++;
            }

        }
        //プレイヤー変更する場合
        else if (playShotNo == shotNum - 1)
        {
            //10フレーム目1投目

            //一回目なので 2回目へ
            if (SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0)
            {
                SingletonCustom<MainPlayerManager>.Instance.NextBall();
            }
            //ストライクかスペアで、ジャッジポイントが2がある
            else if (SingletonCustom<MainPlayerManager>.Instance.NowThrowNo < 2 &&
                SingletonCustom<ScoreManager>.Instance.IsCanThreeThrow(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
            {

                SingletonCustom<MainPlayerManager>.Instance.NextBall();


            }

            //プレイヤー交代
            else
            {
                //次プレイヤー
                if (SingletonCustom<MainPlayerManager>.Instance.NextMember())
                {
                    //プレイヤー替えたのでスコアを変える
                    playShotNo++;
                }
            }
        }
        //同じプレイヤー 
        else if (SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0)
        {
            Debug.Log("次のボール");
            SingletonCustom<MainPlayerManager>.Instance.NextBall();
        }
        //プレイヤー交代
        else
        {
            Debug.Log("次のプレイヤー : " + SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);
            if (SingletonCustom<MainPlayerManager>.Instance.NextMember())
            {
                //プレイヤー替えたのでスコアを変える
                playShotNo++;
            }

            Debug.Log("次のプレイヤー : " + SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);
        }

        //自分のスコアのみをフレームへ反映
        int index = 0;
        // The frame position is moved forward only when the turn passes to the lowest-index player
        // who is still connected and has fewer than 3 fouls. This happens once per round. If no
        // one qualifies, index stays 0.
        for (int i = 0; i < Scene_RoomMatch.playerDataList.Count; i++)
        {
            if (Scene_RoomMatch.playerDataList[i].connect && SingletonCustom<ScoreManager>.Instance.GetFoulCnt(i) < 3)
            {
                index = i;
                break;
            }
        }
        if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == index)
        {
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                SingletonCustom<ScoreManager>.Instance.UpdateFramePos(i, playShotNo);
            }
        }

        //投球フェーズへ
        SingletonPhoton<MainBallManager>.Instance.BallStandby();

        //楽譜の演出を再生する
        if (SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2
            && SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0)
        {
            SingletonCustom<GameUiManager>.Instance.PlayTurnProduction();
            SingletonCustom<GameUiManager>.Instance.StartProductionUserData(Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].achieve
                                                                      , Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].name
                                                                       );
        }

        //ユーザーが操作できるかによって 投球可能時間を変更考慮
        if (SingletonCustom<MainPlayerManager>.Instance.IsPlayer(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo)
            || !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect)
        {
            //ボールを投げるためのEventTriggerを機能させる
            SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(true, true);
            SingletonCustom<BallThrowUI>.Instance.SetParameterGauge();
        }
        SingletonCustom<TimeManager>.Instance.CountStart();
        gameState = GameStateType.THROW_WAIT;
    }

    /// <summary>
    /// 投げるアップデートメソッドを呼ぶ
    /// </summary>
    public void BallThrow()
    {
        SingletonCustom<MainStageManager>.Instance.SetCameraMoveStartData();
        //ボールを投げる許可
        if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == playerNum
                        || (PhotonNetwork.isMasterClient && !Scene_RoomMatch.playerDataList[SingletonCustom<MainPlayerManager>.Instance.NowMemberNo].connect))
        {
            ChangeState((int)GameStateType.OBJ_STOP_WAIT);

            //フラグを台無しにする
            punFlg = true;
        }
    }

    public void IconPushCallBack(int _iconNo)
    {
        photonView.RPC("ShowIcon", PhotonTargets.Others, playerNum, _iconNo);
    }

    /// <summary>
    /// ピン復帰処理を開始
    /// </summary>
    [PunRPC]
    public void RakeMoveStart()
    {
        SingletonCustom<MainStageManager>.Instance.RakeMoveStart();
    }

    /// <summary>
    /// ファール回数追加
    /// </summary>
    /// <param name="_player"></param>
    [PunRPC]
    public void AddFoulCnt(int _player)
    {
        // Indexes received over the network are checked against the player list before they are
        // used.
        if (_player < 0 || _player >= Scene_RoomMatch.playerDataList.Count)
        {
            return;
        }

        //スコアデータにデータ例保管
        SingletonCustom<ScoreManager>.Instance.AddFoulCnt(_player);
        //失格になったか
        Scene_RoomMatch.PLAYER_DATA pd = Scene_RoomMatch.playerDataList[_player];
        pd.disqualification = SingletonCustom<ScoreManager>.Instance.IsDisqualification(_player);

        // PLAYER_DATA is written back because, as the pd copy shows, the element is read into a
        // local and then stored again.
        Scene_RoomMatch.playerDataList[_player] = pd;
    }

    /// <summary>
    /// アイコンを表示する
    /// </summary>
    /// <param name="_player"></param>
    [PunRPC]
    public void ShowIcon(int _player, int _iconNo)
    {
        SingletonCustom<IconMessageManager>.Instance.ShowIcon(_player, _iconNo);
    }

    /// <summary>
    /// ステートを切り替える その際にパラメータを送ることが可能
    /// </summary>
    /// <param name="_state"></param>
    public void ChangeState(int _state, bool[] _pinFlg = null, bool _gutterFlg = false, bool _noThorwFlg = false)
    {
        // AllViaServer sends this to every client, the sender included, in the order the server
        // relays it. The sender's own state changes only when the echo comes back.
        photonView.RPC("ChangeState_RPC", PhotonTargets.AllViaServer, _state, _pinFlg, _gutterFlg, _noThorwFlg);
    }
    /// <summary>
    /// ステートを切り替える その際にパラメータを送ることが可能 ALLviaServerで行う所有権を持っていなくてもいい命令
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_pinFlg"></param>
    /// <param name="_gutterFlg"></param>
    /// <param name="_noThorwFlg"></param>
    [PunRPC]
    void ChangeState_RPC(int _state, bool[] _pinFlg, bool _gutterFlg, bool _noThorwFlg)
    {
        // A repeated request for the current state is ignored, and punFlg is left unchanged.
        if ((int)gameState == _state)
        {
            return;
        }

        //指定したステートに切り替える
        gameState = (GameStateType)_state;

        switch (gameState)
        {
            case GameStateType.THROW_STANDBY:
                break;
            case GameStateType.THROW_WAIT:
                //同期を開始
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().syncPosFlg = true;
                break;
            //==物体静止待機中
            case GameStateType.OBJ_STOP_WAIT:

                //スコア非表示
                iTween.MoveTo(SingletonCustom<ScoreManager>.Instance.gameObject, iTween.Hash(
                        iTween.PARAM_LIST.IS_LOCAL, true,
                        iTween.PARAM_LIST.Y, 500.0f,
                        iTween.PARAM_LIST.TIME, 1.0f
                    ));

                //現在投球中の矢のシンクロを止め、固定化を解く
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().syncPosFlg = false;
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().arrowRigid.constraints = RigidbodyConstraints.None;
                //投球可能時間の停止
                SingletonCustom<TimeManager>.Instance.CountEnd();

                //カメラ動作設定する
                SingletonCustom<MainStageManager>.Instance.SetCameraMoveStartData();
                break;
            //- 投球結果     
            case GameStateType.THROW_RESULT:
                //ターンの最後にレールを動かす
                if (playShotNo == shotNum - 1 ? (SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 2
                                              || (SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 1 &&
                                                (!SingletonCustom<ScoreManager>.Instance.IsCanThreeThrow(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))))
                             : SingletonCustom<MainPlayerManager>.Instance.NowThrowNo >= 1 || SingletonCustom<ScoreManager>.Instance.IsPlayFinish(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
                {
                    SingletonCustom<MainStageManager>.Instance.RakeMoveStart();
                }
                // Starts at zero, so the wait below becomes the effect's length, or the last
                // effectTime kept from before on a timeout.
                intervalTime = 0.0f;

                if (!_noThorwFlg)
                {
                    effectTime = SingletonCustom<GameUiManager>.Instance.PlayThrowResultEffect(playShotNo, SingletonCustom<MainPlayerManager>.Instance.NowThrowNo
                                                                                               , SingletonCustom<ScoreManager>.Instance.GetScoreData(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo)
                                                                                               , (playShotNo == ShotNum - 1));
                }
                else
                {
                    //ターンオーバー制限時間演出用
                    SingletonCustom<MainStageManager>.Instance.SetCameraMoveStartData();
                    if (SingletonCustom<ScoreManager>.Instance.IsDisqualification(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
                    {
                        //失格
                        SingletonCustom<GameUiManager>.Instance.PlayTimeOverProduction(1);
                    }
                    else
                    {
                        //通常のターンオーバー
                        SingletonCustom<GameUiManager>.Instance.PlayTimeOverProduction(0);
                    }
                }

                //スコア表示
                iTween.MoveTo(SingletonCustom<ScoreManager>.Instance.gameObject, iTween.Hash(
                    iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.Y, 0.0f,
                    iTween.PARAM_LIST.TIME, 1.0f
                ));

                //演出の時間が経過待ち時間より長い場合は演出の時間を待つ
                if (effectTime >= intervalTime)
                {
                    intervalTime = effectTime;
                }

                break;
            //==レーンリセット
            case GameStateType.LANE_RESET:
                //同期を開始
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().syncPosFlg = true;
                break;
            //==次の投球準備中
            case GameStateType.NEXT_THROW:
                break;

        }
        // Clearing punFlg lets UpdateMethod go on. This applies only when the state really
        // changed.
        punFlg = false;
    }

    /// <summary>
    /// 終了時に呼ぶメソッド
    /// </summary>
    [PunRPC]
    void End()
    {
        //ボール描画を切る
        SingletonPhoton<MainBallManager>.Instance.ChangeNone();

        //指定した挙動を呼ぶ
        gameEndCallBack();
    }
}
