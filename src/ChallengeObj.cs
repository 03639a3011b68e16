/*
 * Runs a challenge prop through a small state machine that decides when it has come to rest.
 * Depending on its flags, it sets the stage failure flag when the prop touches the floor, tips
 * over, is hit by an arrow or touches another object. Init enters the stop-check state, and each
 * Update ticks the base class and keeps the body awake if asked. Stop-check moves to stop when the
 * body is slow or a timer runs out; stop returns to stop-check when the prop moves again or, after
 * a forced stop, when the ball is back in throw wait. Arrow hits are handled by push, stab or
 * penetration, and the last two clone the flying arrow onto this object.
 */
using UnityEngine;

public class ChallengeObj : StateBaseClass
{
    /** 落下した時に失敗とする */
    [SerializeField, Header("落下NG")]
    public bool IS_DROP_NG;

    /** 矢が刺さったときにスリープモードへ移行しないために設ける */
    [SerializeField, Header("スリープモードへの移行NG")]
    private bool IS_SLEEP_NG;

    /** 矢の衝突を失敗とする */
    [SerializeField, Header("矢の接触NG")]
    private bool IS_BALL_HIT_NG;

    /** 倒れた時に失敗とする */
    [SerializeField, Header("転倒NG")]
    private bool IS_FALL_NG;

    /// <summary>
    /// Set when the timer forced the stop; while it is true, movement does not pull StateStop back
    /// into StateStopCheck.
    /// </summary>
    private bool isDirectStop = false;

    /** 既定の角度から傾いていないかを確認するために使用 */
    Vector3 defRot;

    /** ゲームが開始してから移動するオブジェクトである時はtrueにする */
    [SerializeField, Header("ゲームが開始してから移動する")]
    private bool IS_MOVING_ONCE_GAME_START;
    /// <summary>
    /// Latches so the switch to a dynamic, gravity-driven body happens only once after the game
    /// starts.
    /// </summary>
    bool IsMovingOnceGameStart = false;

    private Rigidbody rigid = null;

    [SerializeField, Header("重心")]
    private Transform centerOfMassAnchor;

    bool isDrop = false;

    /// <summary>
    /// Seconds spent outside THROW_WAIT since the last reset, compared with STOP_LIMIT_TIME.
    /// </summary>
    float stopLimitTime;
    [SerializeField, Header("強制停止時間")]
    private float STOP_LIMIT_TIME = 4f;
    bool isStopLimitTime = false;

    /** 既定の角度から、今何度傾いているかを示す値 */
    [SerializeField, Header("倒れたと判定する角度")]
    private Vector3 FALL_CHECK_ROT = new Vector3(45f, 0f, 45f);

    /** 加算値 */
    [SerializeField, Header("加算値")]
    private int ADD_VALUE = 1;

    /// <summary>
    /// Linear speed limit for counting as stopped; the angular check uses half of it, 0.05.
    /// </summary>
    private readonly float STOP_SPEED = 0.1f;

    /** 対象となるオブジェクトに当てた時の動作を指定できる */
    [Header("衝突時オブジェクト動作"), Space(20)]
    [SerializeField]
    ChallengeObj.OBJ_COLLISION_TYPE objCollisionType;
    /** 衝突時オブジェクトの種類 */
    public enum OBJ_COLLISION_TYPE
    {
        TYPE_PUSH = 0,
        TYPE_STAB = 1,
        TYPE_PENETRATION = 2,
    }

    /** オブジェクトと衝突した際に矢も固定するならtrue */
    [Header("矢が衝突時停止")]
    [SerializeField]
    bool isCollisionStop = false;

    /** 貫通する際に、オブジェクトのコリジョンをtagの待たせた近いコリジョンに設置したい場合は、trueにする */
    [Header("貫通時、矢に衝突判定付与")]
    [SerializeField]
    bool isArrowCollision = false;

