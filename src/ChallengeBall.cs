/*
 * Controls a physics ball that is parked, launched and then watched until it settles or touches
 * the floor. It also counts its bounces, its collisions and its side-to-side rallies. Public
 * STATE_ methods switch the state machine inherited from StateBaseClass. STATE_STANDBY stores the
 * position that both standby states warp to, so it must run before STATE_SERVE_STANDBY.
 * OnCollisionEnter updates the counters and the serve, toss and rally flags that callers read
 * through the getters. Each frame, Update scales the ball by its height, places a table shadow and
 * a floor shadow, and outlines a falling tossed ball in red.
 */
using UnityEngine;

public class ChallengeBall : StateBaseClass
{
    //影レンダラ
    [SerializeField]
    [Header("影レンダラ")]
    Renderer rendererShadow;

    //下の影レンダラ
    [SerializeField]
    [Header("床影レンダラ")]
    Renderer rendererFloorShadow;

    //軌跡
    [SerializeField]
    [Header("軌跡")]
    TrailRenderer trailRenderer;

    /// <summary>
    /// Material instance of this ball's renderer. It is filled in Init, and SetAlpha and Update
    /// fetch it again whenever it is still null.
    /// </summary>
    Material mat;

    //バウンド位置表示用板ポリゴン
    [SerializeField]
    [Header("バウンド位置用板ポリ")]
    Transform boundPoint;

    //バウンド回数カウンタ
    int boundCnt = 0;
    
    //衝突回数カウンタ
    int hitCnt = 0;

    //ラリー回数カウンタ
    int rallyCnt = 0;

    //ラリー状態（相手のサーバー + ラリー）かどうか
    bool isRally = false;

    //サーブミスをしているかのフラグ
    bool isCheckServe = false;

    //ストップキャッシュでストップしているかのフラグ
    bool isDirectStop = false;

    //サーブ直後かどうかのフラグ
    bool isServeBall = false;

    //サーブ後にラケットに触れているかどうか
    bool isServeBind = false;

    //ボールをトスしたかどうかのフラグ（ボールをピッチャーアローで飛ばしたかどうかのフラグ）
    bool isTossBall = false;

    //衝突エフェクト（テーブルのスパーク、ボールのスパーク）
    [SerializeField]
    [Header("衝突エフェクト")]
    ParticleSystem[] hitEffect;

    GameObject cloneBall;

    /// <summary>
    /// Cached in Init. BallInvisible and serve standby toggle them, and Update copies the
    /// renderer's enabled flag to both shadows.
    /// </summary>
    MeshRenderer renderer;
    SphereCollider collider;
    bool isDrop = false;

    /// <summary>
    /// Seconds added up in StateStopCheck toward the stage's stopTimeLimit. It is zeroed on each
    /// launch and by ResetStopTimeLimit, but not when Stop falls back to StopCheck.
    /// </summary>
    float stopTimeLimit = 0.0f;
    /// <summary>
    /// Linear speed at or below which the ball counts as stopped. The angular threshold is half of
    /// this, 0.25.
    /// </summary>
    private readonly float STOP_SPEED = 0.5f;
    
    /// <summary>
    /// Half-extents in local x and z of the rectangle the table shadow is held inside. Outside it,
    /// the floor shadow follows the ball instead.
    /// </summary>
    private readonly float SHADOW_DESK_WIDTH = 2.37f;
    private readonly float SHADOW_DESK_HEIGHT = 3.35f;

    //リジットボディ
    [SerializeField]
    [Header("リジッドボディ")]
    private Rigidbody rigid;

    /// <summary>
    /// Set only by STATE_STANDBY and reused by StateServeStandbyInit. Before any STATE_STANDBY call
    /// it is the zero vector.
    /// </summary>
    Vector3 standbyPos;

    /// <summary>
    /// Raised at serve standby. It stays true until the ball first collides with anything while its
    /// local z is on the side chosen by ServeRacketNo in OnCollisionEnter.
    /// </summary>
    public bool IsServeBall() 
    {
        return isServeBall;
    }

    /// <summary>
    /// Becomes true on any collision while IsServeBall is still true. Only serve standby clears it
    /// again.
    /// </summary>
    public bool IsServeBind() 
    {
        return isServeBind;
    }
    
    /// <summary>
    /// True from a STATE_STOP_CHECK launch with _isToss set until the next collision of any kind.
    /// </summary>
    public bool IsTossBall() 
    {
        return isTossBall;
    }

