/*
 * Marks the current challenge attempt as failed when a watched collider touches or rests in this
 * object's area, or when the ball has bounced twice. Each frame during a game, Update checks the
 * ball's bounce count. All four Unity contact callbacks pass the touching object to NgCheck, which
 * filters it by tag against the inspector flags and then applies the contact and stop rules.
 * Failure is signalled only by setting Scene_Challenge.isStageOnceFailed to true.
 */
using UnityEngine;

public class ChallengeCheckNg : MonoBehaviour
{
    [SerializeField, Header("接触NG")] private bool IS_CONTACT;                    // 接触したらNG
    [SerializeField, Header("停止NG")] private bool IS_STOP;                       // 停止したらNG
    [SerializeField, Header("ボールを確認")] private bool IS_BALL_CHECK;           // ボールの確認をするかどうか
    [SerializeField, Header("オブジェクトを確認")] private bool IS_OBJ_CHECK;      // オブジェクトの確認をするかどうか
    [SerializeField, Header("チャレンジターゲットを確認")] private bool IS_TARGET_CHECK;      // チャレンジターゲットの確認をするかどうか
    [SerializeField, Header("ターゲットを確認")] private bool IS_TARGET_CHECK_OLD;
    [SerializeField, Header("バウンド２回NG")] private bool IS_BALL_TWO_BOUND;

    private int ngNum;                                                           // NG箇所の数

    // Update is called once per frame
    void Update()
    {
        // チャレンジの状態が(制限時間(カウントダウン中含む)内(クリア状態などではない))かどうか
        if (!Scene_Challenge.IsDuringGame()) return;

        // ボールが２バウンド以上の場合NG判定
        if (IS_BALL_TWO_BOUND)
        {
            // Once the count reaches 2, this condition holds on every later frame, so the failure
            // flag is set true again each Update.
            if (ChallengePlayerManager.Instance.GetBall().GetBoundCnt() >= 2)
            {
                Debug.Log("２バウンドNG");
                Scene_Challenge.isStageOnceFailed = true;
            }
        }
    }

    // 自オブジェクトからのコリジョンに入ったとき
    private void OnTriggerEnter(Collider _col)
    {
        // All four callbacks pass true for _enter, so in NgCheck the contact rule applies to stay
        // events as well as enter events.
        NgCheck(_col.gameObject, true);
    }

    // 自オブジェクトからのコリジョンに入ったとき
    private void OnCollisionEnter(Collision _col)
    {
        NgCheck(_col.gameObject, true);
    }

    // 自オブジェクトからのコリジョンにいるとき
    private void OnTriggerStay(Collider _col)
    {
        NgCheck(_col.gameObject, true);
    }

    // 自オブジェクトからのコリジョンにいるとき
    private void OnCollisionStay(Collision _col)
    {
        NgCheck(_col.gameObject, true);
    }

    /// <summary>
    /// エリア内(物,キャラ,当たり判定あり・なし含むコライダー)にあるかの処理
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_enter">入ったら(_enter = true), 残ったら(_enter = false)</param>
    private void NgCheck(GameObject _obj, bool _enter)
    {
        // ボール確認　かつ　接触
        if (IS_BALL_CHECK && _obj.tag == "Ball" ||

            // オブジェクト確認　かつ　接触
            IS_OBJ_CHECK && _obj.tag == "Object" ||

            // ターゲット確認　かつ　接触
            IS_TARGET_CHECK && _obj.tag == "ChallengeTarget" ||

            // 旧ターゲット確認　かつ　接触
            IS_TARGET_CHECK_OLD && _obj.tag == "Target")
        {
            // 接触確認
            if (IS_CONTACT && _enter)
            {
                // When IS_CONTACT is set, a matching contact alone fails the stage, with no stop
                // test.
                Scene_Challenge.isStageOnceFailed = true;
            }

            // 停止確認
            if (IS_STOP)
            {
                // ボール確認　かつ　停止　または　オブジェクト確認
                // または　ターゲット確認
                // または　旧ターゲット確認　かつ　Objクラス且つ停止している
                if (IS_BALL_CHECK && _obj.tag == "Ball" && ChallengePlayerManager.Instance.GetBall().IsStop() ||
                    IS_OBJ_CHECK && _obj.tag == "Object" ||
                    IS_TARGET_CHECK && _obj.tag == "ChallengeTarget" ||
                    IS_TARGET_CHECK_OLD && _obj.tag == "Target" && ChallengeStageManager.Instance.GetObj(_obj) != null && ChallengeStageManager.Instance.GetObj(_obj).IsStop())
                {
                    // With IS_STOP set, only Ball and Target tags need a stop test. Object and
                    // ChallengeTarget tags fail as soon as their tag and flag match. A Target also
                    // needs GetObj to return a non-null object, so a Target-tagged body with no
                    // lookup result never fails here.
                    Scene_Challenge.isStageOnceFailed = true;
                }
            }
        }
    }
}
