/*
 * Spins this object at a constant rate around the axes that are not frozen, in local or world
 * space. Spinning runs from game start until the game ends or a tagged contact stops it. Start
 * builds the rotation vector from ROT_IS_SPEED and the direction flag, and Update scales it by
 * Time.deltaTime and ROT_SPEED_MAG. With IS_HIT_BALL set, Update also detaches any Rigidbody in
 * childRigidObjList that moves faster than 1 unit per second, so it no longer turns with this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjRotate : MonoBehaviour
{
    // 回転しない軸
    [Header("回転無効：X軸")]
    [SerializeField]
    private bool FREEZE_ROT_IS_X;
    [Header("回転無効：Y軸")]
    [SerializeField]
    private bool FREEZE_ROT_IS_Y;
    [Header("回転無効：Z軸")]
    [SerializeField]
    private bool FREEZE_ROT_IS_Z;

    // 衝突時停止
    [Header("衝突時停止")]
    [SerializeField]
    private bool IS_COLLISION_STOP = false;

    // ボール
    [Header("ボールを確認")]
    [SerializeField]
    private bool IS_BALL_CHECK = false;

    // オブジェクト
    [Header("オブジェクトを確認")]
    [SerializeField]
    private bool IS_OBJ_CHECK = false;

    // チャレンジターゲット
    [Header("チャレンジターゲットを確認")]
    [SerializeField]
    private bool IS_CHALLENGE_TARGET_CHECK = false;

    // ターゲット
    [Header("ターゲットを確認")]
    [SerializeField]
    private bool IS_TARGET_CHECK = false;


    // ゲーム開始を待つ
    [Header ("ゲーム開始を待つ") ]
    [SerializeField]
    private bool START_WAIT = true;

    [Header ("終了時停止") ]
    [SerializeField]
    private bool END_STOP = true;

    /// <summary>
    /// Only enables the speed check in Update; that check looks at no tags.
    /// </summary>
    [Header("一緒に回転させる動的オブジェクトにボールが接触した場合の切り離し")]
    [SerializeField]
    private bool IS_HIT_BALL;

    // 子オブジェクトのオブジェクトリストを作る
    [SerializeField]
    [HideInInspector]
    private List<Rigidbody> childRigidObjList = new List<Rigidbody>();


    // 停止判定を受け取る
    private bool isStop;



    // 時計回りの判定
    [Header("時計回り")]
    [SerializeField]
    private bool ROT_IS_CLOCKWISE = true;

    // ローカル座標で回転する判定
    [Header("ローカル座標での回転")]
    [SerializeField]
    private bool IS_LOCAL = true;

    // 回転速度
    [SerializeField]
    [Range(0, 10)]
    [Header("回転速度")]
    private int ROT_IS_SPEED = 1;

    // 加算値の変数
    private Vector3 addRotVec = Vector3.zero;


    // 回転速度
    [SerializeField]
    [Header("回転速度を細かく決める")]
    private float ROT_SPEED_MAG = 30.0f;

    // Start is called before the first frame update
    void Start()
    {
        // 回転が無効でない軸に回転量を設定する
        if (FREEZE_ROT_IS_X == false)
        {
            // Each unfrozen axis gets the same integer speed, and the Range attribute keeps it
            // between 0 and 10 in the inspector.
            addRotVec.x = ROT_IS_SPEED;
        }

        // Y軸
        if (FREEZE_ROT_IS_Y == false)
        {
            addRotVec.y = ROT_IS_SPEED;
        }

        // Z軸
        if (FREEZE_ROT_IS_Z == false)
        {
            addRotVec.z = ROT_IS_SPEED;
        }

        // 回転判定
        // trueなら時計回り（符号を反転する）
        if (ROT_IS_CLOCKWISE == true)
        {
            // Example: ROT_IS_SPEED 1 with only Y unfrozen and clockwise set gives (0, -1, 0);
            // with ROT_SPEED_MAG 30, Update then turns -30 degrees per second about Y.
            addRotVec *= -1;
        }
    }

    // アップデート
    void Update()
    {
        // ゲーム開始を待つ
        if (START_WAIT == true && Scene_Challenge.isGameStart == false)
        {
            return;
        }

        // 終了タイミングで止める
        if (END_STOP == true && Scene_Challenge.isGameEnd == true)
        {
            return;
        }

        // 停止時
        if (isStop == true)
        {
            // isStop is set by contacts and nothing in this class clears it, so a contact stop is
            // permanent, whereas the start and end checks above follow Scene_Challenge each frame.
            return;
        }

        // 回転
        if (IS_LOCAL == true)
        {
            transform.Rotate(addRotVec * Time.deltaTime * ROT_SPEED_MAG, Space.Self);
        }
        else
        {
            transform.Rotate(addRotVec * Time.deltaTime * ROT_SPEED_MAG, Space.World);
        }

        // 子オブジェクトの切り離し判定
        if (IS_HIT_BALL == true)
        {
            // Checked after rotating. A detached body is moved under this object's own parent but
            // stays in the list, so it is checked again each frame.
            for (int i = 0; i < childRigidObjList.Count; i++)
            {
                // 速度を越えたら
                if (childRigidObjList[i].velocity.magnitude > 1.0f)
                {
                    // 親から切り離す
                    childRigidObjList[i].transform.parent = this.transform.parent;
                }
            }
        }
    }


    // 子オブジェクトの情報を調べる
    private void CheckChildRigidObj()
    {
        // 一旦リストをクリアして新しい子オブジェクトの数に更新
        childRigidObjList.Clear();

        // 子オブジェクトの情報を配列に格納
        Rigidbody[] childObj = GetComponentsInChildren<Rigidbody>();

        // 取得した子オブジェクトの数分、配列リストに格納
        for (int i = 0; i < childObj.Length; i++)
        {
            // Fills the list that Update scans; GetComponentsInChildren also returns a Rigidbody
            // on this object itself, and a new call replaces the contents because the list was
            // cleared first.
            childRigidObjList.Add(childObj[i]);
        }
    }

    // リスト初期化用
    private void ClearChildRigidObjList()
    {

        // 子オブジェクトのリストをクリア
        childRigidObjList.Clear();

    }



    // トリガー接触したとき
    private void OnTriggerEnter(Collider _col)
    {
        // ボール接触判定チェック
        if ((IS_BALL_CHECK == true && _col.gameObject.tag == "Ball")
            || IS_OBJ_CHECK == true && _col.gameObject.tag == "Object"
            || IS_CHALLENGE_TARGET_CHECK == true && _col.gameObject.tag == "ChallengeTarget"
            || IS_TARGET_CHECK == true && _col.gameObject.tag == "Target"
            )
        {
            // 停止判定のチェック
            if (IS_COLLISION_STOP == true)
            {
                // A matching tag stops rotation only when IS_COLLISION_STOP is also set; the
                // trigger and collision handlers share the same test, which also accepts the
                // Target tag.
                isStop = true;
            }
        }
    }

    // コリジョン接触したとき
    private void OnCollisionEnter(Collision _col)
    {
        // ボール接触判定チェック
        if ((IS_BALL_CHECK == true && _col.gameObject.tag == "Ball")
            || IS_OBJ_CHECK == true && _col.gameObject.tag == "Object"
            || IS_CHALLENGE_TARGET_CHECK == true && _col.gameObject.tag == "ChallengeTarget"
            || IS_TARGET_CHECK == true && _col.gameObject.tag == "Target")
        {
            // 停止判定のチェック
            if (IS_COLLISION_STOP == true)
            {
                isStop = true;
            }
        }
    }

}