    public Rigidbody Rigid
    {
        get
        {
            return rigid;
        }
    }

    //初期化関数
    public override void Init()
    {
        // The base Init runs first, then the component caches that the state methods and Update
        // rely on. .material returns this renderer's own material instance, so colour changes here
        // affect only this ball.
        base.Init();
        renderer = GetComponent<MeshRenderer>();
        collider = GetComponent<SphereCollider>();
        mat = GetComponent<MeshRenderer>().material;
    }

    //待機
    public void STATE_STANDBY(Vector3 _standbyPos)
    {
        // Stored first because StateStandbyInit reads it for the warp.
        standbyPos = _standbyPos;
        SetState(StateStandbyInit, StateStandby);
    }
    void StateStandbyInit()
    {
        // Trail time 0 hides the trail while the ball is parked. Making the body kinematic with
        // zero velocities keeps physics from moving the ball after the warp below.
        trailRenderer.time = 0.0f;
        rigid.isKinematic = true;
        rigid.useGravity = false;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;

        //待機位置までワープ
        transform.position = standbyPos;
    }
    void StateStandby()
    {
    }
    public bool IsStandby()
    {
        return IsState(StateStandby);
    }

    //サーブ用待機
    public void STATE_SERVE_STANDBY()
    {
        SetState(StateServeStandbyInit, StateServeStandby);
    }
    void StateServeStandbyInit()
    {
        trailRenderer.time = 0.0f;
        rigid.isKinematic = true;
        rigid.useGravity = false;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;

        //待機位置までワープ
        transform.position = standbyPos;

        // Starts a fresh serve: every counter is zeroed, the serve flag is raised and the bind,
        // toss and rally flags are lowered. The ball is also made visible and solid again after
        // any BallInvisible call.
        ResetBoundCnt();
        ResetHitCnt();
        ResetRallyCnt();
        isServeBall = true;
        isServeBind = false;
        isTossBall = false;
        isRally = false;
        renderer.enabled = true;
        collider.isTrigger = false;
    }
    void StateServeStandby()
    {
    }
    public bool IsServeStandby()
    {
        return IsState(StateServeStandby);
    }


    //ストップチェック
    public void STATE_STOP_CHECK(Vector3 _serveVec, bool _isToss = false)
    {
        // A trail time of 0.75 turns the trail back on, and the rigidbody becomes dynamic with
        // gravity, starting at _serveVec. Counters, the stop timer and the forced-stop flag are
        // cleared for the new shot.
        trailRenderer.time = 0.75f;
        rigid.isKinematic = false;
        rigid.useGravity = true;
        isTossBall = _isToss;
        rigid.velocity = _serveVec;
        ResetBoundCnt();
        ResetHitCnt();
        stopTimeLimit = 0.0f;
        isDirectStop = false;
        SetState(StateStopCheck, 0.0f, false);
    }
    void StateStopCheck()
    {
        // A tossed ball never leaves this state from here. isTossBall is lowered on its first
        // collision, and only after that do the stop checks begin.
        if(!isTossBall)
        {
            // When the timer reaches the stage's stopTimeLimit, the stop is forced through
            // isDirectStop. For example, a limit of 3 ends the check after about 3 seconds of
            // frames even if the ball is still moving.
            if(stopTimeLimit >= SingletonCustom<ChallengeStageManager>.Instance.GetStage().stopTimeLimit)
            {
                isDirectStop = true;
            }
            else
            {
                stopTimeLimit += Time.deltaTime;
            }

            // Parses as (speed <= 0.5 && angular speed <= 0.25) || isDirectStop, so a forced stop
            // skips both speed tests. Speeds are lengths from the zero vector computed by
            // CalcManager.
            if (CalcManager.Length(CalcManager.mVector3Zero, rigid.velocity) <= STOP_SPEED &&
                CalcManager.Length(CalcManager.mVector3Zero, rigid.angularVelocity) <= (STOP_SPEED * 0.5f) ||
                isDirectStop)
            {
                SetState(StateStopInit, StateStop);
            }
        }
    }

    public bool IsStopCheck()
    {
        return IsState(StateStopCheck);
    }

    //ストップ
    void StateStopInit()
    {
    }
    void StateStop()
    {
        // If either speed rises past its threshold, the ball goes back to StopCheck and keeps the
        // stop timer it had. A forced stop stays in Stop.
        if (CalcManager.Length(CalcManager.mVector3Zero, rigid.velocity) > STOP_SPEED ||
            CalcManager.Length(CalcManager.mVector3Zero, rigid.angularVelocity) > (STOP_SPEED * 0.5f))
        {
            if (!isDirectStop)
            {
                SetState(StateStopCheck, 0.0f, false);
            }
        }
    }

