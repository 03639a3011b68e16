/*
 * On the first qualifying touch, calls the ball's BallInvisible or the stage object's SetInvisible
 * with true, or with false when IS_COLLIDER_ONLY is set, and can also play an effect and a sound.
 * With IS_MOMENT set, only enter callbacks count. Without it, only stay callbacks count, and only
 * once the ball, or the object found by ChallengeStageManager.GetObj, is stopped. Every path ends
 * in AddHitCount, which acts only while isHit is false. Update clears isHit every frame, only
 * while the ball is in serve standby or standby, or never.
 */
using UnityEngine;

// 見えない壁にしたいコライダーにつける
// 停止した時に不可視状態を解除したい場合は、IS_MOMENTのチェックを外す
// 初見殺し式
// IS_BALL_CHECKなどの確認はターゲットと物を分ける際に使いたい(に1bodyの方のみ)
// InvisibleBodyと共に使う
public class InvisibleArea : MonoBehaviour
{
    [SerializeField, Header("当たればOK(停止するまで判定しない場合はチェックを外す)")] private bool IS_MOMENT;
    [SerializeField, Header("ボールを確認")] private bool IS_BALL_CHECK;           // ボールの確認をするかどうか
    [SerializeField, Header("オブジェクトを確認")] private bool IS_OBJ_CHECK;      // オブジェクトの確認をするかどうか
    [SerializeField, Header("ターゲットを確認")] private bool IS_TARGET_CHECK;      // ターゲットの確認をするかどうか

    [SerializeField, Header("１ストック１度のみ判定")] private bool IS_ONCE_ONLY_AT_STOCK;
    [SerializeField, Header("１度のみ判定")] private bool IS_ONLY_ONCE_CHECK;
    private bool isHit = false;

    [SerializeField, Header("接触時エフェクト表示")] private bool IS_PLAY_EFFECT;
    [SerializeField, Header("接触時エフェクト")] private ParticleSystem contactEffect;
    [SerializeField, Header("コライダーのみ")] private bool IS_COLLIDER_ONLY;
    /// <summary>
    /// MAX_NUM serves as "no sound": AddHitCount skips SePlay when seIndex equals it.
    /// </summary>
    [SerializeField, Header("再生音")] private AudioManager.SE_INDEX seIndex = AudioManager.SE_INDEX.MAX_NUM;

