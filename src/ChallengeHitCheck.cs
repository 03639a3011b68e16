/*
 * Counts contacts from objects tagged Ball, Object or ChallengeTarget against this collider. A
 * counted contact adds to a hit total and can hide the object, recolour a sprite or play a sound;
 * with the contact-NG option it marks the stage failed instead. IS_MOMENT picks the path: when
 * set, the Enter callbacks count any matching contact; when clear, the Stay callbacks count, and a
 * ChallengeTarget must be known to ChallengeStageManager and stopped. The isHit and checkObj
 * fields gate AddHitCount, and Update clears them during play unless a once-only option is set.
 * GetHitCnt exposes the total to other scripts.
 */
using UnityEngine;

public class ChallengeHitCheck : MonoBehaviour
{
    /// <summary>
    /// When set, only OnTriggerEnter and OnCollisionEnter count contacts; when clear, only the Stay
    /// callbacks count, so a contact can register while it lasts.
    /// </summary>
    [SerializeField,Header("当たればOK(停止するまで判定しない場合はチェックを外す)")]
    private bool IS_MOMENT;
    [SerializeField,Header("矢を確認")]
    private bool IS_BALL_CHECK;
    [SerializeField,Header("オブジェクトを確認")]
    private bool IS_OBJ_CHECK;
    [SerializeField,Header("ターゲットを確認")]
    private bool IS_CHALLENGE_TARGET_CHECK;
    [SerializeField,Header("１ストック１度のみ判定")]
    private bool IS_ONCE_ONLY_AT_STOCK;
    [SerializeField, Header("１ストック毎にリセット")]
    private bool IS_RESET_ONE_STOCK = false;
    [SerializeField, Header("１ストック毎に色リセット")]
    private bool IS_RESET_COLOR = true;
    [SerializeField, Header("１ストック毎に接触数リセット")]
    private bool IS_RESET_HIT_CNT = true;
    /// <summary>
    /// When set, checkObj survives the per-frame reset, and further contacts from the object that
    /// last scored are dropped.
    /// </summary>
    [SerializeField,Header("１個のみ判定")]
    private bool IS_ONLY_ONE_CHECK;
    /// <summary>
    /// Either this flag or IS_ONCE_ONLY_AT_STOCK stops Update from clearing isHit, so after the
    /// first counted hit AddHitCount does nothing more in this component.
    /// </summary>
    [SerializeField,Header("１度のみ判定")]
    private bool IS_ONLY_ONCE_CHECK;
    /// <summary>
    /// A first matching contact marks the stage failed and returns before isHit is set, so the flag
    /// is raised again on every later contact.
    /// </summary>
    [SerializeField,Header("接触NG")]
    private bool IS_CONTACT_NG;
    [SerializeField,Header("接触時非表示にする")]
    private bool IS_HIT_INVISIBLE;
    [SerializeField,Header("接触時色を変更する")]
    private bool IS_HIT_CHANGE_COLOR;
    [SerializeField,Header("接触時変更色")]
    private Color CHANGE_COLOR = Color.white;
    private Color defColor;
    [SerializeField,Header("色変更オブジェクト")]
    private SpriteRenderer changeColorObj;
    [SerializeField,Header("当たったカウント加算値")]
    private int hitCntAddNum = 1;
    /// <summary>
    /// MAX_NUM means no sound is played.
    /// </summary>
    [SerializeField,Header("接触時にならす音")]
    private AudioManager.SE_INDEX seIndex = AudioManager.SE_INDEX.MAX_NUM;
    /// <summary>
    /// The object that last produced a counted hit; it is compared only when IS_ONLY_ONE_CHECK is
    /// set.
    /// </summary>
    private GameObject checkObj;
    private int hitCnt;
    private bool isHit;
    [SerializeField,Header("親を変更するか")]
    private bool changeParentSwitch;
    [SerializeField,Header("親とするオブジェクトを指定")]
    private Transform parentObj;

