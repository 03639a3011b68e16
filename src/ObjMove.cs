/*
 * Moves an object through a sequence of Transform waypoints at a fixed speed, using
 * Rigidbody.MovePosition when a ChallengeObj is present and direct Transform changes otherwise.
 * Start caches components and the starting position. Update then waits for the game start, an
 * optional delay and several stop conditions before stepping toward moveTarget[moveTargetNo]. A
 * waypoint counts as reached when the object is within 0.1 of it, or has travelled farther from
 * moveStartPos than the waypoint lies; the next index is then chosen in order, looped or at
 * random. Facing can follow the path on this object or on rotObj, and an optional rolling spin is
 * added.
 */
using UnityEngine;

public class ObjMove : MonoBehaviour
{

    // 終了時停止
    [Header ("終了時停止") ]
    [SerializeField]
    private bool END_STOP = false;

    // ゲーム開始を待つ
    [Header ("ゲーム開始を待つ") ]
    [SerializeField]
    private bool START_WAIT = true;




    // 移動開始までの遅延時間
    [SerializeField]
    [Header("移動開始遅延時間")]
    private float START_DELAY = 0.0f;
    /// <summary>
    /// Countdown copy of START_DELAY; it only decreases once the game-start and game-end checks in
    /// Update have passed.
    /// </summary>
    private float startDelay;

    // 移動速度
    [SerializeField]
    [Header("移動速度")]
    private float MOVE_SPEED = 0.25f;

    // 移動方向を向く判定
    [SerializeField]
    [Header("移動方向を向く")]
    private bool LOOK_AT_TARGET = true;

    // 向きを変える速度
    [Header ("向きを変える速度(0未満は即時)") ]
    [SerializeField]
    private float lookRotSpeed = -1;

    // 目標地点
    [Header("目標地点")]
    [SerializeField]
    private Transform [ ] moveTarget;
    /// <summary>
    /// Index of the current waypoint. It reaches moveTarget.Length only when a non-looping route
    /// ends, and isMove is cleared at that point so the array is not read with it.
    /// </summary>
    private int moveTargetNo;

    // 重心
    [SerializeField]
    [Header("重心")]
    private Transform centerOfMassAnchor;

    // Rigidbodyのオブジェクトを取得
    private ChallengeObj obj;
    /// <summary>
    /// Used for movement only when obj is non-null, and for the kinematic check when
    /// IS_STOP_ON_KINEMATIC is set.
    /// </summary>
    private Rigidbody rigid;

    // 移動方向を向くだけ
    [SerializeField]
    [Header("移動方向を向くだけ")]
    private bool LOOK_AT_TARGET_ROT_ONLY;

    /// <summary>
    /// When set, the rotation-only mode turns this Transform instead, and the moving object keeps
    /// its own rotation.
    /// </summary>
    [Header ("向きを変えるオブジェクト") ]
    [SerializeField]
    private Transform rotObj;


    // 移動方向に対しえグラグラ転がる
    [Header("転がる")]
    [SerializeField]
    private bool IS_ROLLING;

    // 移動動作をする
    private bool isMove = true;

    // 移動方向ベクトル
    private Vector3 moveDir;
    /// <summary>
    /// Position where the current leg began; the overshoot test compares the distance travelled
    /// from here with the waypoint's distance from here.
    /// </summary>
    private Vector3 moveStartPos;

    // 初期地点
    private Vector3 defPos;

    // 目標ランダム
    [Header("目標ランダム")]
    [SerializeField]
    private bool IS_RANDOM_TARGET;

    // ループ
    [Header("ループ")]
    [SerializeField]
    private bool IS_LOOP;


    // キネマティックONの時は移動停止（主にゲーム開始して遅れて動かすとき用）
    [Header("キネマティックONの時は移動停止")]
    [SerializeField]
    private bool IS_STOP_ON_KINEMATIC = false;

    // Start is called before the first frame update
    void Start()
    {
        // ChallengeObjを取得
        obj = GetComponent<ChallengeObj>();

        rigid = GetComponent<Rigidbody>();

        // obj存在判定
        if (centerOfMassAnchor != null && obj != null)
        {
                // The anchor's localPosition becomes the centre of mass, which Rigidbody reads in
                // this object's local space, so the two match when the anchor is a direct child.
                rigid.centerOfMass = centerOfMassAnchor.localPosition;
        }

        moveStartPos = defPos = transform.position;

        startDelay = START_DELAY;
        
    }