    /** 貫通した際、刺さった時にオブジェクトに張り付くならtrue */
    [SerializeField, Header("貫通時、壁に刺さる")]
    private bool IS_STUCK_WALL;

    private BowAndArrowScript arrow;
    private Vector3 arrowPos;
    private float arrowScale = 3f;
    /// <summary>
    /// Added to a penetrating arrow's world position, so its clone sits 0.15 further along world z
    /// than a stabbed one.
    /// </summary>
    private readonly static Vector3 arrowOrigenPosZ = new Vector3(0f, 0f, 0.15f);
    private readonly static Vector3 arrowOrigenRot = new Vector3(90f, 0f, 90f);
    /// <summary>
    /// World size wanted for stuck arrows; it is divided by this object's x scale to get the
    /// clone's local scale.
    /// </summary>
    private readonly static float arrowOrigenScale = 3f;

    /// <summary>
    /// Clears the mark that OnCollisionEnter sets when an arrow hits a prop without IS_BALL_HIT_NG.
    /// </summary>
    public void ResetBallHit()
    {
        isBallHit = false;
    }

    bool isBallHit = false;

    /// <summary>
    /// 衝突されるオブジェクトのRigidbody
    /// </summary>
    public Rigidbody Rigid
    {
        get
        {
            // Fetched lazily, so callers work even before Init has cached the component.
            if (rigid == null)
            {
                rigid = GetComponent<Rigidbody>();
            }
            return rigid;
        }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        rigid = GetComponent<Rigidbody>();

        if (centerOfMassAnchor != null)
        {
            // centerOfMass is in this object's local space while the anchor's localPosition is
            // relative to its own parent, so the two agree only when the anchor is a direct child.
            Rigid.centerOfMass = centerOfMassAnchor.localPosition;
        }

        defRot = this.transform.GetNegativeNumberRotation();
        // Every prop starts by checking whether it has come to rest.
        STATE_STOP_CHECK();
    }

    /// <summary>
    /// （停止中の場合）自動停止時間での停止チェック
    /// </summary>
    void Update()
    {
        base.Update();

        WakeupRigidbody();
    }

    /// <summary>
    /// 停止チェック状態にセット
    /// </summary>
    public void STATE_STOP_CHECK()
    {
        SetState(StateStopCheck);
    }

    /// <summary>
    /// 停止しているかどうかのチェック
    /// </summary>
    void StateStopCheck()
    {
        // ゲームが開始したときにOnにする
        if (IS_MOVING_ONCE_GAME_START && IsMovingOnceGameStart == false && Scene_Challenge.isGameStart)
        {
            // Props flagged to move after the start switch from kinematic to dynamic here, on the
            // first frame the game has started.
            IsMovingOnceGameStart = true;
            Rigid.isKinematic = false;
            Rigid.useGravity = true;
        }

        // 強制停止するための処理
        if (SingletonCustom<ChallengeGameManager>.Instance.CheckGameState(ChallengeGameManager.GameStateType.THROW_WAIT))
        {
            // While the game waits for a throw, the force-stop timer is held at zero, so it counts
            // only while a shot plays out.
            isDirectStop = false;
            stopLimitTime = 0;
        }
        else if (stopLimitTime >= STOP_LIMIT_TIME)
        {
            // Example: with STOP_LIMIT_TIME 4, a prop still rolling four seconds into a shot is
            // forced into StateStop and flagged as a direct stop.
            isDirectStop = true;
            SetState(StateStopInit, StateStop);
        }
        else
        {
            stopLimitTime += Time.deltaTime;
        }

        // 停止しているかどうかのチェック
        if (Rigid.isKinematic || (CalcManager.Length(CalcManager.mVector3Zero, Rigid.velocity) <= STOP_SPEED && CalcManager.Length(CalcManager.mVector3Zero, Rigid.angularVelocity) <= STOP_SPEED * 0.5f))
        {
            // Kinematic bodies count as stopped at once; otherwise both linear speed ≤ 0.1 and
            // angular speed ≤ 0.05 are needed.
            SetState(StateStopInit, StateStop);
        }

        if (IS_FALL_NG && IsFall())
        {
            // The fall check runs only in this state, so a prop that tips after entering StateStop
            // is not flagged until it returns here.
            Scene_Challenge.isStageOnceFailed = true;
        }
    }

