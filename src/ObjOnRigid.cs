/*
 * Switches properties of this object's Rigidbody by game phase every frame, and on contact with
 * objects whose tags are enabled. While Scene_Challenge.IsDuringGame(true) returns true, Update
 * turns gravity on and kinematic off as configured. On any frame it returns false,
 * IS_FINISH_OFF_RIGID freezes the body instead. The Enter and Stay callbacks for triggers and
 * collisions all pass the other object to SwitchRigidValue, which adds position constraints and
 * clears drag.
 */
using UnityEngine;

public class ObjOnRigid : MonoBehaviour
{
    [SerializeField]
    [Header ("ゲーム開始時に重力ON")]
    private bool IS_START_ON_USEGRAVITY;

    [SerializeField]
    [Header ("ゲーム開始時にキネマティックOFF") ]
    private bool IS_START_OFF_KINEMATIC;

    [SerializeField]
    [Header ("ゲーム終了時にRigidbodyの全機能機能OFF")]
    private bool IS_FINISH_OFF_RIGID;

    [Header ("トリガー接触時に処理をしたい場合チェック")]
    [SerializeField]
    private  bool IS_CHECK_ONTRIGGER;

    [Header("コリジョン接触時に処理をしたい場合チェック")]
    [SerializeField]
    private bool IS_CHECK_ONCOLLISION;

    [Header("ボールタグとの衝突をチェックする")]
    [SerializeField]
    private bool IS_CHECK_BALL_TAG;

    [Header("オブジェクトタグとの衝突をチェックする")]
    [SerializeField]
    private bool IS_CHECK_OBJECT_TAG;

    [Header("チャレンジターゲットのタグとの衝突をチェックする")]
    [SerializeField]
    private bool IS_CHECK_CHALLENGE_TARGET_TAG;

    [Header("衝突時、X座標固定")]
    [SerializeField]
    private bool IS_COLLISION_FREEZE_X;

    [Header("衝突時、Y座標固定")]
    [SerializeField]
    private bool IS_COLLISION_FREEZE_Y;

    [Header("衝突時、Z座標固定")]
    [SerializeField]
    private bool IS_COLLISION_FREEZE_Z;

    [Header("衝突時、空気抵抗カット（０にする）") ]
    [SerializeField]
    private bool IS_COLLISION_CUT_DRAG;

    /// <summary>
    /// Fetched in Start and used by every other method.
    /// </summary>
    private Rigidbody  _rigid;


    // Start is called before the first frame update
    void Start()
    {
        _rigid = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // ゲーム中なら
        if ( Scene_Challenge.IsDuringGame(true) == true)
        {
            //　重力ONチェック
            if( IS_START_ON_USEGRAVITY == true)
            {
                // Applied on every frame of play rather than once, so a change made elsewhere
                // during play is reapplied on the next frame.
                _rigid.useGravity = true;
            }

            // キネマティックOFF
            if ( IS_START_OFF_KINEMATIC == true)
            {
                _rigid.isKinematic = false;
            }
        }
        // 終了時
        else if ( IS_FINISH_OFF_RIGID == true)
        {
            // 動きを停止
            _rigid.velocity = Vector3.zero;

            // RigidのIsKinemaicをONにして物理演算をやめる
            _rigid.isKinematic = true;

            // 重力をなくす
            _rigid.useGravity = false;
        }

    }


    // トリガー接触時
    private void OnTriggerEnter(Collider col)
    {

// トリガー判定がONになってたら
        if (IS_CHECK_ONTRIGGER == true)
        {
            // Triggers and collisions are filtered separately, so a body can react to one kind of
            // contact and ignore the other.
            SwitchRigidValue(col.gameObject);
            }
    }

    // コリジョン接触時
    private void OnCollisionEnter(Collision col)
    {
// コリジョン判定がONになってたら
        if (IS_CHECK_ONCOLLISION == true)
        {
            SwitchRigidValue(col.gameObject);
        }
        }

    // トリガー判定に当たり続けているとき
    private void OnTriggerStay(Collider col)
    {

        // トリガー判定がONになってたら
        if (IS_CHECK_ONTRIGGER == true)
        {
            // Stay repeats the switch on every physics step of a continued contact; since the
            // changes are the same each time, repeating them only reapplies them.
            SwitchRigidValue(col.gameObject);
        }
    }

    // コリジョン判定に当たり続けているとき
    private void OnCollisionStay(Collision col)
    {
        // コリジョン判定がONになってたら
        if (IS_CHECK_ONCOLLISION == true)
        {
            SwitchRigidValue(col.gameObject);
        }
    }

    /// <summary>
    /// Acts only when the tag matches an enabled tag flag; &amp;&amp; binds tighter than ||, so
    /// each tag pairs with its own flag.
    /// </summary>
    private void SwitchRigidValue(GameObject obj)
    {
        // タグ判定
        if (IS_CHECK_BALL_TAG == true && obj.tag == "Ball"
            || IS_CHECK_OBJECT_TAG == true && obj.tag == "Object"
            || IS_CHECK_CHALLENGE_TARGET_TAG == true && obj.tag == "ChallengeTarget")
        {
            // X軸固定判定
            if (IS_COLLISION_FREEZE_X == true)
            {
                // 座標を止める
                _rigid.constraints |= RigidbodyConstraints.FreezePositionX;
            }

            // Y軸固定
            if (IS_COLLISION_FREEZE_Y == true)
            {
                // 座標を止める
                _rigid.constraints |= RigidbodyConstraints.FreezePositionY;
            }

            // Z軸固定
            if (IS_COLLISION_FREEZE_Z == true)
            {
                // 座標を止める
                _rigid.constraints |= RigidbodyConstraints.FreezePositionZ;
            }

            // 空気抵抗カット判定
            if (IS_COLLISION_CUT_DRAG == true)
            {
                // Constraints are OR'ed in and drag is set to zero; nothing in this class undoes
                // either, so the changes last after the contact ends.
                _rigid.drag = 0.0f;
            }
        }
    }
}
