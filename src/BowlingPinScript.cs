/*
 * Keeps one bowling pin's physics and state. It restores the pin to the local pose captured in
 * Init, judges whether the pin has fallen or stopped moving, plays collision sounds, and syncs the
 * fall flag and pin number over Photon. Init must run before ResetPos, because ResetPos restores
 * defLocalPos, which Init records. A fall is detected by CheckFall, by touching a Gutter while the
 * ball rolls, by touching a Desk, or by entering a Hole trigger, and each of these fades the
 * shadow. The fall, hit and stop flags are cleared only by ResetPos.
 */
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// PINのデータ構造
/// </summary>
public class BowlingPinScript : Photon.PunBehaviour
{
    #region Serialize変数

    [SerializeField, Header("リジッドボディ")]
    private Rigidbody rigid;
    public Rigidbody Rigid { get { return rigid; } }

    [SerializeField, Header("オブジェクト")]
    private GameObject obj;
    public GameObject GetObj() { return obj; }

    Vector3 defLocalPos;

    /// <summary>
    /// ピンが倒れているかどうか
    /// </summary>
    [SerializeField]
    private bool isFall;
    public bool IsFall { get { return isFall; } }


    /// <summary>
    /// ピンの番号
    /// </summary>
    [SerializeField]
    private int pinNo;
    public int PinNo { get { return pinNo; } set { pinNo = value; } }

    #endregion

    bool isMoveStop;
    public bool IsMoveStop { get { return isMoveStop; } }
    float stopTime;
    /// <summary>
    /// Seconds of accumulated time, counted while the ball is in HOLE or STOP, after which the pin
    /// counts as stopped whatever its speed.
    /// </summary>
    float STOP_TIME = 3f;
    float pinRadius = 0.07f;
    public float PinRadius { get { return pinRadius; } }

    /// <summary>
    /// ボールに当たったかどうか
    /// </summary>
    bool isBallHit;
    public bool IsBallHit { get { return isBallHit; } }

    bool isRakeHit;

    /// <summary>
    /// Half-width allowance used in the lane-side checks: scaled by 1.1 in CheckFall and unscaled
    /// for the hit sound in OnCollisionEnter.
    /// </summary>
    readonly float radius = 0.12f;

    MeshRenderer meshRenderer;

    private MeshRenderer MeshRenderer
    {
        get
        {
            // Looked up on first use and cached, so SetMaterial works before any other setup.
            if (meshRenderer == null)
                meshRenderer = GetComponent<MeshRenderer>();

            return meshRenderer;
        }
    }

    public void SetMaterial(Material _mat)
    {
        MeshRenderer.material = _mat;
    }

    [SerializeField, Header("影")]
    private tk2dSpriteController shadow;
    public GameObject GetShadow() { return shadow.gameObject; }

    /// <summary>
    /// ピンの初期化
    /// </summary>
    public void Init()
    {
        // Sets the centre of mass 0.2 above the local origin.
        rigid.centerOfMass = new Vector3(0f, 0.2f, 0f);
        defLocalPos = transform.localPosition;
        // Moves the shadow to the pin's parent so it does not tilt with the pin. Its x and z are
        // copied from the pin in ResetPos and CheckMoveStop, and its own height is kept.
        shadow.transform.parent = transform.parent;
    }