    /// <summary>
    /// 停止しているかどうか
    /// </summary>
    /// <returns>停止しているか</returns>
    public bool IsStopCheck()
    {
        return (IsState(StateStopCheck));
    }

    /// <summary>
    /// 停止初期化
    /// </summary>
    void StateStopInit()
    {
    }

    /// <summary>
    /// 停止
    /// </summary>
    void StateStop()
    {
        // ゲームが開始したときにOnにする
        if (IS_MOVING_ONCE_GAME_START && IsMovingOnceGameStart == false && Scene_Challenge.isGameStart)
        {
            IsMovingOnceGameStart = true;
            Rigid.isKinematic = false;
            Rigid.useGravity = true;
        }

        // 強制停止の場合
        if (stopLimitTime >= STOP_LIMIT_TIME)
        {
            // After a forced stop the prop stays in StateStop until the ball manager reports throw
            // wait, then clears the timer and goes back to checking.
            if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.THROW_WAIT))
            {
                stopLimitTime = 0;
                isDirectStop = false;
                SetState(StateStopCheck);
            }
            // Returns whether or not the ball is ready, so a force-stopped prop ignores its own
            // movement.
            return;
        }
        // 移動判定
        if (CalcManager.Length(CalcManager.mVector3Zero, Rigid.velocity) > STOP_SPEED || CalcManager.Length(CalcManager.mVector3Zero, Rigid.angularVelocity) > STOP_SPEED * 0.5f)
        {
            // A kinematic or force-stopped prop stays in StateStop even when it moves.
            if (isDirectStop == false && !Rigid.isKinematic)
            {
                SetState(StateStopCheck);
            }
        }
    }

    /// <summary>
    /// 停止しているかどうか
    /// </summary>
    /// <returns>停止しているか</returns>
    public bool IsStop()
    {
        return (IsState(StateStop));
    }

    /// <summary>
    /// ボールの停止判定をスキップするためのフラグを立てる
    /// </summary>
    /// <param name="_flg">フラグ</param>
    public void SetIsDirectStop(bool _flg)
    {
        isDirectStop = _flg;
    }

    /// <summary>
    /// 見えなくする
    /// </summary>
    /// <param name="_drawing">描画のON/OFF</param>
    /// <param name="_collider">当たり判定のON/OFF</param>
    public void SetInvisible(bool _drawing=true, bool _collider=false)
    {
    }

    // ボール落下判定

    /// <summary>
    /// 落下中の処理
    /// </summary>
    void StateDrop()
    {
    }

    /// <summary>
    /// 落下状態かどうかのチェック
    /// </summary>
    /// <returns>落下状態</returns>
    public bool IsDrop()
    {
        return (IsState(StateDrop));
    }

    /// <summary>
    /// 倒れた際の処理
    /// </summary>
    public bool IsFall()
    {
        // 穴の中にいる時は倒れたってならないようにする
        if ((this.transform.GetNegativeNumberRotation().x < FALL_CHECK_ROT.x || this.transform.GetNegativeNumberRotation().x > 360 - FALL_CHECK_ROT.x)
            && (this.transform.GetNegativeNumberRotation().z < FALL_CHECK_ROT.z || this.transform.GetNegativeNumberRotation().z > 360 - FALL_CHECK_ROT.z))
        {
            // A prop within the limits counts as fallen only if it is already in the drop state;
            // with the default (45, 0, 45), x 30 and z 320 are within the limits, while x 50 falls
            // outside and returns true.
            return IsDrop();
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 加算値を取得
    /// </summary>
    /// <returns>加算値</returns>
    public int GetAddValue()
    {
        return ADD_VALUE;
    }

    /// <summary>
    /// 衝突判定
    /// </summary>
    /// <param name="_col">衝突したオブジェクトからのComponent</param>
    void OnTriggerEnter(Collider _col)
    {
        if (_col.gameObject.tag == "Floor")
        {
            // Floor contact counts only once the prop is checking for rest or resting, and only
            // the first time, since the drop state blocks repeats.
            if (IsStopCheck() || IsStop())
            {
                if (!IsDrop())
                {
                    SetState(StateDrop);

                    // タグをフロアと接触したままにしておけば、フロアと接触する機会は発生しないため、true先を設定しても問題なし
                    if (IS_DROP_NG)
                    {
                        // Only this trigger path applies IS_DROP_NG; the collision path below
                        // enters the drop state without setting failure.
                        Scene_Challenge.isStageOnceFailed = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 衝突判定
    /// </summary>
    /// <param name="_col">衝突したオブジェクトからのComponent</param>
    void OnCollisionEnter(Collision _col)
    {
        switch (_col.gameObject.tag)
        {
            case "Floor":
                // 停止しているならリムーブ予約
                if (IsStopCheck() || IsStop())
                {
                    if (!IsDrop())
                    {
                        Debug.Log("落下状態へ移行 : " + this.gameObject.name);
                        SetState(StateDrop, 0f);
                    }
                }
                break;

            case "Target":
            case "ChallengeTarget":
                if (objCollisionType == OBJ_COLLISION_TYPE.TYPE_PENETRATION)
                {
                    // A penetrating prop marked to stick freezes when it hits a target: velocity
                    // cleared, gravity off, body made kinematic.
                    if (IS_STUCK_WALL && Rigid.isKinematic == false)
                    {
                        Rigid.velocity = Vector3.zero;
                        Rigid.useGravity = false;
                        Rigid.isKinematic = true;
                    }
                }
                break;

            case "Ball":
                // 停止しているならリムーブ予約
                if (IsStopCheck() || IsStop())
                {
                    // 落下中じゃないなら
                    if (!IsDrop())
                    {
                        // The arrow's shadow is hidden as soon as a resting prop is hit.
                        SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive(false);
                        switch (objCollisionType)
                        {
                            case OBJ_COLLISION_TYPE.TYPE_PENETRATION:
                                ObjectPenetation(_col);
                                break;
                            case OBJ_COLLISION_TYPE.TYPE_PUSH:
                                ObjectPush(_col);
                                break;
                            case OBJ_COLLISION_TYPE.TYPE_STAB:
                                ObjectStab(_col);
                                break;
                        }
                        // Freezing runs after the hit handler; penetration already skips its push
                        // when this flag is set.
                        if (isCollisionStop)
                        {
                            Rigid.useGravity = false;
                            Rigid.isKinematic = true;
                        }

                        if (IS_BALL_HIT_NG)
                        {
                            Scene_Challenge.isStageOnceFailed = true;
                        }
                        else
                        {
                            // isBallHit records an allowed hit until ResetBallHit clears it.
                            isBallHit = true;
                        }
                    }
                }

                break;
        }

        // 対象オブジェクトと接触した際の判定チェック
        if (IS_OBJ_HIT_NG)
        {
            // Runs after the tag switch for every collision, so a ChallengeTarget contact can both
            // freeze a stuck prop and fail the stage.
            if (_col.gameObject.tag == "Object" || _col.gameObject.tag == "ChallengeTarget")
            {
                if (IsStopCheck() || IsStop())
                {
                    if (!IsDrop())
                    {
                        Scene_Challenge.isStageOnceFailed = true;
                    }
                }
            }
        }
    }

    public void ObjectPenetation(Collision _col)
    {
        // The flying arrow comes from the game manager, not from the collision argument, which
        // these handlers do not read.
        arrow = SingletonCustom<ChallengeGameManager>.Instance.GetChallengeUseBowAndArrow();
        arrowPos = arrow.GetArrowPos();
        float moveVecZ = arrow.GetArrowObj().gameObject.GetComponent<Rigidbody>().velocity.z;

        Vector3 pos;

        pos = arrowOrigenRot + arrow.GetArrowEulerAngles();


        // The collider is off during Instantiate, so the clone is created with its collider
        // disabled; the original's collider is then turned back on before the original is hidden.
        arrow.ArrowCollider.enabled = false;
        arrow.SetTrailRender(false);
        var newArrow = Instantiate(arrow.GetArrowObj(), arrow.GetArrowPos() + arrowOrigenPosZ, Quaternion.Euler(pos), this.transform);
        // Without a rigidbody the clone just follows this object as its child.
        Destroy(newArrow.GetComponent<Rigidbody>());
        arrow.ArrowCollider.enabled = true;
        arrow.GetArrowObj().SetActive(false);


        if (!isCollisionStop)
        {
            // Passes on the arrow's world z speed as an instant velocity change along world
            // forward.
            Rigid.AddForce(Vector3.forward * moveVecZ, ForceMode.VelocityChange);
        }
        
        // Example: an x scale of 1.5 gives a local scale of 2, so the clone keeps its size of 3
        // under a parent scaled 1.5.
        arrowScale = arrowOrigenScale / transform.localScale.x;
        newArrow.transform.SetLocalScale(arrowScale, arrowScale, arrowScale);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);


        if (isArrowCollision)
        {
            // arrowPos was read before the arrow was hidden, which puts the extra collider at the
            // hit point.
            SetArrowCollision(arrowPos);
        }
    }

    public void ObjectStab(Collision _col)
    {
        arrow = SingletonCustom<ChallengeGameManager>.Instance.GetChallengeUseBowAndArrow();
        arrowPos = arrow.GetArrowPos();

        Vector3 pos;

        pos = arrowOrigenRot + arrow.GetArrowEulerAngles();


        arrow.ArrowCollider.enabled = false;
        arrow.SetTrailRender(false);
        // Same as penetration, but without the z offset or the push.
        var newArrow = Instantiate(arrow.GetArrowObj(), arrow.GetArrowPos(), Quaternion.Euler(pos), this.transform);
        Destroy(newArrow.GetComponent<Rigidbody>());
        arrow.ArrowCollider.enabled = true;
        arrow.GetArrowObj().SetActive(false);


        arrowScale = arrowOrigenScale / transform.localScale.x;
        newArrow.transform.SetLocalScale(arrowScale, arrowScale, arrowScale);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);


        if (isArrowCollision)
        {
            SetArrowCollision(arrowPos);
        }
    }

    public void ObjectPush(Collision _col)
    {
        // Push leaves the arrow untouched; it only plays the sound and adds the optional collider.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);

        if (isArrowCollision)
        {
            arrow = SingletonCustom<ChallengeGameManager>.Instance.GetChallengeUseBowAndArrow();
            SetArrowCollision(arrow.GetArrowPos());
        }
    }

    private void SetArrowCollision(Vector3 _pos)
    {
        GameObject newArrowCollision = Instantiate(SingletonCustom<ChallengeGameManager>.Instance.ArrowCollision, _pos, Quaternion.identity, this.transform);
        // Copying this object's tag makes contact with the added collider read like contact with
        // this prop.
        newArrowCollision.tag = this.tag;
    }

    /// <summary>
    /// スリープ判定を行なっている場合は、解除する
    /// </summary>
    private void WakeupRigidbody()
    {
        // With IS_SLEEP_NG set, the body is woken on every frame it is found sleeping.
        if (IS_SLEEP_NG)
        {
            if (Rigid.IsSleeping())
            {
                Rigid.WakeUp();
            }
        }
    }

    /// <summary>
    /// 対象オブジェクトと接触した際の判定
    /// </summary>
    [SerializeField, Header("オブジェクト接触NG")]
    private bool IS_OBJ_HIT_NG;
}
