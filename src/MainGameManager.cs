/*
 * Runs the main-mode round loop of the bow-and-arrow target game. Init sets up the stage, players,
 * ball, throw UI, scores and CPU AI in order, and GameStart readies the first throw. UpdateMethod
 * then drives a per-frame state machine: THROW_STANDBY, then THROW_WAIT for aiming, then
 * OBJ_STOP_WAIT once BallThrow is called, then THROW_RESULT, LANE_RESET and NEXT_THROW. At
 * NEXT_THROW, ThrowStandby passes the turn and loops back. WindSetting rerolls the wind into
 * MainStageManager at Init and before each throw, and GetWindDistance reads it back to predict
 * arrow drift at the target. A randomised wind sound timer runs alongside every state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メインゲームマネージャー
/// </summary>
public class MainGameManager : SingletonCustom<MainGameManager>
{
    /// <summary>
    /// UpdateMethod walks these states in the listed order. THROW_STANDBY, LANE_RESET and
    /// NEXT_THROW each last a single frame before moving on.
    /// </summary>
    public enum GameStateType
    {
        THROW_STANDBY,
        THROW_WAIT,
        OBJ_STOP_WAIT,
        THROW_RESULT,
        LANE_RESET,
        NEXT_THROW
    }

    //ゲーム状態
    GameStateType gameState;
    public GameStateType GameState { get { return gameState; } set { gameState = value; } }
    /// <summary>
    /// MainPlayerManager uses this to let BallThrowUI update only while the state is THROW_WAIT.
    /// </summary>
    public bool CheckGameState(GameStateType _state) { return gameState == _state; }

    //全ゲーム終了時コールバック
    public System.Action gameEndCallBack;

    //投球フレーム数
    int shotNum;
    /// <summary>
    /// Set in Init from the saved setting through GameDataParams. playShotNo counts rounds from 0,
    /// so the last round is ShotNum - 1.
    /// </summary>
    public int ShotNum { get { return shotNum; } }
    //何投目か
    int playShotNo;
    public int PlayShotNo { get { return playShotNo; } }

    //ピンが倒れて戻ったときの処理時間
    float resultStepTime;
    //リザルト後に何秒間の表示にするか
    float intervalTime;
    //エフェクトの時間
    float effectTime;

    //リザルト終了するための条件
    float resultSetepLimit = 0.3f;
    //風SEが流れるまでの時間
    float windSELimit = 10.0f;
    /// <summary>
    /// WindSELimitSetting draws the next sound interval between WIND_SETIME + MIN and WIND_SETIME +
    /// MAX. With these values that is 9.5 to 14.5 s.
    /// </summary>
    public float WIND_SETIME = 4.5f;
    public float WIND_SE_LIMIT_MIN = 5.0f;
    public float WIND_SE_LIMIT_MAX = 10.0f;

    /// <summary>
    /// Recomputed by WindSEVolume on every WindSetting, so each wind sound plays at the volume of
    /// the latest rolled wind.
    /// </summary>
    float volume = 1.0f;

    [SerializeField, Header("AI")]
    CpuArtificialIntelligence cpuAi;
    public CpuArtificialIntelligence CpuAi { get { return cpuAi; } }
    [SerializeField, Header("的")]
    GameObject target;
    public GameObject Target { get { return target; } }
    [SerializeField, Header("遠的と近敵の距離")]
    float targetDistance;
    public float TargetDistance { get { return targetDistance; } }
    [SerializeField, Header("風UIアンカー")]
    GameObject windUIAnchor;

    /// <summary>
    /// True while the score panel has been slid up for aiming. It stops the tween from being
    /// restarted on every frame of a hold.
    /// </summary>
    bool isScoreScreenOut;
    float scoreScreenOutTime;

    [SerializeField, Header("操作ヒント")]
    ControlHintManager controlHintManager;

    /// <summary>
    /// Chosen per stage in Init. When false, the wind sound never plays.
    /// </summary>
    bool isWindSE;
    float windSETime;

    //全ゲーム終了処理済みか
    bool isGameEnd;

    /// <summary>初期化</summary>
    public void Init(System.Action _gameEndCallBack)
    {
        //投球数の取得
        shotNum = GameDataParams.GetPlayShotNum(GameSaveData.GetPlayShotNum());

        // Reset here together with gameState and isGameEnd, so a second Init starts a fresh match.
        playShotNo = 0;

        //メインステージの初期化
        SingletonCustom<MainStageManager>.Instance.Init(true);

        //メインプレイヤーの初期化
        SingletonCustom<MainPlayerManager>.Instance.Init();

        //メインボールの初期化
        SingletonPhoton<MainBallManager>.Instance.Init();

        //ボール投げるためのUIの生成
        BallThrowUI.Create(SingletonCustom<GameUiManager>.Instance.transform);
        // Create builds the UI under GameUiManager's transform, and only then can its singleton
        // Instance be initialised.
        SingletonCustom<BallThrowUI>.Instance.Init();

        //スコアマネージャーの初期化
        SingletonCustom<ScoreManager>.Instance.Init(SingletonCustom<MainPlayerManager>.Instance.MemberNum, shotNum, false);

        //cpuAiの初期化
        cpuAi.Init();

        // Reads MemberNum from MainPlayerManager, so it must run after that manager's Init. It
        // also sets the wind sound volume.
        WindSetting();

        //操作説明
        controlHintManager.HideTossHint();
        // Called in this order, the toss hint ends up shown for the first throw.
        controlHintManager.ShowTossHint();

        gameState = GameStateType.THROW_STANDBY;
        gameEndCallBack = _gameEndCallBack;
        isGameEnd = false;

        // Highlights member 0's score row for the first turn.
        SingletonCustom<ScoreManager>.Instance.SetNowTurnBackColor(0);

        // The stage name is taken from the prefab list at the saved stage index. The three listed
        // names turn the wind sound off, and any other stage turns it on.
        switch (SingletonCustom<StageListManager>.Instance.objListPref[GameSaveData.GetSelectStageNo()].GetNameText())
        {
            case "恐竜":
            case "ビーチ":
            case "河川敷":
                isWindSE = false;
                break;
            default:
                isWindSE = true;
                break;
        }

        // Rolls the first sound interval and restarts its timer.
        WindSELimitSetting();
        windSETime = 0.0f;
    }

    /// <summary>ゲームスタート</summary>
    public void GameStart()
    {
        //現在ターンの人のボールを待機位置にセットする
        SingletonPhoton<MainBallManager>.Instance.BallStandby();

        //プレイヤーならボールを投げる処理、CPUならAIにボールを投げさせる
        if (SingletonCustom<MainPlayerManager>.Instance.IsPlayer(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
        {
            // A human gets the aiming arrow and gauge; a CPU member throws through the AI instead.
            SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(true, true);
            SingletonCustom<BallThrowUI>.Instance.SetParameterGauge();
        }
        else
        {
            cpuAi.Throw();
        }

        //2人モードの2人目ならTURNの演出
        if (SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2 && SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0)
        {
            // Fires for any member whose throw index is 0 whenever there are at least two members.
            // NextMember resets that index, so this runs at the start of every turn.
            SingletonCustom<GameUiManager>.Instance.PlayTurnProduction();
        }

        gameState = GameStateType.THROW_STANDBY;
    }

    /// <summary>更新</summary>
    public void UpdateMethod()
    {
        //ステージ更新
        SingletonCustom<MainStageManager>.Instance.UpdateMethod();

        switch (gameState)
        {
            // Clears the stopped-ball timer so the next shot's 0.3 s wait starts from zero.
            case GameStateType.THROW_STANDBY:
                gameState = GameStateType.THROW_WAIT;
                resultStepTime = 0.0f;
                break;
            // The player manager update runs BallThrowUI input. The camera x follows the bow's x,
            // scaled by the ball anchor's local x scale.
            case GameStateType.THROW_WAIT:
                //プレイヤー処理
                SingletonCustom<MainPlayerManager>.Instance.UpdateMethod();
                //ステージ処理
                SingletonCustom<MainStageManager>.Instance.ShotStepCameraMove();
                //arrowの高さを合わせる
                SingletonCustom<MainStageManager>.Instance.SetStageCameraPosX(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(true).x * SingletonPhoton<MainBallManager>.Instance.CreateAnchor.localScale.x);
                //ボール処理
                SingletonPhoton<MainBallManager>.Instance.UpdateHandShake();

                //矢を構えている間はスコア画面は下に隠す
                if (SingletonCustom<TouchManager>.Instance.TouchFlg(0) && SingletonCustom<BallThrowUI>.Instance.IsTouchPitcherArrow())
                {
                    // While touch 0 holds the pitcher arrow, the score panel slides once to local
                    // y 500 over 1 s.
                    if (isScoreScreenOut == false)
                    {
                        iTween.MoveTo(SingletonCustom<ScoreManager>.Instance.gameObject, iTween.Hash(
                            iTween.PARAM_LIST.IS_LOCAL, true,
                            iTween.PARAM_LIST.Y, 500.0f,
                            iTween.PARAM_LIST.TIME, 1.0f
                            ));

                        //投げる操作UIを非表示
                        controlHintManager.HideTossHint();

                        isScoreScreenOut = true;
                        scoreScreenOutTime = 0.0f;
                    }
                }
                else
                {
                    // There is no release event here, so after the hold ends frames are counted.
                    // After just over 0.1 s the panel slides back to y 0. The timer is not cleared
                    // while the arrow is held again, so short gaps add up.
                    if (isScoreScreenOut == true)
                    {
                        //投げたあとの処理がないので時間でカウントする。
                        scoreScreenOutTime += Time.deltaTime;
                        if (scoreScreenOutTime > 0.1f)
                        {
                            iTween.MoveTo(SingletonCustom<ScoreManager>.Instance.gameObject, iTween.Hash(
                            iTween.PARAM_LIST.IS_LOCAL, true,
                            iTween.PARAM_LIST.Y, 0.0f,
                            iTween.PARAM_LIST.TIME, 1.0f
                            ));
                            isScoreScreenOut = false;

                            scoreScreenOutTime = 0.0f;
                        }
                    }
                }
                break;
            case GameStateType.OBJ_STOP_WAIT:
                //投げたボールが止まったか判定
                SingletonPhoton<MainBallManager>.Instance.CheckBallStop();
                //長押しスライドで画角変更
                SingletonCustom<MainStageManager>.Instance.MoveCameraWork(SingletonPhoton<MainBallManager>.Instance.GetNowTurnArrowPos(false));

                // Both a hole and a stop count as landed. The time only adds up while the ball is
                // in one of these states and is not reset if it leaves them. At 60 fps the 0.3 s
                // limit is about 18 frames.
                if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.HOLE) ||
                    SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.STOP))
                {
                    resultStepTime += Time.deltaTime;
                    SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().StartArrowShake();

                    if (resultStepTime >= resultSetepLimit)
                    {
                        gameState = GameStateType.THROW_RESULT;
                        intervalTime = 0.0f;
                        // Returns the effect's length. The last argument is true only on the final
                        // round.
                        effectTime = SingletonCustom<GameUiManager>.Instance.PlayThrowResultEffect(playShotNo,
                                                                                            SingletonCustom<MainPlayerManager>.Instance.NowThrowNo,
                                                                                            SingletonCustom<ScoreManager>.Instance.GetScoreData(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo),
                                                                                            playShotNo == ShotNum - 1);

                        //スコアが書きかわる前にスコアを戻しておく
                        iTween.MoveTo(SingletonCustom<ScoreManager>.Instance.gameObject, iTween.Hash(
                            iTween.PARAM_LIST.IS_LOCAL, true,
                            iTween.PARAM_LIST.Y, 0.0f,
                            iTween.PARAM_LIST.TIME, 1.0f
                            ));
                        //風UIを見せる                       
                        iTween.MoveTo(windUIAnchor, iTween.Hash(
                            iTween.PARAM_LIST.IS_LOCAL, true,
                            iTween.PARAM_LIST.X, -260.0f,
                            iTween.PARAM_LIST.TIME, 1.0f
                            ));
                        //エフェクトの時間より少なかったら切り替えるタイミングを
                        //エフェクトの時間まで伸ばす
                        if (effectTime >= intervalTime)
                        {
                            // intervalTime is 0 at this point, so any effect length of 0 or more
                            // becomes the wait. For example, a 2.5 s effect keeps THROW_RESULT for
                            // 2.5 s before the end check.
                            intervalTime = effectTime;
                        }
                    }
                }
                break;
            case GameStateType.THROW_RESULT:
                //投げ終わって矢が戻ってきたらリザルトを呼びに行く
                intervalTime -= Time.deltaTime;
                if (intervalTime <= 0.0f && !isGameEnd)
                {
                    // When the game is over the state stays THROW_RESULT, but the end branch and
                    // the callback run only once.
                    if (CheckGameEnd())
                    {
                        isGameEnd = true;
                        Debug.Log("全フレーム終了");
                        // Puts the ball into its none state and clears the turn highlight before
                        // the caller's end handler runs.
                        SingletonPhoton<MainBallManager>.Instance.ChangeNone();
                        SingletonCustom<ScoreManager>.Instance.ResetBackColor();
                        if (gameEndCallBack != null)
                        {
                            gameEndCallBack();
                        }
                    }
                    else
                    {
                        // Not finished, so the loop goes on to the next throw.
                        gameState = GameStateType.LANE_RESET;
                    }
                }
                break;
            // A single-frame pass-through. ThrowStandby sets THROW_STANDBY, so NEXT_THROW also
            // runs only once.
            case GameStateType.LANE_RESET:
                gameState = GameStateType.NEXT_THROW;
                break;
            case GameStateType.NEXT_THROW:
                ThrowStandby();
                break;
        }

        // This runs in every state, including after the game has ended.
        if (isWindSE)
        {
            //風のSEの時間
            windSETime += Time.deltaTime;
            if (windSETime > windSELimit)
            {
                // Plays at the volume derived from the last wind, then rolls a new interval.
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_WIND, false, 0.0f, volume, 1.0f, 0.0f);
                WindSELimitSetting();
                windSETime = 0.0f;
            }
        }
    }

    void WindSELimitSetting()
    {
        // Random.Range with floats, so either bound can be returned.
        windSELimit = Random.Range(WIND_SETIME + WIND_SE_LIMIT_MIN,
                                   WIND_SETIME + WIND_SE_LIMIT_MAX);
    }

    /// <summary>
    /// Volume rises linearly from 0.2 at no wind to 1.0 at 8, and is capped there. For example, a
    /// speed of 4 gives 0.2 + 0.5 × 0.8 = 0.6.
    /// </summary>
    void WindSEVolume(float _windSpeeed)
    {
        // 風が8.0mでボリュームが1.0f
        volume = Mathf.Min(0.2f + (_windSpeeed / 8.0f) * 0.8f, 1.0f);
    }

    /// <summary>レイトアップデート</summary>
    public void LateUpdateMethod()
    {
        // Forwards the late-update step to the ball manager.
        SingletonPhoton<MainBallManager>.Instance.LateUpdateMethod();
    }

    /// <summary>ゲーム終了判定</summary>
    public bool CheckGameEnd()
    {
        //投球数の最大値＋一人終了しているならtrueを返す
        if (SingletonCustom<ScoreManager>.Instance.IsAllDisqualification()) return true;
        // If everyone is disqualified the game ends at once; otherwise it can only end on the last
        // round. With ShotNum 5 that means playShotNo 4.
        if (playShotNo != ShotNum - 1) return false;

        // On the last round, the game ends only once every member reports their play as finished.
        for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
        {
            if (SingletonCustom<ScoreManager>.Instance.IsPlayFinish(i) == false) return false;
        }
        return true;
    }

    /// <summary>次の投球のボール準備</summary>
    public void ThrowStandby()
    {
        //ステージ上の当たった矢の削除
        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().LeaveAnArrowObj(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowHitObj);
        // Set early and again at the end; nothing in between reads it.
        gameState = GameStateType.THROW_STANDBY;
        // Clears the hit arrow and hides the bow before the camera returns over 1 s.
        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().gameObject.SetActive(false);
        //レーンをステージに戻す
        SingletonCustom<MainStageManager>.Instance.ResetCameraPos(false, 1.0f);

        //風設定
        WindSetting();

        //ボールを待機位置に戻す
        SingletonPhoton<MainBallManager>.Instance.NowTurnBallResetPos(false);

        //何投目か確認、next
        if (SingletonCustom<MainPlayerManager>.Instance.NextMember())
        {
            //全員一巡したら次のフレームへ
            playShotNo++;
        }

        // The toss hint comes back only during round 0, and only for a human member.
        if(playShotNo == 0 && SingletonCustom<MainPlayerManager>.Instance.IsPlayer(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
        {
            controlHintManager.ShowTossHint();
        }
        //スコア画面の投球数ピン描画
        if (SingletonCustom<MainPlayerManager>.Instance.NowMemberNo == 0)
        {
            // NowMemberNo is 0 here only after NextMember wrapped around with member 0 still
            // playing. In that case every member's frame marker moves to the new playShotNo.
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                SingletonCustom<ScoreManager>.Instance.UpdateFramePos(i, playShotNo);
            }
        }

        //ゲームスタート処理と同じように進み続ける
        SingletonPhoton<MainBallManager>.Instance.BallStandby();
        //2人モードの2人目ならTURNの演出
        if (SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2 && SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 0)
        {
            SingletonCustom<GameUiManager>.Instance.PlayTurnProduction();
        }

        //プレイヤーならボールを投げる処理、CPUならAIにボールを投げさせる
        if (SingletonCustom<MainPlayerManager>.Instance.IsPlayer(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
        {
            // Same hand-off as GameStart: the UI for a human, the AI for a CPU member.
            SingletonCustom<BallThrowUI>.Instance.SetActiveThrowArrow(true, true);
            SingletonCustom<BallThrowUI>.Instance.SetParameterGauge();
        }
        else
        {
            cpuAi.Throw();
        }
       
        gameState = GameStateType.THROW_STANDBY;
    }

    /// <summary>ボールを投げる時の初期値セット</summary>
    public void BallThrow()
    {
        // Records the camera's starting data, then hides the score panel and wind UI while the
        // arrow flies.
        SingletonCustom<MainStageManager>.Instance.SetCameraMoveStartData();

        //スコア画面を隠す
        iTween.MoveTo(SingletonCustom<ScoreManager>.Instance.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.Y, 500.0f,
            iTween.PARAM_LIST.TIME, 1.0f
            ));
        //風UIを非表示にする
        iTween.MoveTo(windUIAnchor, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -760.0f,
            iTween.PARAM_LIST.TIME, 1.0f
            ));

        // Moves aiming to OBJ_STOP_WAIT, where UpdateMethod waits for the ball to stop.
        gameState = GameStateType.OBJ_STOP_WAIT;
    }
    
    /// <summary>風のセッティング</summary>
    public void WindSetting()
    {
        float windForce = 0.0f;
        Vector3 dir = Vector3.zero;

        //特定エリアのステージかどうか
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) && 
            SingletonCustom<MainPlayerManager>.Instance.MemberNum == 2 && 
            !GameSaveData.IsStageUnlock(GameSaveData.GetSelectStageNo()))
        {
            // Single mode with two members on a stage that is still locked uses that stage's wind
            // type. Every other case uses WindType.MAX.
            windForce = GameDataParams.GetRandomWindSpeed(GameDataParams.stageOpenBattleWindType[GameSaveData.GetSelectStageNo()]);
        }
        else
        {
            windForce = GameDataParams.GetRandomWindSpeed(GameDataParams.WindType.MAX);
        }

        // A random angle about z turns Vector3.up into a unit direction in the XY plane.
        dir = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(0.0f, 360.0f)) * Vector3.up;
        Vector3 windDir = dir * windForce;
        // Halving the y part shrinks vertical wind. For force 4, a direction straight up gives (0,
        // 2, 0), so the speed becomes 2, while a purely sideways direction stays at 4.
        windDir.y = windDir.y * 0.5f;
        dir = windDir.normalized;
        windForce = windDir.magnitude;

        // The volume uses the reduced magnitude, not the rolled force.
        WindSEVolume(windForce);

        SingletonCustom<MainStageManager>.Instance.SetWindSpeed(windForce);
        SingletonCustom<MainStageManager>.Instance.SetWindDir(dir);
        // Stores the normalised direction and the speed, then refreshes the wind display.
        SingletonCustom<MainStageManager>.Instance.UpdateWindView();
    }

    /// <summary>ターゲットでの風の距離を取得</summary>
    public float GetWindDistance(BowAndArrowScript _bowAndArrow, Vector3 _vec, float _speed, GameDataParams.ThrowType _throwType)
    {
        // Builds ThrowData from the aim vector, speed and throw type, then defers to the overload
        // below. That overload takes flight time as the z gap from the arrow centre to the target
        // divided by the constant velocity.z. It returns 0.5 × wind × time² × corr, treating wind
        // speed as a steady acceleration.
        return GetWindDistance(_bowAndArrow, _bowAndArrow.CalcThrowData(_vec, _speed, _throwType));
    }

    /// <summary>ターゲットでの風の距離を取得</summary>
    public float GetWindDistance(BowAndArrowScript _bowAndArrow, BowAndArrowScript.ThrowData _data)
    {
        //ターゲットについたときにかかる時間
        float time = (target.transform.position.z - (_bowAndArrow.GetArrowPos(false) + _bowAndArrow.ArrowCenter).z) / _data.velocity.z;
        //中心から+- 5cmくらいにするための計算
        float corr = (1.0f + (GameDataParams.GetBallData(_bowAndArrow.No).GetSpeedCorr() - 1.0f) * _bowAndArrow.windStatusMagnification) * _bowAndArrow.WindMagnification;

        //遠的と近的で風の影響変わる？
        if (SingletonCustom<MainStageManager>.Instance.DistanceType == GameDataParams.DistanceType.FAR)
        {
            // corr blends the ball's speed correction by windStatusMagnification (0 gives 1, 1
            // gives the full correction) and multiplies by WindMagnification; far targets add this
            // factor. For example, time 0.5, wind 4 and corr 1 give 0.5 × 4 × 0.25 = 0.5.
            corr *= _bowAndArrow.distantWindMagnification;
        }

        //力の位置ではかった距離から現在の風の強さでの移動量を計算する
        return time * time * SingletonCustom<MainStageManager>.Instance.GetWindSpeed() * 0.5f * corr;

    }

    /// <summary>ターゲットでの風の距離を向きとともにベクトルで取得</summary>
    public Vector3 GetWindDistanceVec(BowAndArrowScript _bowAndArrow, Vector3 _vec, float _speed, GameDataParams.ThrowType _throwType)
    {
        // The stored wind direction is a unit vector, so this scales it to the predicted drift
        // length.
        return SingletonCustom<MainStageManager>.Instance.GetWindDir() * GetWindDistance(_bowAndArrow, _vec, _speed, _throwType);
    }

    /// <summary>ターゲットでの風の距離を向きとともにベクトルで取得</summary>
    public Vector3 GetWindDistanceVec(BowAndArrowScript _bowAndArrow, BowAndArrowScript.ThrowData _data)
    {
        // Same as above, but starting from ThrowData that has already been computed.
        return SingletonCustom<MainStageManager>.Instance.GetWindDir() * GetWindDistance(_bowAndArrow, _data);
    }
}
