/*
 * Plays a toss and spike: the character holds a standby pose while the ball waits without gravity
 * for tossStartTime seconds, then the ball gets gravity and an upward impulse. Once ObjCollision
 * reports a collision, the ball receives a single impulse toward goalObj. Start scales the global
 * Physics.gravity and OnDestroy divides it back, so the two steps must stay paired.
 */
using System;
using UnityEngine;

public class Stage_AttackVolleyBall : MonoBehaviour
{
    [SerializeField, Header("キャラクターアニメ用クラス")]
    private CharactorAnimClass charactorAnimClass;
    [SerializeField, Header("ボールクラス")]
    private BallClass ballClass;
    [SerializeField, Header("ボールがゴールする場所")]
    private GameObject goalObj;
    [SerializeField, Header("ボールをトスするまでの時間")]
    private float tossStartTime = 5f;
    /// <summary>
    /// Multiplies world gravity, e.g. 0.55 turns -9.81 into about -5.4; it must not be zero because
    /// OnDestroy divides by it.
    /// </summary>
    [SerializeField, Header("重力係数")]
    private float gravityCorr = 0.55f;
    private float tossTimer;
    /// <summary>
    /// Limits the spike impulse to the first frame after a collision.
    /// </summary>
    private bool isAttacked;

    private void Start()
    {
        //トスする直前のアニメ
        charactorAnimClass.TossStandbyMotion();

        //物理演算を最初はしないようにする
        ballClass.rigid.useGravity = false;
        
        //もし重力の値を増やすと処理落ちする可能性がある
        //なので重力自体を弄る
        Physics.gravity *= gravityCorr;
    }

    private void Update()
    {
        //ボールが何かに当たるまで
        if (!ballClass.objCollisonClass.isCollision)
        {
            //まだボールに力が入ってない間待つ
            if (tossTimer > tossStartTime)
            {
                //トストした後のアニメ
                charactorAnimClass.TossAfterMotion();

                //物理演算を有効にする
                ballClass.rigid.useGravity = true;

                //ボールに上に力を加える
                ballClass.rigid.AddForce(ballClass.GetTossVec(), ForceMode.Impulse);

                // The timer restarts, so until the ball hits something, a fresh upward impulse
                // follows every tossStartTime seconds.
                tossTimer = 0f;
            }
            else
            {
                tossTimer += Time.deltaTime;

                //もし、ボールが下に落とし始めたら
                if (ballClass.rigid.velocity.y < 0f)
                {
                    // The standby pose is reapplied every frame while the ball falls.
                    charactorAnimClass.TossStandbyMotion();
                }
            }
        }
        else
        {
            //ボールがゴールに向かって進む
            if (!isAttacked)
            {
                // The direction is normalised, so the spike impulse is attackPower whatever the
                // distance to the goal.
                ballClass.rigid.AddForce((goalObj.transform.position - ballClass.rigid.transform.position).normalized*ballClass.attackPower,ForceMode.Impulse);
                isAttacked = true;
            }
        }
    }

    private void OnDestroy()
    {
        //生成時に弄った重力を戻しておく、ステージ遷移後に重力が残り続けるのを防ぐため
        Physics.gravity /= gravityCorr;
    }
    [Serializable]
    public class CharactorAnimClass
    {
        enum BodyPartsList
        {
            HEAD,
            BODY,
            HIP,
            SHOULDER_L,
            SHOULDER_R,
            ARM_L,
            ARM_R,
            LEG_L,
            LEG_R
        }

        [SerializeField, Header("キャラクターのパーツをBodyPartsListに合わせて入れていく")]
        private MeshRenderer[] rendererList;

        Transform Parts(BodyPartsList _parts)
        {
            // Indexes by enum order, so rendererList must list the nine parts in BodyPartsList
            // order.
            return rendererList[(int)_parts].transform;
        }

        public void TossStandbyMotion()
        {
            Parts(BodyPartsList.BODY).SetLocalEulerAngles(-15f, 0, 0);
            Parts(BodyPartsList.HEAD).SetLocalEulerAngles(-17f, 0, 0);
            // TossAfterMotion does not touch the head, so the head keeps this position and tilt
            // after the toss.
            Parts(BodyPartsList.HEAD).SetLocalPosition(0, 0.15f, 0.005f);
            Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(205f, 0, -33);
            Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(0, 0, 40f);
            Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(205f, 0, 33);
            Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(0, 0, -40);
        }

        public void TossAfterMotion()
        {
            Parts(BodyPartsList.BODY).SetLocalEulerAngles(0, 0, 0);
            Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(-170f, 0, 0);
            Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(0, 0, 0);
            Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(-170f, 0, 0);
            Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(0, 0, 0);
        }
    }

    [Serializable]
    public class BallClass
    {
        public Rigidbody rigid;
        [SerializeField, Header("衝突判定用クラス")]
        public ObjCollision objCollisonClass;
        /// <summary>
        /// Size of the upward impulse; with ForceMode.Impulse, a value of 1 on a body of mass 1
        /// adds 1 m/s upward.
        /// </summary>
        [SerializeField, Header("トスのパワー")]
        public float tossPower = 1f;
        [SerializeField, Header("アタックのパワー")]
        public float attackPower = 10f;

        /// <summary>
        /// トスするときに加える力のベクトルを返す
        /// </summary>
        /// <returns></returns>
        public Vector3 GetTossVec()
        {
            // トス時の上に飛ばす力のベクトル
            return (Vector3.up * tossPower);
        }
    }
}
