/*
 * Turns touch input into throw data for the current turn's bow-and-arrow and passes it to
 * MainBallManager. Each frame, UpdateMethod handles input. A touch on the type object starts a
 * pull. Dragging down past 100 px and releasing commits the throw; other releases cancel. In
 * challenge mode, a touch on the arrow or the touch area slides the launcher sideways.
 * UpdateBlurred drifts a small random offset (blurredPos) that ThrowVecCalculation adds to every
 * throw or cursor vector. Init must run before the per-frame methods, because it caches the type
 * object's home x and seeds the first blur target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BallThrowUI : SingletonCustom<BallThrowUI>
{
    #region public, const

    /// <summary>矢印移動時のスケール最小</summary>
    const float BALL_ARROW_SCALE_MIN = 0.5f;
    /// <summary>矢印移動時のスケール最大</summary>
    const float BALL_ARROW_SCALE_MAX = 2f;
    /// <summary>矢印引っ張り最大長さ</summary>
    const float PULL_MAX_LENGTH = 350f;
    /// <summary>矢印引っ張りボーダー長さ</summary>
    const float PULL_BORDER_LENGTH = 100f;
    /// <summary>矢印引っ張り最小長さ</summary>
    const float PULL_MIN_LENGTH = 10f;
    /// <summary>矢印引っ張り最大角度</summary>
    public const float PULL_MAX_ANGLE = 60f;
    /// <summary>矢印引っ張りx方向最大長さ</summary>
    public const float PULL_X_MAX_LENGTH = 250f;
    /// <summary>ボールスピード補正係数</summary>
    const float BALL_SPEED_CORR = 0.0005f;

    /// <summary>矢印UI全体オブジェクト</summary>
    [SerializeField, Header("投球基準")]
    GameObject throwBase;
    /// <summary>ボール移動矢印アンカー</summary>
    [SerializeField, Header("ボール移動矢印アンカー")]
    Transform ballMoveArrowAnchor;
    /// <summary>ボール移動矢印オブジェクト</summary>
    [SerializeField, Header("ボール移動矢印")]
    tk2dSprite[] ballMoveArrow;
    /// <summary>ボール移動矢印レンダラー</summary>
    [SerializeField, Header("ボール移動矢印レンダラー")]
    MeshRenderer[] ballMoveArrowRenderer;
    /// <summary>ピッチャーデータUIオブジェクト</summary>
    [SerializeField, Header("ピッチャーデータ")]
    ThrowUiObj throwUiObj = new ThrowUiObj();
    #endregion

    #region private
    /// <summary>矢印引っ張りフラグ</summary>
    bool isTouchThrowUI = false;
    /// <summary>球種オブジェクト初期x座標</summary>
    float initTypeObjPosX;
    /// <summary>レーン上のz軸から見たスクリーン高さ</summary>
    float laneLengthToScreen;
    /// <summary>ボール移動矢印入力データ</summary>
    public struct ThrowData
    {
        /// <summary>投球方向ベクトル</summary>
        public Vector3 throwVec;
        /// <summary>引っ張りの大きさの割合（0.0f〜1.0f）</summary>
        public float arrowLengthPer;
        /// <summary>画面高さに対する引っ張りの大きさの割合（0.0f〜1.0f）</summary>
        public float cursorHeightPer;
        /// <summary>球種</summary>
        public GameDataParams.ThrowType throwType;
    }
    /// <summary>プレイヤーデータ入力結果</summary>
    ThrowData throwData = new ThrowData();
    /// <summary>ボールタッチフラグ</summary>
    bool isBallTouch = false;
    /// <summary>
    /// True when the touch began on the arrow object itself, so the arrow follows the drag offset.
    /// False when it began on ballMoveTouchArea, so the arrow creeps toward the touched half of the
    /// screen.
    /// </summary>
    bool isBallTouchSlide;
    /// <summary>ボールのuI上の座標</summary>
    Vector3 ballPosOnUi;
    /// <summary>タッチしたときのボール座標</summary>
    Vector3 ballPosWhenTouch;
    /// <summary>投球キャンセル可否</summary>
    bool IS_CAN_CANCEL;
    /// <summary>引っ張り中フラグ</summary>
    bool isPull;
    /// <summary>狙っている時間</summary>
    float shotAimingTime;
    /// <summary>球種ごとのカーブ制限角度</summary>
    float[] curveRestrictAngle = new float[5];
    /// <summary>タッチ可能フラグ</summary>
    bool isCanTouch = true;
    /// <summary>右移動矢印表示フラグ</summary>
    bool rightMoveArrow = true;
    /// <summary>左移動矢印表示フラグ</summary>
    bool leftMoveArrow = true;
    /// <summary>自動投球までの制限時間</summary>
    float SHOT_LIMIT_TIME = 5f;
    #endregion

    #region public
    /// <summary>ボール移動タッチエリア</summary>
    [SerializeField, Header("ボールタッチエリア")]
    GameObject ballMoveTouchArea;
    #endregion
    #region Attribute

    /// <summary>
    /// ThrowData is a struct, so callers receive a copy and cannot change this component's throw
    /// state through it.
    /// </summary>
    public BallThrowUI.ThrowData gsThrowData
    {
        get { return throwData; }
    }
    #endregion

    #region function

    #region クラス

    /// <summary>プレイヤーデータUIオブジェクト</summary>
    [Serializable]
    public struct ThrowUiObj
    {
        /// <summary>球種選択公報のオブジェクト</summary>
        [Header("球種オブジェクト")]
        public GameObject typeObj;
        /// <summary>ゲージのオブジェクト</summary>
        [Header("ゲージ")]
        public tk2dSprite[] gauge;
        /// <summary>選択サークルのオブジェクト</summary>
        [Header("選択サークル")]
        public tk2dSprite circle;
    }
    #endregion

    /// <summary>
    /// 生成
    /// </summary>
    public static void Create(Transform _anchor)
    {
        // Creates the prefab at the anchor's position as the anchor's child. The new object is not
        // returned to the caller.
        UnityEngine.Object.Instantiate(Resources.Load("UI/BallThrowUI"), _anchor.position, Quaternion.identity, _anchor);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //投球UIボール移動オブジェクトを非アクティブにする
        throwBase.gameObject.SetActive(false);
        //パラメータゲージを設定する
        SetParameterGauge();

        // PlayPitchTypeObjAnim and InitPitchTypeObj both tween or snap the type object back to
        // this cached local x.
        initTypeObjPosX = throwUiObj.typeObj.transform.localPosition.x;

        Vector3 laneBackScreenPos = SingletonCustom<MainStageManager>.Instance.StageCamera.WorldToScreenPoint(SingletonCustom<MainStageManager>.Instance.LaneEndPos);
        //現在のシーンがミニゲームの時はボールを動かすエリアを非アクティブにする
        if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME))
        {
            // Hiding the area only matters for hit tests. UpdateMethod tests ballMoveTouchArea
            // only in challenge mode.
            ballMoveTouchArea.SetActive(false);
        }

        // Each move arrow bobs 0.025 local units in a 0.75 s ping-pong loop. Index 0 moves toward
        // negative x and every other index toward positive x, so the pair points outward.
        for (int i = 0; i < ballMoveArrow.Length; i++)
        {
            iTween.MoveTo(ballMoveArrow[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, ballMoveArrow[i].transform.localPosition.x + 0.025f * (i == 0 ? -1 : 1),
                iTween.PARAM_LIST.TIME, 0.75f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutQuad,
                iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong
                ));
        }

        // Seeds the first blur target within ±blurredValue (±0.03 by default), so UpdateBlurred's
        // sign comparison has a previous target from its first cycle.
        randomBlurredFinPos = new Vector3(UnityEngine.Random.Range(-blurredValue.x, blurredValue.x), UnityEngine.Random.Range(-blurredValue.y, blurredValue.y), 0);

        // At FAR distance the range shrinks by blurredNearMag, for example from ±0.03 to ±0.018.
        if (SingletonCustom<MainStageManager>.Instance.DistanceType == GameDataParams.DistanceType.FAR)
        {
            randomBlurredFinPos *= blurredNearMag;
        }
    }

    /// <summary>
    /// デバッグ投球
    /// </summary>
    void DebugThrow()
    {
        // Forces a flat throw at full cursor height. The raw throwVec is sent without
        // ThrowVecCalculation, so no blur or scene scaling is applied.
        throwData.throwVec.y = 0;
        throwData.cursorHeightPer = 1;

        SingletonPhoton<MainBallManager>.Instance.NowTurnBallThrow(throwData.throwVec, throwData.cursorHeightPer, throwData.throwType);

        // The landing display is turned off both before and after the arrow UI is hidden.
        SetActiveBallArrow(false);

        PlayPitchTypeObjAnim(false, 0.1f);
        FadeOutBallMoveArrow(0);
        //ボール移動矢印UIを非アクティブにする
        SetActiveThrowArrow(false);

        SetActiveBallArrow(false);
    }

    /// <summary>
    /// 制限時間でピッチング
    /// </summary>
    public void TimeUpThrow()
    {
        // Clearing both flags stops UpdateMethod from treating the still-held touch as an active
        // pull on later frames.
        isTouchThrowUI = false;
        isPull = false;

        // Recomputed so the thrown vector includes the blur offset at the moment time runs out.
        throwData.throwVec = ThrowVecCalculation();

        SingletonPhoton<MainBallManager>.Instance.NowTurnBallThrow(throwData.throwVec, throwData.cursorHeightPer, throwData.throwType);
        // Releases the bowstring visual, matching a normal release.
        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ChangeStringPull(0);

        SetActiveThrowArrow(false);
        SingletonPhoton<MainBallManager>.Instance.NowTurnCursorSetActive(false);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public void UpdateMethod()
    {
        // Input is read only when the current member is a player. On other turns no flag changes
        // and the edge arrows are not refreshed.
        if (!SingletonCustom<MainPlayerManager>.Instance.IsPlayer(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo))
        {
            return;
        }

        // Everything in this block runs only on the frame the first touch goes down.
        if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0))
        {
            // The type object is pushed back to z=3 before the hit test. A successful hit brings
            // it forward to -0.3 below. A type parameter of 0 blocks the pull, and so does
            // isCanTouch while a type-object tween is still running.
            TransformExtension.SetLocalPositionZ(throwUiObj.typeObj.transform, 3);
            //次下のタッチ座標が球種オブジェクト上であるかを判定
            if (NowPlayerThrowTypeParam != 0 && SingletonCustom<TouchManager>.Instance.CheckHitObject(throwUiObj.typeObj) && isCanTouch)
            {
                //投球UI起動フラグをtrueにする
                isTouchThrowUI = true;
                // Every new pull starts as STRAIGHT, which also selects curveRestrictAngle[0] for
                // the angle clamp.
                throwData.throwType = GameDataParams.ThrowType.STRAIGHT;
                //サークルをアクティブにする
                throwUiObj.circle.gameObject.SetActive(true);
                TransformExtension.SetLocalPositionZ(throwUiObj.typeObj.transform, -0.3f);
                // Starts the close animation and fades the side arrows out while the pull is held.
                PlayPitchTypeObjAnim(false, 0.1f);
                FadeOutBallMoveArrow(0);
            }

            //チャレンジ中場合
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.CHALLENGE))
            {
                //矢印を掴んだか
                if (SingletonCustom<TouchManager>.Instance.CheckHitObject(SingletonCustom<MainStageManager>.Instance.StageCamera, SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().GetArrowObj()))
                {
                    // The hit is tested against the arrow object through the stage camera. The
                    // launcher's x at touch time is stored so later drags move it relative to that
                    // start.
                    isBallTouch = true;
                    isBallTouchSlide = true;
                    ballPosWhenTouch = SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(false);
                    Debug.Log("ボールをタッチ");
                }
                else if (SingletonCustom<TouchManager>.Instance.CheckHitObject(ballMoveTouchArea, SingletonCustom<TouchManager>.Instance.GetTouchCount() - 1))
                {
                    // Touch-area hits use the most recent touch index, not index 0.
                    isBallTouch = true;
                    isBallTouchSlide = false;
                    ballPosWhenTouch = SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(false);
                    Debug.Log("ボールをタッチ");
                }
            }
        }

        /// <summary>
        /// ボールをドラッグした時
        /// </summary>
        if (isBallTouch)
        {
            // Release ends launcher movement. In slide mode the launcher x becomes the touch-start
            // x plus drag.x × drag length × approach width × 0.004, clamped to lane centre ± half
            // the approach width. For example, a 100 px rightward drag with approach width 2 moves
            // it +0.8.
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0))
            {
                isBallTouch = false;
                isBallTouchSlide = false;
                Debug.Log("指を離したとき");
            }
            else if (isBallTouchSlide)
            {
                //ドラッグした分だけ矢印の場所を移動させる
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.SetPositionX(Mathf.Min(SingletonCustom<MainStageManager>.Instance.GetLanePos.x + SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f, Mathf.Max(SingletonCustom<MainStageManager>.Instance.GetLanePos.x - SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f, ballPosWhenTouch.x + SingletonCustom<TouchManager>.Instance.MoveDir(0).x * SingletonCustom<TouchManager>.Instance.MoveLength(0) * SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.4f * 0.01f)));
                Debug.Log("isBallTouchSlide : true");
            }
            else
            {
                // A touch on the right half of the native width moves the launcher +1 world unit
                // per second, clamped to the right edge of the approach.
                if (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).x >= SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() * 0.5f)
                {
                    SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.SetPositionX(Mathf.Min(SingletonCustom<MainStageManager>.Instance.GetLanePos.x + SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f, Mathf.Max(SingletonCustom<MainStageManager>.Instance.GetLanePos.x - SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f, SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.position.x + 1 * Time.deltaTime)));
                }
                // A touch on the left half moves it −1 unit per second, clamped to the left edge.
                if (SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).x < SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() * 0.5f)
                {
                    SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.SetPositionX(Mathf.Min(SingletonCustom<MainStageManager>.Instance.GetLanePos.x + SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f, Mathf.Max(SingletonCustom<MainStageManager>.Instance.GetLanePos.x - SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f, SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.position.x - 1 * Time.deltaTime)));
                }
            }
        }

        // This branch runs while a pull begun on the type object is active. Otherwise only the
        // edge-arrow visibility is refreshed.
        if (isTouchThrowUI)
        {
            //指を離したとき
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0))
            {
                //投球UIを無効化する
                isTouchThrowUI = false;

                //投球のキャンセル
                if (((SingletonCustom<TouchManager>.Instance.MoveLength(0) > PULL_BORDER_LENGTH && SingletonCustom<TouchManager>.Instance.MoveDir(0).y < 0) || isPull && !IS_CAN_CANCEL))
                {
                    // This branch throws when the release follows a drag longer than 100 px with a
                    // downward component, or when a pull already passed the border while
                    // IS_CAN_CANCEL is false. Any other release goes to the else branch and
                    // restores the idle UI without throwing.
                    throwData.throwVec = ThrowVecCalculation();

                    //投球アニメーションを開始する
                    SingletonPhoton<MainBallManager>.Instance.NowTurnBallThrow(throwData.throwVec, throwData.cursorHeightPer, throwData.throwType);
                    // Zero string pull returns the bowstring visual to rest after the throw
                    // starts.
                    SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ChangeStringPull(0);

                    //投球UI全体を無効化する
                    SetActiveThrowArrow(false);
                }
                else
                {
                    //サークルを無効化する
                    throwUiObj.circle.gameObject.SetActive(false);
                    // Cancelling reopens the type object and fades the side arrows back in.
                    PlayPitchTypeObjAnim(true, 0.1f);
                    if (throwData.throwType != GameDataParams.ThrowType.STRAIGHT)
                    {
                        throwUiObj.typeObj.SetActive(true);
                    }
                    FadeInBallMoveArrow(0);
                }
                // isPull is cleared on both outcomes, so the next pull plays the draw sound again.
                isPull = false;

                SetActiveBallArrow(false);

            }
            //左クリックしている最中
            else
            {
                //ボール移動矢印の基準ベクトル
                Vector3 bVec = Vector3.down;
                //球種ごとのカーブ制限角度
                float ca = curveRestrictAngle[(int)throwData.throwType];
                //タッチ箇所から最初にタッチした座標で基準ベクトルへの角度を求める
                float mVec = Vector3.Angle(bVec, SingletonCustom<TouchManager>.Instance.MoveDir(0));

                //角度の補正
                float bsVec = 1;
                // Vector3.Angle is unsigned (0–180), so the sign is taken from the drag's x. A
                // drag down-left at 45° gives −45.
                if (SingletonCustom<TouchManager>.Instance.MoveDir(0).x < 0)
                    bsVec = -1;
                // The signed angle is clamped to curveRestrictAngle ± 60. With the array's zero
                // entries this is −60 to 60.
                mVec *= bsVec;
                //角度の制限
                if (mVec < ca - PULL_MAX_ANGLE)
                    mVec = ca - PULL_MAX_ANGLE;
                else if (mVec > ca + PULL_MAX_ANGLE)
                    mVec = ca + PULL_MAX_ANGLE;

                //角度を方向ベクトルに変換
                Vector3 outputVec = new Vector3(Mathf.Sin(mVec * Mathf.Deg2Rad), Mathf.Cos(mVec * Mathf.Deg2Rad) * -1, 0);

                //引っ張りの大きさを計算する
                float pullLength = SingletonCustom<TouchManager>.Instance.MoveLength(0) * SingletonCustom<TouchManager>.Instance.MoveDir(0).y * -1;
                // Only the downward component counts as pull. An upward drag goes negative and is
                // raised to the 10 px minimum, and anything past 350 px is capped.
                if (pullLength > PULL_MAX_LENGTH)
                    pullLength = PULL_MAX_LENGTH;
                else if (pullLength < PULL_MIN_LENGTH)
                    pullLength = PULL_MIN_LENGTH;

                //x座標の引っ張りの大きさ
                float pullLengthX = SingletonCustom<TouchManager>.Instance.MoveLength(0) * SingletonCustom<TouchManager>.Instance.MoveDir(0).x * -1;

                //プレイヤーの操作データを更新する
                throwData.throwVec.x = Mathf.Clamp(pullLengthX / PULL_X_MAX_LENGTH, -1.0f, 1.0f);
                // x is the horizontal drag reversed and divided by 250, clamped to ±1. For
                // example, 125 px to the right gives −0.5. y stays flat.
                throwData.throwVec.y = 0;
                // z is cos of the clamped angle. A straight-down drag gives 1, and the ±60° limit
                // gives 0.5.
                throwData.throwVec.z = -outputVec.y;
                // Bowstring fraction over the 10–100 px band. For example, 55 px gives 0.5, and
                // anything at 100 px or more gives 1.
                throwData.arrowLengthPer = (pullLength - PULL_MIN_LENGTH) / (PULL_BORDER_LENGTH - PULL_MIN_LENGTH);
                throwData.arrowLengthPer = Mathf.Clamp01(throwData.arrowLengthPer);
                // Not clamped: 225 px gives 0.5 and 350 px gives 1, but pulls under 100 px give
                // negative values, down to −0.36 at the 10 px minimum.
                throwData.cursorHeightPer = (pullLength - PULL_BORDER_LENGTH) / (PULL_MAX_LENGTH - PULL_BORDER_LENGTH);

                // Once a pull has passed the border and cannot be cancelled, the cursor keeps
                // tracking and the timer keeps running, even if the finger moves back above the
                // border.
                if (isPull && !IS_CAN_CANCEL)
                {
                    SingletonPhoton<MainBallManager>.Instance.NowTurnCursorMove(ThrowVecCalculation(), throwData.cursorHeightPer, throwData.throwType);

                    //長押しし制限時間経過してしまったら自動投球する
                    shotAimingTime += Time.deltaTime;

                    // The gauge receives the fraction of the 5 s limit used. For example, 2.5 s
                    // gives 0.5.
                    SingletonPhoton<MainBallManager>.Instance.NowTurnSetTimeUpGauge(shotAimingTime / SHOT_LIMIT_TIME);

                    //制限時間経過したらピッチング
                    if (shotAimingTime > SHOT_LIMIT_TIME)
                    {
                        // The timer resets after the automatic throw so a leftover value cannot
                        // trigger it again.
                        TimeUpThrow();
                        shotAimingTime = 0;
                    }
                }
                //左クリック時
                else
                {
                    // pullLength was raised to at least 10, so this test means the drag is
                    // strictly past the minimum.
                    if (pullLength > PULL_MIN_LENGTH)
                    {
                        SetActiveBallArrow(true);
                        //矢印Aの移動の大きさが100（浅い角度）であるか
                        if (pullLength > PULL_BORDER_LENGTH)
                        {
                            // The draw sound plays only on the frame the pull first crosses 100
                            // px.
                            if (!isPull)
                            {
                                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_DRAW_ARROW);
                            }
                            isPull = true;
                            SingletonPhoton<MainBallManager>.Instance.NowTurnCursorSetActive(true);
                            SingletonPhoton<MainBallManager>.Instance.NowTurnCursorMove(ThrowVecCalculation(), throwData.cursorHeightPer, throwData.throwType);

                            //長押しし制限時間経過してしまったら自動投球する
                            shotAimingTime += Time.deltaTime;

                            SingletonPhoton<MainBallManager>.Instance.NowTurnSetTimeUpGauge(shotAimingTime / SHOT_LIMIT_TIME);

                            //制限時間経過したらピッチング
                            if (shotAimingTime > SHOT_LIMIT_TIME)
                            {
                                TimeUpThrow();
                                shotAimingTime = 0;
                            }
                        }
                        else
                        {
                            // Between 10 and 100 px the cursor is hidden and the hold timer
                            // restarts, so the 5 s limit counts only time spent past the border.
                            SingletonPhoton<MainBallManager>.Instance.NowTurnCursorSetActive(false);
                            shotAimingTime = 0;
                        }
                        // The bowstring bends by arrowLengthPer, so it reaches full bend at the
                        // 100 px border.
                        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ChangeStringPull(throwData.arrowLengthPer);
                    }
                    //左クリックしていない時
                    else
                    {
                        if (isPull && !IS_CAN_CANCEL)
                        {
                            SetActiveBallArrow(false);
                        }
                        // At or below the minimum pull, the cursor, string bend and timer are all
                        // reset.
                        SingletonPhoton<MainBallManager>.Instance.NowTurnCursorSetActive(false);
                        SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ChangeStringPull(0);
                        shotAimingTime = 0;
                    }
                }
            }
        }
        //左右の矢印の表示切替
        else
        {

            // Renderer 1 is hidden once the launcher reaches or passes the right edge of the
            // approach.
            if (SingletonCustom<MainStageManager>.Instance.GetLanePos.x + SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f <= SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.position.x)
            {
                ballMoveArrowRenderer[1].enabled = false;
            }
            else
            {
                ballMoveArrowRenderer[1].enabled = true;
            }
            // Renderer 0 is hidden once the launcher reaches or passes the left edge.
            if (SingletonCustom<MainStageManager>.Instance.GetLanePos.x - SingletonCustom<MainStageManager>.Instance.GetApproachSize.x * 0.5f >= SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().transform.position.x)
            {
                ballMoveArrowRenderer[0].enabled = false;
            }
            else
            {
                ballMoveArrowRenderer[0].enabled = true;
            }
        }

    }
    #region 手振れ
    /// <summary>手振れフラグ</summary>
    public bool isBlurred = true;

    /// <summary>手ブレ</summary>
    [SerializeField]
    public Vector2 blurredValue = new Vector2(0.03f, 0.03f);
    /// <summary>手ブレ座標</summary>
    Vector3 blurredPos = Vector3.zero;

    /// <summary>
    /// randomBlurredPos is the point currently reached between the start and target of the active
    /// blur cycle.
    /// </summary>
    Vector3 randomBlurredPos = Vector3.zero;
    Vector3 randomBlurredFinPos = Vector3.zero;
    Vector3 randomBlurredStartPos = Vector3.zero;

    /// <summary>手ブレランダム時間</summary>
    [SerializeField]
    float blurredTimeLimit = 2;
    /// <summary>手ブレランダム時間</summary>
    float blurredTime = 0;

    /// <summary>
    /// Multiplier applied to new blur targets when the stage distance is FAR.
    /// </summary>
    float blurredNearMag = 0.6f;

    /// <summary>
    /// Divided by the ball's control stat to set how fast blurredPos follows the wandering point.
    /// </summary>
    [SerializeField]
    float blurredLerpSpeed = 1f;

    /// <summary>
    /// 手ブレ処理
    /// </summary>
    public void UpdateBlurred()
    {
        // Must be called every frame for the drift to move. With isBlurred off, throws carry no
        // offset.
        if (isBlurred)
        {
            // A new target is chosen once the cycle time passes blurredTimeLimit (2 s by default).
            if (blurredTime > blurredTimeLimit)
            {
                Vector3 tmpVec = new Vector3(UnityEngine.Random.Range(-blurredValue.x, blurredValue.x), UnityEngine.Random.Range(-blurredValue.y, blurredValue.y), 0);
                if (SingletonCustom<MainStageManager>.Instance.DistanceType == GameDataParams.DistanceType.FAR)
                {
                    tmpVec *= blurredNearMag;
                }
                // A coin flip decides which axis is checked first. The first axis whose sign
                // matches the previous target is negated, so the new target lands across from the
                // old one. For example, previous (0.02, 0.01) and roll (0.01, −0.02) on branch 0
                // become (−0.01, −0.02). Zero counts as non-positive in these tests.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    if (tmpVec.x > 0 == randomBlurredFinPos.x > 0)
                    {
                        tmpVec.x = -tmpVec.x;
                    }
                    else if (tmpVec.y > 0 == randomBlurredFinPos.y > 0)
                    {
                        tmpVec.y = -tmpVec.y;
                    }
                }
                else
                {
                    if (tmpVec.y > 0 == randomBlurredFinPos.y > 0)
                    {
                        tmpVec.y = -tmpVec.y;
                    }
                    else if (tmpVec.x > 0 == randomBlurredFinPos.x > 0)
                    {
                        tmpVec.x = -tmpVec.x;
                    }
                }

                // The new cycle starts from the point already reached, so the path has no jump.
                randomBlurredFinPos = tmpVec;
                randomBlurredStartPos = randomBlurredPos;
                blurredTime = 0;
            }

            // The current ball's control stat divides the follow rate, so higher control makes
            // slower drift. A control of 0 makes the factor infinite, and Lerp clamps it to an
            // immediate jump.
            float controlValue = GameDataParams.GetBallData(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().No).control;

            blurredTime += Time.deltaTime;
            // t is elapsed/limit plus 3 × deltaTime, which Lerp clamps at 1. For example, with
            // limit 2, elapsed 1 s and dt 0.016, t is 0.548.
            randomBlurredPos = Vector3.Lerp(randomBlurredStartPos, randomBlurredFinPos, (blurredTime / blurredTimeLimit) + 3 * Time.deltaTime);
            // This eases toward the wandering point. With speed 1, dt 0.016 and control 2, it
            // closes 0.8% of the gap per frame.
            blurredPos = Vector3.Lerp(blurredPos, randomBlurredPos, (blurredLerpSpeed * Time.deltaTime) / controlValue);
        }
        else
        {
            // The offset snaps to zero immediately when blurring is off.
            blurredPos = Vector3.zero;
        }
    }
    #endregion

    /// <summary>
    /// 投球データを計算して送る
    /// </summary>
    /// <returns>投球方向ベクトル</returns>
    Vector3 ThrowVecCalculation()
    {
        // Copies throwData so the stored values stay unscaled for later frames.
        Vector3 vec = throwData.throwVec;
        // Horizontal aim is cut to a tenth before normalising. For example, (1,0,0.5) becomes
        // (0.1,0,0.5) and then about (0.196,0,0.981).
        vec.x *= 0.1f;
        vec += blurredPos;
        vec = vec.normalized;

        // Scene adjustments are applied after normalising, so the returned vector is no longer
        // unit length.
        if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME))
        {
            vec.x *= 0.8f;
            // In the mini game, lift ranges from −0.1 at cursor height 0 to −0.06 at height 1, and
            // goes lower for short pulls.
            vec.y += throwData.cursorHeightPer * 0.04f - 0.1f;
            vec.z *= 1.8f;
        }
        if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
        {
            vec.x *= 1.5f;
            // In challenge scenes the cursor height adds up to 0.5 of lift at a full 350 px pull.
            vec.y += throwData.cursorHeightPer * 0.5f;
        }
        return vec;
    }
    /// <summary>
    /// 球種オブジェクトアニメーション
    /// isOpen:開くフラグ
    /// </summary>
    void PlayPitchTypeObjAnim(bool _isOpen, float _time = 0.1f, float _delay = 0, GameDataParams.ThrowType _pitchType = GameDataParams.ThrowType.MAX)
    {
        // MAX acts as "use the current throw type".
        if (_pitchType == GameDataParams.ThrowType.MAX)
        {
            _pitchType = throwData.throwType;
        }

        // Touch on the type object stays blocked until OnCompletePitchTypeObjAnim runs.
        isCanTouch = false;
        // Stops any running tween on the object before starting a new one, so tweens don't stack.
        iTween.Stop(throwUiObj.typeObj);
        // Opening and closing both move the object to its cached home x. Only the completion flag
        // differs.
        iTween.MoveTo(throwUiObj.typeObj, iTween.Hash(
            "x", initTypeObjPosX,
            "delay", _delay,
            "time", _time,
            "easetype", iTween.EaseType.easeOutQuad,
            "islocal", true,
            "oncomplete", "OnCompletePitchTypeObjAnim",
            "oncompleteparams", _isOpen,
            "oncompletetarget", gameObject
            ));
    }
    /// <summary>
    /// Runs when the tween completes and receives the open flag. Closing hides the type object
    /// unless the type is STRAIGHT, and either way touch is re-enabled.
    /// </summary>
    void OnCompletePitchTypeObjAnim(bool _isOpen)
    {
        if (!_isOpen && throwData.throwType != GameDataParams.ThrowType.STRAIGHT)
        {
            throwUiObj.typeObj.SetActive(false);
        }
        isCanTouch = true;
    }

    void InitPitchTypeObj()
    {
        // The object snaps home and comes forward before the open animation, gauge fill and delays
        // below run.
        TransformExtension.SetLocalPositionX(throwUiObj.typeObj.transform, initTypeObjPosX);
        TransformExtension.SetLocalPositionZ(throwUiObj.typeObj.transform, -0.3f);
        // The gauge starts filling 0.5 s in. The open animation starts at 0.25 s and lasts 0.2 s.
        PlayGaugeAnim(0.5f);
        PlayPitchTypeObjAnim(true, 0.2f, 0.25f, GameDataParams.ThrowType.STRAIGHT);
    }

    void PlayGaugeAnim(float _delay = 0)
    {
        for (int i = 0; i < throwUiObj.gauge.Length; i++)
        {
            // Every segment is greyed first, then lit one by one 0.05 s apart. For example, with a
            // 0.5 s delay segment 2 lights at 0.6 s.
            throwUiObj.gauge[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
            StartCoroutine(DelayShowGauge(i, i * 0.05f + _delay));
        }
    }

    IEnumerator DelayShowGauge(int _no, float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);
        // Segment n lights only if the type parameter is at least n+1. For example, a parameter of
        // 3 lights segments 0–2.
        if (NowPlayerThrowTypeParam >= _no + 1)
        {
            throwUiObj.gauge[_no].color = gaugeColor[_no];
        }
    }

    int NowPlayerThrowTypeParam
    {
        // Reads entry 2 of the current ball's throw type parameters. A value of 0 disables type
        // selection in UpdateMethod and SetParameterGauge.
        get { return GameDataParams.GetBallData(SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().No).GetThrowTypeParam(2); }
    }

    #region Gauge Color
    /// <summary>ゲージ色</summary>
    Color[] gaugeColor = new Color[]
    {
        new Color(254.0f / 255, 245.0f / 255, 0.0f / 255, 1),
        new Color(255.0f / 255, 174.0f / 255, 0.0f / 255, 1),
        new Color(255.0f / 255, 127.0f / 255, 0.0f / 255, 1),
        new Color(255.0f / 255, 96.0f / 255, 14.0f / 255, 1),
        new Color(255.0f / 255, 36.0f / 255, 0.0f / 255, 1),
    };

    #endregion
    /// <summary>
    /// 球種選択UIのパラメータ設定
    /// </summary>
    public void SetParameterGauge()
    {
        // A nonzero parameter gives a yellow circle, hidden until a pull starts. Zero leaves a
        // translucent black circle visible in front.
        if (NowPlayerThrowTypeParam != 0)
        {
            throwUiObj.circle.color = new Color(254.0f / 255, 245.0f / 255, 0.0f / 255, 1);
            TransformExtension.SetLocalPositionZ(throwUiObj.circle.transform, -0.1f);
            throwUiObj.circle.gameObject.SetActive(false);
        }
        else
        {
            throwUiObj.circle.color = new Color(0, 0, 0, 0.745f);
            TransformExtension.SetLocalPositionZ(throwUiObj.circle.transform, -0.3f);
            throwUiObj.circle.gameObject.SetActive(true);
        }
        // Same lighting rule as DelayShowGauge, applied at once and without animation.
        for (int i = 0; i < throwUiObj.gauge.Length; i++)
        {
            throwUiObj.gauge[i].color = new Color(0.5f, 0.5f, 0.5f, 1);

            if (NowPlayerThrowTypeParam >= i + 1)
            {
                throwUiObj.gauge[i].color = gaugeColor[i];
            }
            else
            {
                throwUiObj.gauge[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }
    }
    /// <summary>
    /// ボール移動矢印UIのアクティブ処理
    /// </summary>
    /// <param name="_value">true:アクティブ,false:非アクティブ</param>
    public void SetActiveThrowArrow(bool _value, bool _standby = false)
    {
        // The whole throw base is toggled before any mode check.
        throwBase.gameObject.SetActive(_value);

        // Standby recentres the move arrow anchor.
        if (_standby)
        {
            ballMoveArrowAnchor.SetLocalPositionX(0);
        }
        // Outside challenge mode the side arrows are always hidden. The early return also skips
        // InitPitchTypeObj and the circle reset.
        if (!GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.CHALLENGE))
        {
            for (int i = 0; i < ballMoveArrow.Length; i++)
            {
                ballMoveArrow[i].gameObject.SetActive(false);
            }
            return;
        }
        if (_value)
        {
            for (int i = 0; i < ballMoveArrow.Length; i++)
            {
                // Arrows start transparent so the 1 s fade in runs from zero alpha.
                ballMoveArrow[i].color = new Color(1, 1, 1, 0);
                ballMoveArrow[i].gameObject.SetActive(true);
            }
            FadeInBallMoveArrow(0);
        }
        else
        {
            //ボールの移動矢印オブジェクトを無効化する
            for (int i = 0; i < ballMoveArrow.Length; i++)
            {
                ballMoveArrow[i].gameObject.SetActive(false);
            }
        }



        if (_value)
        {
            // Showing the UI replays the type object and gauge intro animation.
            InitPitchTypeObj();
        }
        else
        {
            //サークルを無効化する
            throwUiObj.circle.gameObject.SetActive(false);
            // Hiding leaves the type object active with its circle off, ready for the next show.
            throwUiObj.typeObj.SetActive(true);
        }
    }

    void FadeInBallMoveArrow(float _delay)
    {
        for (int i = 0; i < ballMoveArrow.Length; i++)
        {
            // Inactive arrows are skipped, so they keep their current alpha.
            if (!GameObjectExtensions.GetActive(ballMoveArrow[i].gameObject))
                continue;
            // Only colour tweens are stopped, so the ping-pong move loop from Init keeps running.
            iTween.Stop(ballMoveArrow[i].gameObject, "color");
            iTween.ColorTo(ballMoveArrow[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1),
                iTween.PARAM_LIST.DELAY, _delay,
                iTween.PARAM_LIST.TIME, 1
                ));
        }
    }

    /// <summary>
    /// Mirrors the fade in: alpha goes to 0 over 1 s, and the move loop keeps running.
    /// </summary>
    void FadeOutBallMoveArrow(float _delay)
    {
        for (int i = 0; i < ballMoveArrow.Length; i++)
        {
            if (!GameObjectExtensions.GetActive(ballMoveArrow[i].gameObject))
                continue;
            iTween.Stop(ballMoveArrow[i].gameObject, "color");
            iTween.ColorTo(ballMoveArrow[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0),
                iTween.PARAM_LIST.DELAY, _delay,
                iTween.PARAM_LIST.TIME, 1
                ));
        }
    }


    /// <summary>片側の矢印フェードイン</summary>
    void FadeInBallMoveArrow(float _delay, int _side)
    {
        // One-arrow form of the fade in, where _side indexes ballMoveArrow.
        if (!GameObjectExtensions.GetActive(ballMoveArrow[_side].gameObject))
            return;
        iTween.Stop(ballMoveArrow[_side].gameObject, "color");
        iTween.ColorTo(ballMoveArrow[_side].gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1),
            iTween.PARAM_LIST.DELAY, _delay,
            iTween.PARAM_LIST.TIME, 1
            ));
    }

    /// <summary>
    /// One-arrow form of the fade out, where _side indexes ballMoveArrow.
    /// </summary>
    void FadeOutBallMoveArrow(float _delay, int _side)
    {
        if (!GameObjectExtensions.GetActive(ballMoveArrow[_side].gameObject))
            return;
        iTween.Stop(ballMoveArrow[_side].gameObject, "color");
        iTween.ColorTo(ballMoveArrow[_side].gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0),
            iTween.PARAM_LIST.DELAY, _delay,
            iTween.PARAM_LIST.TIME, 1
            ));
    }

    /// <summary>
    /// ボール移動矢印オブジェクトのアクティブ処理
    /// </summary>
    /// <param name="_value">true:アクティブ,false:非アクティブ</param>
    public void SetActiveBallArrow(bool _value)
    {
        //現在のシーンがメインゲームだったら表示を切り替える
        if (SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME) || SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME) || SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE))
        {
            //投球前なら現在の打球地点を表示する
            SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().LandingDisplay(_value);
        }
    }

    #region 引っ張りUI
    /// <summary>プレイヤーが引っ張りボールUIに触れているか</summary>
    public bool IsTouchPitcherArrow()
    {
        return isTouchThrowUI;
    }

    /// <summary>
    /// プレイヤーが最小引っ張りラインを越えて引っ張っているか
    /// </summary>
    public bool IsMinLengthDrag()
    {
        // Uses total drag length, not the downward component, so a 20 px sideways drag also
        // counts.
        return isTouchThrowUI && SingletonCustom<TouchManager>.Instance.MoveLength(0) > PULL_MIN_LENGTH;
    }
    #endregion

    /// <summary>
    /// 球種オブジェクトのローカルポジション
    /// </summary>
    public float GetPitchTypeObjPosX(GameDataParams.ThrowType _type)
    {
        // Returns the same cached home x for every throw type.
        return initTypeObjPosX;
    }

    /// <summary>選択した球種を取得</summary>
    public GameDataParams.ThrowType GetThrowType()
    {
        // This is the type set when the pull began, which UpdateMethod always sets to STRAIGHT.
        return throwData.throwType;
    }
    //ピン座標調整後の移動開始位置
    public void SetMoveArrowAnchorPos(Vector3 _pos, bool _isLocal = true)
    {
        // The flag chooses between the anchor's local position and its world position.
        if (_isLocal)
        {
            ballMoveArrowAnchor.localPosition = _pos;
        }
        else
        {
            ballMoveArrowAnchor.position = _pos;
        }
    }

    /// <summary>
    /// Ends the pull state and hides the UI and cursor without sending a throw.
    /// </summary>
    public void ChallengeEndThorw()
    {
        isTouchThrowUI = false;
        isPull = false;

        SetActiveThrowArrow(false);
        SingletonPhoton<MainBallManager>.Instance.NowTurnCursorSetActive(false);
    }

    #endregion
}
