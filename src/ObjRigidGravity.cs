/*
 * Changes this object's Rigidbody gravity, kinematic state and velocity when triggered by a tagged
 * collision, by the end of the game or by an ObjCollision flag. Start puts the body into the
 * opposite gravity state to the one the trigger will apply. CheckRigidGravity then applies the
 * configured changes each time any trigger fires.
 */
using UnityEngine;

public class ObjRigidGravity : MonoBehaviour
{
    // 衝突時、重力を使用する
    [Header("衝突時、重力を使用する")]
    [SerializeField]
    private bool IS_USE_GRAVITY = false;

    // 衝突時、重力を使用しない
    [Header("衝突時、重力を使用しない")]
    [SerializeField]
    private bool IS_NO_USE_GRAVITY = false;

    // 衝突時、パワーをなくす
    [Header("衝突時、パワーをなくす")]
    [SerializeField]
    private bool IS_NONE_POWER = false;

    // 衝突時、キネマティックをONにする（可動床から家が滑り落ちてしまう）
    [Header("衝突時、キネマティックをON")]
    [SerializeField]
    private bool IS_USE_KINEMATIC = false;






    // 矢に反応
    [Space(10)]
    [Header("判定：矢")]
    [SerializeField]
    private bool IS_CHECK_BALL;

    // オブジェクトに反応
    [Header("判定：オブジェクト")]
    [SerializeField]
    private bool IS_CHECK_OBJECT = false;

    // チャレンジターゲットに反応
    [Header("判定：チャレンジターゲット")]
    [SerializeField]
    private bool IS_CHECK_CHALLENGETARGET = false;

    // Scene_Challengeにある終了判定で切り替える
    [Header("判定；ステージ終了判定")]
    [SerializeField]
    private bool IS_CHECK_GAME_END = false;

    [Header("判定：ObjCollision")]
    [SerializeField]
    private bool IS_CHECK_OBJCOLLISION = false;

    /// <summary>
    /// Read only when IS_CHECK_OBJCOLLISION is set; either its isCollision or isCollider flag
    /// triggers the switch.
    /// </summary>
    [SerializeField]
    private ObjCollision objCollision;

    // 物理演算にしかけるため
    private Rigidbody rigid;


    // Start is called before the first frame update
    void Start()
    {
        // アタッチしたオブジェクトからRigidbodyを取得する
        rigid = GetComponent<Rigidbody>();

        // 矢に当たって自動的に重力を使用する判定
        if (IS_USE_GRAVITY == true)
        {
            // Starting without gravity lets the later trigger be what turns it on.
            rigid.useGravity = false;
        }
        // 反対
        else if (IS_NO_USE_GRAVITY == true)
        {
            // The mirror case; because of else-if, when both flags are set only the branch above
            // runs here.
            rigid.useGravity = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // ゲーム終了時の判定
        if (IS_CHECK_GAME_END == true)
        {
            if (Scene_Challenge.isGameEnd == true)
            {
                // Called on every frame after the game ends, not just once, and the ObjCollision
                // check below also repeats for as long as its flags stay set.
                CheckRigidGravity();
            }
        }

        // オブジェクト接触判定
        if ( IS_CHECK_OBJCOLLISION == true)
        {
            // オブジェクト接触
            if ( objCollision.isCollision == true || objCollision.isCollider == true)
            {
                CheckRigidGravity();
            }
        }
    }

    // 衝突したときに呼ばれる関数
    private void OnCollisionEnter(Collision _col)
    {
        // タグに反応
        if ((_col.gameObject.tag == "Ball" && IS_CHECK_BALL == true
            || (_col.gameObject.tag == "Object" && IS_CHECK_OBJECT == true)
            || (_col.gameObject.tag == "ChallengeTarget" && IS_CHECK_CHALLENGETARGET == true)))
        {
            CheckRigidGravity();

        }
    }

    // RigidbodyのGravityかKinematicの切り替え
    private void CheckRigidGravity()
    {
        // 衝突した瞬間にパワーをなくす
        if (IS_NONE_POWER == true)
        {
            rigid.velocity = Vector3.zero;
        }

        // 衝突した瞬間に重力付ける
        if (IS_USE_GRAVITY == true)
        {
            rigid.useGravity = true;
            rigid.isKinematic = false;
        }

        // 衝突した瞬間に重力をなくす
        if (IS_NO_USE_GRAVITY == true)
        {
            // If both gravity flags are set, this block runs after the one above and wins, leaving
            // the body kinematic without gravity.
            rigid.useGravity = false;
            rigid.isKinematic = true;
        }

        // キネマティックをON
        if (IS_USE_KINEMATIC == true)
        {
            // Applied last, so it overrides the isKinematic = false set by IS_USE_GRAVITY.
            rigid.isKinematic = true;
        }
    }
}