    void Start()
    {
        if (IS_HIT_CHANGE_COLOR)// もし接触時色を変更するにチェックを入れていたら
        {
            // changeColorObj must be assigned whenever colour change is enabled, because both this
            // line and AddHitCount use it.
            defColor = changeColorObj.color;// 現在の色を記録しておく
        }
    }

    void Update()
    {
        //ゲームじゃなかったら
        if (!Scene_Challenge.IsDuringGame(true))
        {
            // Outside play the reset is skipped, so whatever was latched stays latched.
            return;
        }
        //1度のみ判定にも、1ストック1度のみ判定にもチェックを入れていなかったら
        if (!IS_ONLY_ONCE_CHECK && !IS_ONCE_ONLY_AT_STOCK)
        {
            // Reopens the hit window each frame, so by default at most one hit counts between two
            // Update calls.
            isHit = false;//初めに接触してない状態にする
            if (!IS_ONLY_ONE_CHECK)
            {
                checkObj = null;//一個のみのチェックが付いていなければNULLにリセット
            }
        }
    }

    private void OnTriggerEnter(Collider _col)//当たり判定になにかが入った時
    {
        //当たればOK（ボールが停止していない時にあたってもOKにする）にチェックが入っていた時
        if (IS_MOMENT)
        {
            //ボールの残像を消す
            SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive(false);

            //一個のみ判定にチェックが入っていた時
            if (IS_ONLY_ONE_CHECK)
            {
                // 当たり判定に触った特定のオブジェクトを判定
                if (checkObj == _col.gameObject)
                {
                    // A repeat contact from the remembered object is dropped before the tag test.
                    return; 
                }
            }

            //当たり判定に触った特定のオブジェクトを判定
            if (IS_BALL_CHECK && _col.gameObject.tag == "Ball"// もし弾に当たっていて
                || IS_OBJ_CHECK && _col.gameObject.tag == "Object"// またはオブジェクトに当たっていたら
                || IS_CHALLENGE_TARGET_CHECK && _col.gameObject.tag == "ChallengeTarget" // または、チャレンジターゲットだったら
                )
            {
                // ヒットカウントを加算
                AddHitCount(_col.gameObject, _col.transform.position);

                // 親を変更するにチェックが入っていた時
                if (changeParentSwitch == true)
                {
                    //重力をかける
                    gameObject.AddComponent<Rigidbody>();

                    //指定した親オブジェクトを親として設定する。
                    gameObject.transform.parent = parentObj.transform;
                }
            }
        }
    }

    private void OnCollisionEnter(Collision _col)//触れた時
    {
        //当たればOK（ボールが停止していない時にあたってもOKにする）にチェックが入っていた時
        if (IS_MOMENT)
        {
            //ボールの残像を消す
            SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive(false);

            //一個のみ判定にチェックが入っていた時
            if (IS_ONLY_ONE_CHECK)
            {
                // 当たり判定に触った特定のオブジェクトを判定
                if (checkObj == _col.gameObject)
                {
                    return;
                }
            }

            //接触判定、触った物が特定のもの
            if (IS_BALL_CHECK && _col.gameObject.tag == "Ball"// もし弾に当たっていて
                || IS_OBJ_CHECK && _col.gameObject.tag == "Object"// またはオブジェクトに当たっていたら
                || IS_CHALLENGE_TARGET_CHECK && _col.gameObject.tag == "ChallengeTarget" // または、チャレンジターゲットだったら
                )
            {
                // Works like the trigger path except that the hit position is the first contact
                // point. The parent switch below runs on any matching contact, whether or not
                // AddHitCount counted it.
                AddHitCount(_col.gameObject, _col.contacts[0].point);

                // 親を変更するにチェックが入っていた時
                if (changeParentSwitch == true)
                {
                    //重力をかける（触れた時に）
                    gameObject.AddComponent<Rigidbody>();

                    //指定した親オブジェクトを親として設定する。
                    gameObject.transform.parent = parentObj.transform;
                }
            }
        }
    }