    /// <summary>
    /// ピンの座標やアングルを初期化する
    /// </summary>
    public void ResetPos(Transform _parent = null)
    {
        if(_parent != null) transform.parent = _parent;

        // Clears leftover motion before the pose is restored, so the pin does not carry momentum
        // into the new frame.
        rigid.velocity = CalcManager.mVector3Zero;
        rigid.angularVelocity = CalcManager.mVector3Zero;
        rigid.isKinematic = false;
        transform.localPosition = defLocalPos;
        transform.SetLocalEulerAngles(0f, 0f, 0f);
        isFall = false;
        isBallHit = false;
        isRakeHit = false;
        isMoveStop = false;
        stopTime = 0f;
        // Half-transparent shadow (128/255, about 0.5). Hide sets it to 0 at once, and HideShadow
        // fades it to 0 over 0.2 s.
        shadow.ColorA = 128f / 255f;
        shadow.transform.SetPosition(transform.position.x, shadow.transform.position.y, transform.position.z);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// ピンを非表示にする
    /// </summary>
    public void Hide()
    {
        shadow.ColorA = 0f;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ピンを倒したかどうか
    /// </summary>
    public void Fall()
    {
        isFall = true;
        HideShadow();
    }

    /// <summary>
    /// ピンが止まったかどうかを判定する
    /// </summary>
    public void CheckMoveStop()
    {
        // The shadow follows the pin's x and z even after the pin has stopped.
        shadow.transform.SetPosition(transform.position.x, shadow.transform.position.y, transform.position.z);

        if (!isMoveStop)
        {
            if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.HOLE)
                || SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.STOP))
            {
                // Timer example: at 60 frames per second with one call per frame, it reaches 3 s
                // after about 180 calls.
                stopTime += Time.deltaTime;

                if (stopTime >= STOP_TIME)
                {
                    stopTime = 0f;
                    isMoveStop = true;
                }
            }

            // Independent of ball state: below 0.0025 units per second the pin is stopped at once.
            // Only a contact with a Ball or a BowlingPin clears the flag again.
            if (rigid.velocity.magnitude <= 0.0025f)
                isMoveStop = true;
        }
    }

    /// <summary>
    /// ピンが倒れたかどうか
    /// </summary>
    public void CheckFall()
    {
        if (!isFall)
        {
            // Four conditions each mark a fall. The pin is past the lane edge: with lane width 1.0
            // the limit is 0.5 + 0.132 = 0.632. It is beyond the lane end. It is tilted more than
            // 15° on x or z: eulerAngles lie in 0 to 360, so 350 (a 10° lean back) still stands
            // and 20 falls. Or it is at or below the lane height.
            isFall =
                (Mathf.Abs(transform.localPosition.x) > SingletonCustom<MainStageManager>.Instance.GetLaneSize.x * 0.5f + radius * 1.1f
                ||
                transform.position.z > SingletonCustom<MainStageManager>.Instance.LaneEndPos.z + radius * 1.1f
                ||
                ((15f < transform.rotation.eulerAngles.x && transform.rotation.eulerAngles.x < 345f) || (15f < transform.rotation.eulerAngles.z && transform.rotation.eulerAngles.z < 345f))
                ||
                transform.position.y <= SingletonCustom<MainStageManager>.Instance.GetLanePos.y);

            if (isFall) HideShadow();
        }
    }

    private void HideShadow()
    {
        iTween.ColorTo(shadow.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(0f, 0f, 0f, 0f),
            iTween.PARAM_LIST.TIME, 0.2f
            ));
    }

    public bool IsStop()
    {
        return isMoveStop;
    }

    //-------------------------------------------------
    #region RPC関数

    [PunRPC]
    private void SE_PIN_SHOT()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_SHOT);
    }

    #endregion
    //-------------------------------------------------

    private void OnCollisionEnter(Collision _col)
    {
        // Collisions are ignored entirely while the ball state is NONE.
        if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.NONE)) return;

        // Contact with the ball or another pin restarts the stop check.
        if (_col.gameObject.tag == "Ball" || _col.gameObject.tag == "BowlingPin")
            isMoveStop = false;

        // ボールが転がっている状態
        if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.ROLL))
        {
            if (_col.gameObject.tag == "Ball")
            {
                if (!isBallHit)
                {
                    // The shot sound plays only if the pin is within the lane half-width plus
                    // radius. isBallHit is set either way, so the sound plays at most once per
                    // reset.
                    if (Mathf.Abs(transform.localPosition.x) <= SingletonCustom<MainStageManager>.Instance.GetLaneSize.x * 0.5f + radius)
                    {
                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_SHOT);

                        // リアルタイム対戦時（自分の順番でピンが当たった時にする）
                        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
                            photonView.RPC("SE_PIN_SHOT", PhotonTargets.Others);
                    }
                    isBallHit = true;
                }
            }
            else if (_col.gameObject.tag == "BowlingPin")
            {
                // The int overload of Random.Range excludes its maximum, so each of the three pin
                // sounds is equally likely.
                switch(Random.Range(0, 3))
                {
                    case 0:
                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_MEDIUM_0, false, 0f, 0.5f);
                        break;
                    case 1:
                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_MEDIUM_1, false, 0f, 0.5f);
                        break;
                    default:
                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_MEDIUM_2, false, 0f, 0.5f);
                        break;
                }
            }
            else if (_col.gameObject.tag == "Gutter")
            {
                if (!isFall)
                {
                    isFall = true;
                    HideShadow();
                }
            }
        }
        else if (_col.gameObject.tag == "Rake" )
        {
            if (!isRakeHit)
            {
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_SHOT);
                isRakeHit = true;
            }
        }
        else if (_col.gameObject.tag == "BowlingPin")
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_MEDIUM_0, false, 0f, 0.5f);
                    break;
                case 1:
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_MEDIUM_1, false, 0f, 0.5f);
                    break;
                default:
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_PIN_MEDIUM_2, false, 0f, 0.5f);
                    break;
            }
        }

        // Checked in any ball state except NONE, after the branches above.
        if (_col.gameObject.tag == "Desk")
        {
            if (!isFall)
            {
                isFall = true;
                HideShadow();
            }
        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.ROLL))
        {
            if (col.gameObject.tag == "Ball")
            {
                // Uses the default force mode, with x and z of the current velocity scaled by 1.55
                // and y unscaled: a velocity of (1, 0, 2) gives a force of (1.55, 0, 3.1).
                rigid.AddForce(rigid.velocity.x * 1.55f, rigid.velocity.y, rigid.velocity.z * 1.55f);
                rigid.angularVelocity *= 1.5f;
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Hole")
        {
            if (!isFall)
            {
                isFall = true;
                HideShadow();
            }
        }
    }

    /// <summary>
    /// Values must be read back in the order they were written: isFall first, then pinNo.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(isFall);
            stream.SendNext(pinNo);
        }
        else
        {
            isFall = (bool)stream.ReceiveNext();
            pinNo = (int)stream.ReceiveNext();
        }
    }
}