    public bool IsStop()
    {
        return IsState(StateStop);
    }

    //ストップキャッシュ用のフラグを置くためだけのもの
    public void SetIsDirectStop(bool _flg)
    {
        // While this is true, StateStopCheck moves straight to Stop and StateStop never falls
        // back.
        isDirectStop = _flg;
    }


    /// <summary>
    /// Entered when the floor is touched during StopCheck or Stop. IsDrop reports it.
    /// </summary>
    void StateDrop()
    {
    }

    public bool IsDrop()
    {
        return IsState(StateDrop);
    }

    void OnTriggerEnter(Collider col)
    {
        // Runs only while BallInvisible has made the collider a trigger, and repeats the Floor
        // handling of OnCollisionEnter.
        if( col.gameObject.tag == "Floor" )
        {
            if (IsStopCheck() || IsStop())
            {
                if (!IsDrop())
                {
                    SetState(StateDrop, 0.0f, false);
                }
            }
        }
    }

    //サーブ直後のフラグを下げる
    void OnCollisionEnter(Collision _col)
    {
        //サーブ直後フラグを下ろす
        if (isServeBall)
        {
            // The serve flag drops on a collision with local z > 0 for racket 0 or z < 0 for
            // racket 1. Any other ServeRacketNo never drops it here.
            switch (SingletonCustom<ChallengePlayerManager>.Instance.ServeRacketNo)
            {
                case 0:
                    if (transform.localPosition.z > 0.0f)
                    {
                        isServeBall = false;
                        Debug.Log("サーブボールフラグを下ろす");
                    }
                    break;
                case 1:
                    if (transform.localPosition.z < 0.0f)
                    {
                        isServeBall = false;
                        Debug.Log("サーブボールフラグを下ろす");
                    }
                    break;
            }
        }

        //ラリー回数をカウントする処理（テーブルか、他ボールに衝突したときにカウントする）
        if( _col.gameObject.tag == "Desk" || 
            _col.gameObject.tag == "RallyObject")
        {
            // isRally flips each time a Desk or RallyObject contact happens on the opposite side
            // from the last counted one, adding 1 to rallyCnt. With racket 0: a desk hit at z =
            // 1.2 sets isRally and makes rallyCnt 1. Another hit at z > 0 adds nothing. A hit at z
            // = -0.8 clears isRally and makes rallyCnt 2.
            switch (SingletonCustom<ChallengePlayerManager>.Instance.ServeRacketNo)
            {
                case 0:
                    if (!isRally)
                    {
                        if (transform.localPosition.z > 0.0f)
                        {
                            isRally = true;
                            rallyCnt++;
                        }
                    }
                    else
                    {
                        if (transform.localPosition.z < 0.0f)
                        {
                            isRally = false;
                            rallyCnt++;
                        }
                    }
                    break;
                case 1:
                    if (!isRally)
                    {
                        if (transform.localPosition.z < 0.0f)
                        {
                            isRally = true;
                            rallyCnt++;
                        }
                    }
                    else
                    {
                        if (transform.localPosition.z > 0.0f)
                        {
                            isRally = false;
                            rallyCnt++;
                        }
                    }
                    break;
            }
        }

        //サーブ時のネットミスしている場合
        if ( _col.gameObject.tag == "Net" )
        {
        }
        
        //この処理がに来たらバウンドカウンタを加算
        if (_col.gameObject.tag == "Desk")
        {
            // The serve flag was lowered above, so the same contact that ends the serve already
            // counts as a bounce and, below, as a hit.
            if (!isServeBall)
            {
                boundCnt++;
            }

            // The table spark, hitEffect[1], plays only when the vertical velocity read here is at
            // least 1.5. Slower bounces only play the sound.
            if( rigid.velocity.y >= 1.5f )
            {
                hitEffect[1].transform.position = _col.contacts[0].point + Vector3.up * 0.1f;
                hitEffect[1].Play();
            }
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_BOUND);
        }
        else if (_col.gameObject.tag != "Floor")
        {
            //ヒットエフェクトを出す
            PlayHitEffect(_col.contacts[0].point);
        }
        // Once the serve flag is down, every collision counts as a hit, Floor and Desk included.
        // While the flag is up, any collision marks the serve as bound instead.
        if (!isServeBall)
        {
            //衝突カウンタを加算
            hitCnt++;
        }
        else
        {
            isServeBind = true;
        }