    private void OnTriggerStay(Collider _col)//当たり判定内に入っている時
    {
        //当たればOK（ボールが停止していない時にあたってもOKにする）にチェックが入っていなかった時
        if (!IS_MOMENT)
        {
            //一個のみ判定にチェックが入っていた時
            if (IS_ONLY_ONE_CHECK)
            {
                // 当たり判定に触った特定のオブジェクトを判定
                if (checkObj == _col.gameObject)
                {
                    // Runs every physics step while the overlap lasts.
                    return; 
                }
            }

            //接触判定、触った物が特定のもの
            if (IS_BALL_CHECK && _col.gameObject.tag == "Ball"// もし弾に当たっていて
                || IS_OBJ_CHECK && _col.gameObject.tag == "Object"// またはオブジェクトに当たっていたら
                || IS_CHALLENGE_TARGET_CHECK && _col.gameObject.tag == "ChallengeTarget"// または、チャレンジターゲットだったら
                && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null// 必ずオブジェクトが見つかるかも分からないのでNullでなければ
                && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop())// そしてヒットした側が動いていなかったら
            {
                // Because && binds tighter than ||, the manager lookup and IsStop test apply only
                // to ChallengeTarget; Ball and Object contacts count without waiting to stop.
                AddHitCount(_col.gameObject, _col.transform.position);
            }
        }
    }

    private void OnCollisionStay(Collision _col)//触れている間
    {
        //当たればOK（ボールが停止していない時にあたってもOKにする）にチェックが入っていなかった時
        if (!IS_MOMENT)
        {
            //一個のみ判定にチェックが入っていた時
            if (IS_ONLY_ONE_CHECK)
            {
                // 当たり判定に触った特定のオブジェクトを判定
                if (checkObj == _col.gameObject)
                {
                    return;
                }

            }
            //もし弾に当たっていたら
            if (IS_BALL_CHECK && _col.gameObject.tag == "Ball"// もし弾に当たっていて
                || IS_OBJ_CHECK && _col.gameObject.tag == "Object"// またはオブジェクトに当たっていたら
                || IS_CHALLENGE_TARGET_CHECK && _col.gameObject.tag == "ChallengeTarget"// または、チャレンジターゲットだったら
                && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null// 必ずオブジェクトが見つかるかも分からないのでNullでなければ
                && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop()// そしてヒットした側が動いていなかったら
                )
            {
                // Same precedence as the trigger version: only a ChallengeTarget must be found and
                // stopped.
                AddHitCount(_col.gameObject, _col.contacts[0].point);
            }
        }
    }

    /// <summary>
    /// Counts only while isHit is clear; the first counted contact closes the window until Update
    /// reopens it.
    /// </summary>
    private void AddHitCount(GameObject _obj, Vector3 _hitPos)
    {
        //最初に触っている場合
        if (!isHit)
        {
            if (IS_CONTACT_NG)//接触NGにチェックを入れていたとき
            {
                Scene_Challenge.isStageOnceFailed = true;
                return;
            }

            isHit = true;//最初に接触しているかどうか
            checkObj = _obj;
            // hitCnt is never reset in this class. Example: hitCntAddNum 2 with hits in three
            // separate windows gives 6.
            hitCnt += hitCntAddNum;// ヒットカウントを加算


            if (IS_HIT_INVISIBLE)//接触時非表示にする
            {
                // Deactivating the object also stops its Update and its collider, so it reports no
                // further hits.
                gameObject.SetActive(false);
            }

            if (IS_HIT_CHANGE_COLOR)//接触時色を変更する
            {
                changeColorObj.color = CHANGE_COLOR;
            }

            if (seIndex != AudioManager.SE_INDEX.MAX_NUM)//接触時に再生するSEが設定されているとき
            {
                //音を鳴らす
                SingletonCustom<AudioManager>.Instance.SePlay(seIndex, false);
            }
        }
    }

    /// <summary>
    /// Stage_ArrangeStatues compares this running total with its own counter to spot a new press.
    /// </summary>
    public int GetHitCnt()
    {
        return hitCnt;
    }
}