    private void Update()
    {
        // チャレンジの状態が(制限時間(カウントダウン中含む)内(クリア状態などではない))かどうか
        if (!Scene_Challenge.IsDuringGame()) return;

        // With IS_ONLY_ONCE_CHECK set, isHit is never cleared, so only the first hit in the scene
        // acts.
        if (!IS_ONLY_ONCE_CHECK)
        {
            if (IS_ONCE_ONLY_AT_STOCK)
            {
                // Example: a ball that touches this area during a shot sets isHit. isHit stays set
                // until the ball is back in serve standby or standby, so one shot triggers at most
                // one call.
                if (ChallengePlayerManager.Instance.GetBall().IsServeStandby() || ChallengePlayerManager.Instance.GetBall().IsStandby())
                {
                    isHit = false;
                }
            }
            else
            {
                // Clearing every frame means a hit blocks further hits only until the next Update.
                isHit = false;
            }
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        Debug.Log("OnTriggerEnter = " + _col.gameObject.name);

        // Enter events count only in moment mode. The Stay callbacks handle the other mode and
        // return early here in the reverse case.
        if (!IS_MOMENT) return;

        // ボール確認　かつ　接触
        if (IS_BALL_CHECK && _col.tag == "Ball")
        {
            AddHitCount(_col.gameObject, _col.transform.position);
        }
        // オブジェクト確認　かつ　接触             または　ターゲット確認　かつ　接触
        else if (IS_OBJ_CHECK && _col.tag == "Object" || IS_TARGET_CHECK && _col.tag == "Target")
        {
            AddHitCount(_col.gameObject, _col.transform.position);
        }
    }

    private void OnCollisionEnter(Collision _col)
    {
        Debug.Log("OnCollisionEnter = " + _col.gameObject.name);

        if (!IS_MOMENT) return;

        // ボール確認　かつ　接触
        if (IS_BALL_CHECK && _col.gameObject.tag == "Ball")
        {
            // Collisions use the first contact point for the effect position. The trigger
            // callbacks use the collider's position, because triggers give no contact points.
            AddHitCount(_col.gameObject, _col.contacts[0].point);
        }
        // オブジェクト確認　かつ　接触     または　ターゲット確認　かつ　接触
        if (IS_OBJ_CHECK && _col.gameObject.tag == "Object" || IS_TARGET_CHECK && _col.gameObject.tag == "Target")
        {
            // Unlike in OnTriggerEnter, this is a separate if rather than else if, but the tag
            // tests exclude each other, so at most one call is made.
            AddHitCount(_col.gameObject, _col.contacts[0].point);
        }
    }

    private void OnTriggerStay(Collider _col)
    {
        if (IS_MOMENT) return;

        // ボール確認　かつ　接触　かつ　停止
        if (IS_BALL_CHECK && _col.tag == "Ball" && ChallengePlayerManager.Instance.GetBall().IsStop())
        {
            AddHitCount(_col.gameObject, _col.transform.position);
        }
        // オブジェクト確認　かつ　接触    または　ターゲット確認　かつ　接触
        else if (IS_OBJ_CHECK && _col.tag == "Object" || IS_TARGET_CHECK && _col.tag == "Target")
        {
            // Objクラス　かつ　停止　の場合
            if (ChallengeStageManager.Instance.GetObj(_col.gameObject) != null && ChallengeStageManager.Instance.GetObj(_col.gameObject).IsStop())
            {
                // The object passed on is GetObj's own gameObject, so AddHitCount's tag test and
                // lookup use that object rather than the collider's.
                AddHitCount(ChallengeStageManager.Instance.GetObj(_col.gameObject).gameObject, _col.transform.position);
            }
        }
    }

    private void OnCollisionStay(Collision _col)
    {
        if (IS_MOMENT) return;

        // ボール確認　かつ　接触　かつ　停止
        if (IS_BALL_CHECK && _col.gameObject.tag == "Ball" && ChallengePlayerManager.Instance.GetBall().IsStop())
        {
            AddHitCount(_col.gameObject, _col.contacts[0].point);
        }
        // オブジェクト確認　かつ　接触   または　ターゲット確認　かつ　接触
        else if (IS_OBJ_CHECK && _col.gameObject.tag == "Object" || IS_TARGET_CHECK && _col.gameObject.tag == "Target")
        {
            // Objクラス　かつ　停止　の場合
            if (ChallengeStageManager.Instance.GetObj(_col.gameObject) != null && ChallengeStageManager.Instance.GetObj(_col.gameObject).IsStop())
            {
                AddHitCount(ChallengeStageManager.Instance.GetObj(_col.gameObject).gameObject, _col.contacts[0].point);
            }
        }
    }

    /// <summary>
    /// 接触したオブジェクトの表示状態を切り替える
    /// </summary>
    /// <param name="_obj"> 渡されたオブジェクト </param>
    /// <param name="_contactPos"> 接触位置 </param>
    private void AddHitCount(GameObject _obj, Vector3 _contactPos)
    {
        // Once isHit is set, every later call does nothing until Update clears it.
        if (!isHit)
        {
            Debug.Log("_obj = " + _obj.name);
                isHit = true;
                // IS_COLLIDER_ONLY only changes the first argument passed, from true to false;
                // both paths pass true as the second.
                if (IS_COLLIDER_ONLY)
                {
                    if (_obj.tag == "Ball")
                    {
                        ChallengePlayerManager.Instance.GetBall().BallInvisible(false, true);
                    }
                    else
                    {
                        ChallengeStageManager.Instance.GetObj(_obj).SetInvisible(false, true);
                    }
                }
                else
                {
                    if (_obj.tag == "Ball")
                    {
                        ChallengePlayerManager.Instance.GetBall().BallInvisible(true, true);
                    }
                    else
                    {
                        ChallengeStageManager.Instance.GetObj(_obj).SetInvisible(true, true);
                    }
                }
            // エフェクトの再生
            if(IS_PLAY_EFFECT && contactEffect != null)
            {
                contactEffect.transform.position = _contactPos;
                contactEffect.Play();
                // 音の再生
                if(seIndex != AudioManager.SE_INDEX.MAX_NUM)
                {
                    AudioManager.Instance.SePlay(seIndex);
                }
            }
        }
    }
}
