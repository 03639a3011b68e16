/*
 * Drives an object along a named iTweenPath with iTween.MoveTo. The move starts once, after the
 * game begins and an optional delay has passed. Update gates the start, launches the tween on the
 * first eligible frame and afterwards can turn the object toward its horizontal travel. Stop halts
 * the tween and blocks any later start. Contacts with the chosen tags call it on this object and
 * on each entry of stopList, and the end of the game can call it too.
 */
using UnityEngine;

public class ObjMovePath : MonoBehaviour
{
    // 接触時停止
    [Header ("接触時停止") ]
    [SerializeField]
    private bool IS_HIT_STOP;

    // 判定：オブジェクト
    [Header("判定オブジェクト")]
    [SerializeField]
    private bool IS_CHEACK_OBJ;

    // 判定：チャレンジターゲット
    [Header("判定ターゲット")]
    [SerializeField]
    private bool IS_CHEACK_TARGET;

    // 判定：ボール
    [Header("判定ボール")]
    [SerializeField]
    private bool IS_CHEACK_BALL;

    // 一緒に停止させるリスト
    [Header("停止リスト")]
    [SerializeField]
    private ObjMovePath[] stopList;

    // Itweenスクリプトストップ確認用（外部からの）
    private bool isItweenStop;


    // 移動開始まで時間差
    [SerializeField]
    [Header("移動開始遅延時間")]
    private float START_DERAY = 0.0f;
    /// <summary>
    /// Counted down in Update only after the game-start check passes.
    /// </summary>
    private float delayTime;

    // ループの種類
    [SerializeField]
    [Header("ループの種類")]
    private iTween.LoopType loopType;

    // Easeの種類
    [SerializeField]
    [Header("Easeの種類")]
    private iTween.EaseType easeType;

    // 座標の配列が入ったパス
    [SerializeField]
    [Header("移動パス")]
    private iTweenPath movePath;

    // 移動時間
    [SerializeField]
    [Header("移動する時間")]
    private float MOVE_TIME = 2.0f;

    // 進行方向を向く
    [SerializeField]
    [Header("移動方向を向く")]
    private bool LOOK_AT_TARGET;

    // 移動方向計算用の前回座標
    private Vector3 prevPos;


    // ゲーム開始を待つ
    [Header ("ゲーム開始を待つ") ]
    [SerializeField]
    private bool START_WAIT = true;

    // 終了時停止
    [Header ("終了時停止") ]
    [SerializeField]
    private bool END_STOP = true;



    // 移動開始済み判定
    private bool isMoveStart = false;

    void Awake()
    {
        delayTime = START_DERAY;
        // Seeds the facing calculation, so the first rotation measures motion from the spawn
        // position.
        prevPos = transform.position;
    }

    // アップデート
    void Update()
    {
        // ゲーム開始を待つ
        if (START_WAIT == true && Scene_Challenge.isGameStart == false)
        {
            return;
        }

        // 終了時止める判定
        if ( END_STOP == true && Scene_Challenge.isGameEnd == true)
        {
            // Called every frame after the game ends; the isItweenStop guard in Stop limits
            // iTween.Stop to one call.
            Stop();
            return;
        }

        // 開始するまで遅延
        if ( delayTime > 0)
        {

            delayTime -= Time.deltaTime;

            return;
        }

        // The tween is created only once; after that this branch is skipped and iTween drives the
        // position.
        if ( isMoveStart == false)
        {
            // 開始前に停止済みなら移動しない
            if (isItweenStop == true)
            {
                // Stop may arrive before the tween exists, for example through another object's
                // stopList, and the flag then keeps the move from ever starting.
                return;
            }

            // MOVE_TIME is the duration of one pass along the path; loopType and easeType are
            // passed to iTween unchanged.
            iTween.MoveTo(this.gameObject, iTween.Hash(
                  iTween.PARAM_LIST.TIME, MOVE_TIME,
                  iTween.PARAM_LIST.PATH, iTweenPath.GetPath(movePath.pathName, movePath.transform.position),
                  iTween.PARAM_LIST.LOOP_TYPE, loopType,
                  iTween.PARAM_LIST.EASE_TYPE, easeType));

            isMoveStart = true;
        }
        else
        {
            // 進行方向を向く判定
            if (LOOK_AT_TARGET == true)
            {
                // 移動判定
                if ((prevPos - transform.position).magnitude >= 0.01f)
                {
                    // A Slerp factor above 1 is clamped, so the object faces its latest horizontal
                    // travel direction at once.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(transform.position.x - prevPos.x, 0.0f, transform.position.z - prevPos.z)), 1.1f);

                    // prevPos moves only once the 0.01 threshold is passed, so slow motion builds
                    // up across frames until it gives a usable direction.
                    prevPos = transform.position;
                }
            }

        }


    }


    /// <summary>
    /// Public so other ObjMovePath instances can halt this one through their stopList; isItweenStop
    /// makes repeat calls do nothing.
    /// </summary>
    public void Stop()
    {
        if (isItweenStop == false)
        {
            isItweenStop = true;
            iTween.Stop(this.gameObject);

            Debug.Log("停止");
        }
    }




    // 当たったら止める
    private void OnTriggerEnter(Collider _col)
    {
        HitStop(_col.gameObject.tag);
    }

    private void OnCollisionEnter(Collision _col)
    {
        HitStop(_col.gameObject.tag);
    }

    // 当たったら止める
    private void HitStop(string _tag)
    {
        // 当たり判定チェック
        if (IS_HIT_STOP == true)
        {
            // タグ判定
            if (IS_CHEACK_BALL == true && _tag == "Ball"
                || IS_CHEACK_OBJ == true && _tag == "Object"
                || IS_CHEACK_TARGET == true && _tag == "ChallengeTarget")
            {
                // Linked paths that have not yet begun are also kept from starting, through their
                // own isItweenStop flag.
                Stop();

                for (int i = 0; i < stopList.Length; i ++)
                {
                    stopList[i].Stop();
                }
            }
        }

    }
}