        // Floor contact during StopCheck or Stop moves to Drop, entered once because of the IsDrop
        // check.
        if (_col.gameObject.tag == "Floor")
        {
            if (IsStopCheck() || IsStop())
            {
                if (!IsDrop())
                {
                    SetState(StateDrop, 0.0f, false);
                }
            }
        }

        //フラグを下げる
        isTossBall = false;
    }

    //半透明化関数
    public void SetAlpha(bool _is_enable)
    {
        // Only the _Color alpha set here, 1 or 0.5, lasts past the frame, because Update sets
        // _OutlineColor again every frame.
        if (mat == null)
        {
            mat = GetComponent<MeshRenderer>().material;
        }

        if (_is_enable)
        {
            mat.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
            mat.SetColor("_OutlineColor", new Color(0.0f, 0.0f, 0.0f, 1.0f));
        }
        else
        {
            mat.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.5f));
            mat.SetColor("_OutlineColor", new Color(0.0f, 0.0f, 0.0f, 0.5f));
        }
    }

    //バウンド回数取得関数
    public int GetBoundCnt()
    {
        return boundCnt;
    }

    //バウンド回数加算
    public void AddBoundCnt(int _value)
    {
        boundCnt += _value;
    }

    //バウンド回数リセット
    public void ResetBoundCnt()
    {
        boundCnt = 0;
    }

    //衝突回数取得関数
    public int GetHitCnt()
    {
        return hitCnt;
    }

    //衝突回数リセット
    public void ResetHitCnt()
    {
        hitCnt = 0;
    }

    //ストップ時間リセット関数
    public void ResetStopTimeLimit()
    {
        stopTimeLimit = 0.0f;
    }

    //ラリー回数取得関数
    public int GetRallyCnt()
    {
        return rallyCnt;
    }
    
    //ラリー回数リセット
    public void ResetRallyCnt()
    {
        rallyCnt = 0;
    }

    //ラリー回数加算
    public void AddRallyCnt()
    {
        rallyCnt++;
    }

    //ヒットエフェクト出す関数
    public void PlayHitEffect(Vector3 _pos)
    {
        // hitEffect[0] is not restarted while it is still playing, so collisions close together
        // show one spark at the first point.
        if (!hitEffect[0].isPlaying)
        {
            hitEffect[0].transform.position = _pos;
            hitEffect[0].Play();
        }
    }

    //ラリー状態ゲッター
    public bool IsRally()
    {
        return isRally;
    }

    //ボールを見えなくする
    public void BallInvisible(bool _drawing = true, bool _collider = false)
    {
        // The parameter sense is inverted: _drawing true hides the ball. Passing _collider true
        // makes the collider a trigger, so contacts reach OnTriggerEnter instead of
        // OnCollisionEnter.
        renderer.enabled = (_drawing == false);
        collider.isTrigger = _collider;
    }

    void Update()
    {
        //継承クラスのUpdateだと思ってください
        base.Update();


        //座標によって拡大率変化
        float scale_rate = Mathf.Clamp(7.35f / transform.localPosition.y, 0.0f, 1.0f); //ボールのyは7.35が平面の高さ
        // The rate is 7.35 / y clamped to [0, 1], so the scale is 10 at or below y = 7.35 and
        // grows by 30 × (1 − rate), capped at 5. For example, y = 8 gives rate 0.91875 and scale
        // 12.44. y = 14.7 gives rate 0.5, and 15 is capped to 5, so the scale is 15.
        float ball_scale = 10f + Mathf.Clamp((1f - scale_rate) * 30f, 0.0f, 5f);
        transform.SetLocalScale(ball_scale, ball_scale, ball_scale);


        float offset_x = 0.0f;
        float offset_z = 0.0f;

        //テーブル上の影用
        if ( transform.localPosition.x > 0.0f )
        {
            // Inside ±2.37 the clamp gives 0, so the table shadow sits under the ball. Beyond that
            // it stays on the edge until the ball is one unit past. For example, x = 3.0 gives
            // −0.63, putting the shadow at 2.37, and x = 4.0 gives −1, putting it at 3.0. z works
            // the same way with 3.35.
            offset_x = Mathf.Clamp(SHADOW_DESK_WIDTH - transform.localPosition.x, -1.0f, 0.0f);
        }
        else
        {
            offset_x = Mathf.Clamp(-SHADOW_DESK_WIDTH - transform.localPosition.x, 0.0f, 1.0f);
        }

        if (transform.localPosition.z > 0.0f)
        {
            offset_z = Mathf.Clamp(SHADOW_DESK_HEIGHT - transform.localPosition.z, -1.0f, 0.0f);
        }
        else
        {
            offset_z = Mathf.Clamp(-SHADOW_DESK_HEIGHT - transform.localPosition.z, 0.0f, 1.0f);
        }
        
        //影座標反映
        rendererShadow.transform.SetLocalPositionX(transform.localPosition.x + offset_x);
        rendererShadow.transform.SetLocalPositionZ(transform.localPosition.z + offset_z);

        //テーブル下の影用
        if (transform.localPosition.x > SHADOW_DESK_WIDTH ||
            transform.localPosition.x < -SHADOW_DESK_WIDTH ||
            transform.localPosition.z > SHADOW_DESK_HEIGHT ||
            transform.localPosition.z < -SHADOW_DESK_HEIGHT)
        {
            // Outside the table rectangle the floor shadow follows the ball. Over the table it is
            // parked at local (0, 0).
            rendererFloorShadow.transform.SetLocalPositionX(transform.localPosition.x);
            rendererFloorShadow.transform.SetLocalPositionZ(transform.localPosition.z);
        }
        else
        {
            rendererFloorShadow.transform.SetLocalPositionX(0.0f);
            rendererFloorShadow.transform.SetLocalPositionZ(0.0f);
        }

        if (transform.localPosition.x > 0.0f)
        {
            // The same edge distances, scaled by 5, give the shadow texture offset, so the texture
            // slides over the first 0.2 units past the edge. For example, x = 2.47 gives −0.5, and
            // x = 2.57 or more gives −1.
            offset_x = Mathf.Clamp((SHADOW_DESK_WIDTH - transform.localPosition.x) * 5.0f, -1.0f, 0.0f);
        }
        else
        {
            offset_x = Mathf.Clamp((-SHADOW_DESK_WIDTH - transform.localPosition.x) * 5.0f, 0.0f, 1.0f);
        }

        if (transform.localPosition.z > 0.0f)
        {
            offset_z = Mathf.Clamp((SHADOW_DESK_HEIGHT - transform.localPosition.z) * 5.0f, -1.0f, 0.0f);
        }
        else
        {
            offset_z = Mathf.Clamp((-SHADOW_DESK_HEIGHT - transform.localPosition.z) * 5.0f, 0.0f, 1.0f);
        }

        //影d座標反映
        rendererShadow.material.SetTextureOffset("_MainTex", new Vector2(offset_x, offset_z));

        if (mat == null)
        {
            mat = GetComponent<MeshRenderer>().material;
        }

        if (isTossBall)
        {
            // The outline turns thick (0.7) and red only for a tossed ball that is falling between
            // y 7.3 and Racket.BALL_HEIGHT_MAX. Every other branch resets it to 0.2 and black.
            if (Racket.BALL_HEIGHT_MAX > transform.localPosition.y)
            {
                if (transform.localPosition.y > 7.3f)
                {
                    if (rigid.velocity.y < 0.0f)
                    {
                        mat.SetFloat("_Outline", 0.7f);
                        mat.SetColor("_OutlineColor", Color.red);
                    }
                    else
                    {
                        mat.SetFloat("_Outline", 0.2f);
                        mat.SetColor("_OutlineColor", Color.black);
                    }
                }
                else
                {
                    mat.SetFloat("_Outline", 0.2f);
                    mat.SetColor("_OutlineColor", Color.black);
                }
            }
            else
            {
                mat.SetFloat("_Outline", 0.2f);
                mat.SetColor("_OutlineColor", Color.black);
            }
        }
        else
        {
            mat.SetFloat("_Outline", 0.2f);
            mat.SetColor("_OutlineColor", Color.black);
        }

        //影を動かすと影ボールも動いてしまうので太鼓叩きのような方法
        rendererFloorShadow.enabled = rendererShadow.enabled = renderer.enabled;
        // Both shadows first copy the ball's visibility. Each is then hidden while the ball's
        // world y is below that shadow's own y.
        rendererShadow.enabled = (rendererShadow.enabled && (transform.position.y >= rendererShadow.transform.position.y));
        rendererFloorShadow.enabled = (rendererFloorShadow.enabled && (transform.position.y >= rendererFloorShadow.transform.position.y));
        
    }
}
