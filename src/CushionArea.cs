/*
 * Slows balls and stage objects that hit or rest in this collider by dividing their rigidbody
 * velocity. Enter callbacks get through only when IS_HIT_EFFECT is set, and Stay callbacks only
 * when IS_STAY_EFFECT is set. Both go to ReduceSpeed, which picks the body by tag and the per-tag
 * flags. Stay slowing is rate-limited by one countdown that Update lowers each frame, so a stay
 * slowdown on any body blocks further stay slowdowns for every body until DECAY_INTERVAL has
 * passed.
 */
using UnityEngine;

// 落ちたら即失敗するエリアを作る際はダルマ、赤枠を後ろにおいて判定を分けてね
public class CushionArea : MonoBehaviour
{
    /// <summary>
    /// The velocity is multiplied by 1 / this value, so 1.1 keeps about 91% of the speed per
    /// application. Values below 1 speed the body up, and 0 gives an infinite factor.
    /// </summary>
    [SerializeField, Header("接触時の減衰値")] private float REDUCE_SPEED_HIT = 1.1f;
    [SerializeField, Header("接触中の減衰値")] private float REDUCE_SPEED_STAY = 1.1f;
    [SerializeField, Header("接触時")] private bool IS_HIT_EFFECT;
    [SerializeField, Header("接触中")] private bool IS_STAY_EFFECT;
    // 減速できるクッションの突っかかり防止用インターバル
    [SerializeField] private float DECAY_INTERVAL = 0.1f;
    /// <summary>
    /// One countdown shared by every body in contact. At or below zero, the next stay slowdown may
    /// apply.
    /// </summary>
    private float decayInterval = 0f;
    [SerializeField, Header("ボールを確認")] private bool IS_BALL_CHECK;           // ボールの確認をするかどうか
    [SerializeField, Header("オブジェクトを確認")] private bool IS_OBJ_CHECK;      // オブジェクトの確認をするかどうか
    [SerializeField, Header("ターゲットを確認")] private bool IS_TARGET_CHECK;      // ターゲットの確認をするかどうか

    // 接触時にCushion(クッション役)とぶつかったら減速させる
    private void OnTriggerEnter(Collider _col)
    {
        if (!IS_HIT_EFFECT)
        {
            return;
        }
        ReduceSpeed(_col.gameObject, true);
    }

    // 接触時にCushion(クッション役)とぶつかったら減速させる
    private void OnCollisionEnter(Collision _col)
    {
        if (!IS_HIT_EFFECT)
        {
            return;
        }
        ReduceSpeed(_col.gameObject, true);
    }

    // ボールがクッションに載ったら減速させる
    private void OnTriggerStay(Collider _col)
    {
        if (!IS_STAY_EFFECT)
        {
            return;
        }
        ReduceSpeed(_col.gameObject, false);
    }

    // ボールがクッションに載ったら減速させる
    private void OnCollisionStay(Collision _col)
    {
        if (!IS_STAY_EFFECT)
        {
            return;
        }
        ReduceSpeed(_col.gameObject, false);
    }

    /// <summary>
    /// クッション役のボールを減速させる関数
    /// 
    /// _hit
    ///      true    : Enter(ぶつかったとき)
    ///      false   : Stay(載ったとき)
    /// </summary>
    private void ReduceSpeed(GameObject _obj, bool _hit)
    {
        // _hit is true only from Enter callbacks, which already require IS_HIT_EFFECT, so the else
        // branch handles Stay calls.
        if (_hit && IS_HIT_EFFECT)
        {
            if (_obj.tag == "Ball" && IS_BALL_CHECK)
            {
                // The velocity is reached through ChallengePlayerManager rather than _obj, so the
                // manager's current ball is the one slowed.
                ChallengePlayerManager.Instance.GetBall().Rigid.velocity *= (1 / REDUCE_SPEED_HIT);
            }
            if ((_obj.tag == "Object" && IS_OBJ_CHECK) || (_obj.tag == "Target" && IS_TARGET_CHECK))
            {
                // Objects that GetObj cannot resolve keep their speed.
                if (ChallengeStageManager.Instance.GetObj(_obj) != null)
                {
                    Debug.Log("クッション反映 : " + _obj.name);
                    ChallengeStageManager.Instance.GetObj(_obj).Rigid.velocity *= (1 / REDUCE_SPEED_HIT);
                }
            }
        }
        else if (IS_STAY_EFFECT)
        {
            // Example: with DECAY_INTERVAL 0.1 and REDUCE_SPEED_STAY 1.1, a resting ball moving at
            // 5 drops to about 4.55, and no stay slowdown applies again for about 0.1 s.
            if (decayInterval <= 0f)
            {
                if (_obj.tag == "Ball" && IS_BALL_CHECK)
                {
                    ChallengePlayerManager.Instance.GetBall().Rigid.velocity *= (1 / REDUCE_SPEED_STAY);
                    decayInterval = DECAY_INTERVAL;
                }
                if ((_obj.tag == "Object" && IS_OBJ_CHECK) || (_obj.tag == "Target" && IS_TARGET_CHECK))
                {
                    if (ChallengeStageManager.Instance.GetObj(_obj) != null)
                    {
                        Debug.Log("クッション反映 : " + _obj.name);
                        ChallengeStageManager.Instance.GetObj(_obj).Rigid.velocity *= (1 / REDUCE_SPEED_STAY);
                        decayInterval = DECAY_INTERVAL;
                    }
                }
            }
        }
    }

    private void Update()
    {
        // The countdown runs every frame with or without contact, so after a long idle it is well
        // below zero and the first stay contact applies at once.
        decayInterval -= Time.deltaTime;
    }
}