    // アップデート
    void Update()
    {


        // ゲーム開始を待つ
        if (START_WAIT && Scene_Challenge.isGameStart == false)
        {
            // Returning before the delay countdown means START_DELAY is measured from game start,
            // not from scene load.
            return;
        }

        // 終了タイミングで止める
        if (END_STOP == true && Scene_Challenge.isGameEnd == true)
        {
            return;
        }

        // 開始遅延判定
        if ( startDelay > 0)
        {
            startDelay -= Time.deltaTime;
            return;
        }


        // 移動判定
        if (isMove == false) return;


        // 落下した場合は停止
        if (obj != null)
        {
            if (obj.IsFall() || obj.IsDrop())
            {
                // Nothing in this class sets isMove back to true, so a fallen or dropped object
                // stays still from then on.
                isMove = false;
                return;
            }
        }


        // キネマティブの時は動作停止
        if ( IS_STOP_ON_KINEMATIC && rigid.isKinematic)
        {
            // Pauses the current leg without resetting it; movement resumes once isKinematic is
            // turned off.
            return;
        }


        // 移動
        if (CalcManager.Length(moveTarget[moveTargetNo].position, transform.position) >= 0.1f
            && CalcManager.Length(transform.position, moveStartPos) <= CalcManager.Length(moveTarget[moveTargetNo].position, moveStartPos))
        {
            // Example: start (0,0,0), waypoint (5,0,0). The leg continues while the object is at
            // least 0.1 away from the waypoint and no more than 5 from the start, so stepping past
            // x = 5 also ends it.
            moveDir = (moveTarget[moveTargetNo].position - transform.position).normalized;


            // 進行方向を向く判定
            if (LOOK_AT_TARGET == true && LOOK_AT_TARGET_ROT_ONLY == false)
            {
                // A fixed Slerp factor of 0.1 per frame eases the turn and depends on frame rate;
                // only the horizontal part of moveDir is used, so the object stays upright.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0.0f, moveDir.z)), 0.1f);

                // Rigidbodyがあればそっち優先
                if (obj != null )
                {
                    rigid.MovePosition(transform.position + moveDir * (MOVE_SPEED) * Time.deltaTime);
                }
                // Rigidbodyがなければ直接移動
                else
                {
                    // Moves along the object's own forward axis, which trails moveDir while the
                    // Slerp above is still turning.
                    transform.Translate(Vector3.forward * MOVE_SPEED * Time.deltaTime);
                }


            }

            // 向き変更判定
            else
            {
                // Rigidbodyがあればそっち優先
                if (obj != null)
                {
                    rigid.MovePosition(transform.position + moveDir * (MOVE_SPEED ) * Time.deltaTime);
                }
                // Rigidbodyがなければ直接移動
                else
                {
                    transform.position += moveDir * (MOVE_SPEED ) * Time.deltaTime;
                }

                // 向きだけ変える場合
                if ( LOOK_AT_TARGET_ROT_ONLY == true)
                {
                    // 向きを変えるオブジェクトが指定してある場合はそのオブジェクト
                    if (rotObj != null)
                    {
                        // ゆっくり回転方向を向く
                        if (lookRotSpeed > 0)
                        {
                            // lookRotSpeed is used directly as a per-frame Slerp fraction, so
                            // values near 1 turn almost at once and values of 1 or more snap.
                            rotObj.transform.rotation = Quaternion.Slerp(rotObj.transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0.0f, moveDir.z)), lookRotSpeed);
                        }
                        // 進行方向に向く
                        else
                        {
                            // A zero or negative lookRotSpeed faces moveDir immediately, including
                            // its vertical part, unlike the Slerp branch.
                            rotObj.transform.LookAt(rotObj.transform.position + moveDir);
                        }
                    }
                    else
                    {
                        // ゆっくり回転方向を向く
                        if (lookRotSpeed > 0)
                        {
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(moveDir.x, 0.0f, moveDir.z)), lookRotSpeed);
                        }
                        // 進行方向に向く
                        else
                        {
                            transform.LookAt(transform.position + moveDir);
                        }
                    }
                }

                // 転がる判定
                if (IS_ROLLING == true)
                {
                    // Treats the distance moved this frame as an angle in radians and converts it
                    // to degrees, which matches rolling on a unit radius; the axes are swapped, so
                    // motion along z spins about x.
                    transform.Rotate(-moveDir.z * MOVE_SPEED * Time.deltaTime * Mathf.Rad2Deg, -moveDir.x * MOVE_SPEED * Time.deltaTime * Mathf.Rad2Deg, -moveDir.y * MOVE_SPEED * Time.deltaTime * Mathf.Rad2Deg);
                }
            }
        }
        // 目標値到達したら
        else
        {
            // 移動方向開始地点を更新
            moveStartPos = transform.position;

            // ランダムで次に進む地点を決める
            if (IS_RANDOM_TARGET == true)
            {
                // インデックスナンバーをランダムに決める
                moveTargetNo = Random.Range(0, moveTarget.Length);
            }
            else
            {
                // 次の目標地点へ
                ++moveTargetNo;

                // 最終地点到着したら
                if (moveTargetNo >= moveTarget.Length)
                {
                    // ループ判定
                    if (IS_LOOP == true)
                    {
                        // Looping restarts at the first waypoint, and the new leg starts wherever
                        // the object stopped because moveStartPos was just reset.
                        moveTargetNo = 0;
                    }
                    else
                    {
                        // Non-looping routes stop here. With IS_RANDOM_TARGET the route never
                        // ends, and choosing the current waypoint again ends the next leg at once
                        // if the object is still within 0.1 of it.
                        isMove = false;
                    }
                }
            }
        }
    }
}
