/*
 * Drives a target balloon that, depending on baloonAction, rises away once the challenge starts,
 * bobs up and down around its start point, or stays still, and pops after enough arrow hits. Start
 * fixes the bob endpoints and the rise vector, and Update picks the motion each frame. Both
 * collision callbacks run the same pop sequence: they move the effect and the listed children onto
 * the stage before hiding the balloon.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeBaloonObj : StateBaseClass
{
    /** 割れるダメージ数 */
    [Range(1, 5), SerializeField, Header("割れるダメージ数")]
    private int damage = 1;

    [Range(1, 10), SerializeField, Header("上下移動値")]
    private int verticalMulti = 1;
    /// <summary>
    /// Static, so one value is shared by every balloon; each Start overwrites it with 0.1 times its
    /// own verticalMulti just before using it for its own endpoints.
    /// </summary>
    private static float vertical = 0.1f;

    [Range(0.1f, 2f), SerializeField, Header("上下移動速度")]
    private float verticalSpeed = 0.5f;
    private bool isVertical = true;
    private bool isUp = true;
    /// <summary>
    /// Index 0 is the top and index 1 the bottom of the bob, each lying vertical away from the
    /// start position.
    /// </summary>
    private Vector3[] verticalPos = new Vector3[2];

    /** この風船をRigidBodyでの移動を行わないなら、こちらにチェック */
    [SerializeField, Header("RigidBodyでの移動を行わない")]
    private bool IS_TRANSFORM;

    /** 移動パターンの指定 */
    [SerializeField, Header("風船の挙動")]
    private BALOON_ACTION baloonAction = 0;
    private enum BALOON_ACTION
    {
        ACTION_NONE = 0,                                                //!< [0]動作なし
        ACTION_VERTICAL = 1,                                            //!< [1]縦移動
        ACTION_UP_DOWN = 2,                                             //!< [2]上下移動
    };

    /** 風の影響を受けるか */
    [SerializeField, Header("風の影響を受ける")]
    private bool IS_WIND_IMPACT;

    /*!< 割ったときに出るエフェクト */
    [SerializeField, Header("破壊時エフェクト")]
    private ParticleSystem blakeEffect;

    /*!< 徐々に上昇する値 */
    [Range(0, 1), SerializeField, Header("徐々に上昇する値")]
    private float moveYSpeed;

    /*!< ランダムで風船のスピードを決めるか */
    [SerializeField, Header("上昇値ランダム")]
    private bool IS_RANDOM;

    /*!< 風船の速度値による上昇スピードのランダム範囲 */
    [SerializeField, Header("上昇値ランダム範囲")]
    private Vector2 randomRange;

    /*!< 風船のスピードをランダムで決めるなら、X方向の移動値もランダムで決めるか */
    [SerializeField, Header("上昇時方向ランダム")]
    private bool IS_UPPER_MOVE_RANDOM;

    /*!< X方向の移動値をランダムで決めるならランダム範囲を決める */
    [SerializeField, Header("上昇時方向ランダム範囲")]
    private Vector2 randomMoveVecRange;

    // 原点から指定座標までの移動
    private Vector3 origenPos = new Vector3();
    /// <summary>
    /// Rise vector, applied either per second through the transform or once as a velocity change to
    /// the rigidbody.
    /// </summary>
    private Vector3 upperMove = new Vector3();
    private Vector3 upperMoveVec = new Vector3();
    private Vector3 windMove = new Vector3();
    private float moveTime = 0f;
    private float sideMove = 0f;

    private Rigidbody rigid = null;

    /** 衝突時に親から切り離す子オブジェクト */
    [SerializeField, Header("衝突時切り離す子オブジェクト"), Space(20)]
    private List<GameObject> objChild = new List<GameObject>();

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        moveTime = 0f;
        isVertical = false;
        isUp = true;
        // With verticalMulti 3 the bob reaches 0.3 above and 0.3 below the start position.
        vertical = 0.1f * verticalMulti;

        if (IS_RANDOM)
        {
            // The float overload of Random.Range includes both ends, so moveYSpeed lands within
            // randomRange inclusive.
            moveYSpeed = Random.Range(randomRange.x, randomRange.y);
        }

        origenPos = this.transform.localPosition;
        verticalPos[0] = origenPos + (Vector3.up * vertical);
        verticalPos[1] = origenPos - (Vector3.up * vertical);
        upperMove = Vector3.up * moveYSpeed;

        if (IS_WIND_IMPACT)
        {
            // Wind is sampled once here, so later wind changes do not alter this balloon's rise.
            upperMove += SingletonCustom<MainStageManager>.Instance.GetWindVec() * 0.1f;
        }

        if (IS_UPPER_MOVE_RANDOM)
        {
            // x is drawn from ±randomMoveVecRange.x and z from ±randomMoveVecRange.y; a range of
            // (0.2, 0.1) gives drift of up to 0.2 sideways and 0.1 in depth.
            upperMoveVec = new Vector3(Random.Range(-randomMoveVecRange.x, randomMoveVecRange.x), 0f, Random.Range(-randomMoveVecRange.y, randomMoveVecRange.y));
            upperMove += upperMoveVec;
        }

        // Held stopped so it only plays when the balloon bursts.
        blakeEffect.Stop();
    }

    /// <summary>
    /// 移動
    /// </summary>
    void Update()
    {
        switch (baloonAction)
        {
            case BALOON_ACTION.ACTION_VERTICAL:
                // Rising waits for the challenge to start, while the bob case below runs
                // regardless.
                if (!Scene_Challenge.isGameStart)
                {
                    return;
                }

                if (IS_TRANSFORM)
                {
                    this.transform.localPosition += upperMove * Time.deltaTime;
                }

                if (IS_WIND_IMPACT)
                {
                    rigid.AddForce(windMove, ForceMode.Impulse);
                }

                // isVertical makes the rigidbody launch a one-time VelocityChange, and physics
                // carries the balloon afterwards.
                if (!isVertical && !IS_TRANSFORM)
                {
                    rigid.AddForce(upperMove, ForceMode.VelocityChange);
                    isVertical = true;
                }
                break;

            case BALOON_ACTION.ACTION_UP_DOWN:
                UpDown();
                break;
        }
    }

    private void UpDown()
    {
        // Example: verticalSpeed 0.5 makes moveTime reach 1, the end of a leg, after two seconds,
        // since Slerp clamps t to 1.
        moveTime += Time.deltaTime * verticalSpeed;
        if (isUp)
        {
            this.transform.localPosition = Vector3.Slerp(origenPos, verticalPos[0], moveTime);
            if (this.transform.localPosition.y >= verticalPos[0].y - 0.01f || this.transform.localPosition.y >= verticalPos[0].y)
            {
                // The reached point becomes the new start, so after the first half-leg each leg
                // spans the full bob from top to bottom and back.
                origenPos = this.transform.localPosition;
                moveTime = 0f;
                isUp = false;
            }
        }
        else
        {
            this.transform.localPosition = Vector3.Slerp(origenPos, verticalPos[1], moveTime);
            if (verticalPos[1].y + 0.01f >= this.transform.localPosition.y || verticalPos[1].y >= this.transform.localPosition.y)
            {
                origenPos = this.transform.localPosition;
                moveTime = 0f;
                isUp = true;
            }
        }
    }

    private void OnCollisionEnter(Collision _Coll)
    {
        // 矢なら
        if (_Coll.gameObject.tag == "Ball")
        {
            // Each arrow hit costs one point; with damage 3 the first two hits return here and the
            // third pops the balloon.
            if (--damage > 0)
            {
                return;
            }

            // Reparenting to the stage keeps the effect active, because deactivating this object
            // below would also deactivate its children.
            blakeEffect.transform.SetParent(SingletonCustom<ChallengeStageManager>.Instance.GetStage().transform);
            blakeEffect.transform.position = this.transform.position;

            SetParentChildObject(SingletonCustom<ChallengeStageManager>.Instance.GetStage().transform);

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);

            blakeEffect.Play();

            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 衝突判定
    /// </summary>
    /// <param name="_Coll">衝突したオブジェクトからのComponent</param>
    private void OnTriggerEnter(Collider _Coll)
    {
        // 矢なら
        if (_Coll.gameObject.tag == "Ball")
        {
            // Same pop sequence as the collision path, for balloons hit through a trigger
            // collider.
            if (--damage > 0)
            {
                return;
            }

            blakeEffect.transform.SetParent(SingletonCustom<ChallengeStageManager>.Instance.GetStage().transform);
            blakeEffect.transform.position = this.transform.position;

            SetParentChildObject(SingletonCustom<ChallengeStageManager>.Instance.GetStage().transform);

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);

            blakeEffect.Play();

            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 特定の親以下に存在している、子のゲームオブジェクトを親と切り離す
    /// </summary>
    /// <param name="_parent">子オブジェクトを探す親</param>
    private void SetParentChildObject(Transform _parent)
    {
        // With an empty list every child stays attached and goes inactive with the balloon.
        if (objChild.Count == 0)
        {
            return;
        }
        
        for (int i = 0; i < objChild.Count; i++)
        {
            objChild[i].transform.SetParent(_parent);
        }
    }
}
