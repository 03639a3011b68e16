/*
 * Plays a particle effect, an optional sound and optional show or hide switches, either when the
 * game starts or when this object touches something tagged Object, ChallengeTarget or Ball. Awake
 * first hides the effect and the linked GameObject. Update reveals them once
 * Scene_Challenge.isGameStart is set, and the collision and trigger handlers restart the effect on
 * a matching hit. The inspector flags decide which of these paths fire. isEffectFailed skips every
 * call on particleEffect, so the effect may then be left unassigned.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class ObjEffect : MonoBehaviour
{
    // 開始時にエフェクト再生
    [Header ("開始時にエフェクト再生") ]
    [SerializeField]
    private bool IS_START_CHALLENGE = false;
    // 矢接触時にエフェクト再生
    [Header("矢接触時")]
    [SerializeField]
    private bool IS_COLLISION_BALL;
    // オブジェクト接触時にエフェクト再生
    [Header ("オブジェクト接触時") ]
    [SerializeField]
    private bool IS_COLLISION_OBJ = false;
    // チャレンジターゲット接触時
    [Header("チャレンジターゲット触時")]
    [SerializeField]
    private bool IS_COLLISION_TARGET = false;
    // 再生エフェクト
    [Header("再生エフェクト")]
    [SerializeField]
    private ParticleSystem particleEffect;
    // 再生時、座標を合わせる
    [Header("再生時、座標を合わせる")]
    [SerializeField]
    private bool IS_SET_POSITION = false;
    // エフェクト再生時に自オブジェクトを消す
    [Header("エフェクト再生時に自オブジェクトを消す")]
    [SerializeField]
    private bool IS_OBJECT_FAILD = false;
    // SE発生
    [Header("SE再生判定")]
    [SerializeField]
    private bool IS_SE = false;
    // 再生SE
    [Header("")]
    [SerializeField]
    private AudioManager.SE_INDEX playSE;
    // エフェクトなし
    [Header("エフェクトなし")]
    [SerializeField]
    private bool isEffectFailed = false;
    // Objオブジェクトをアクティブにする
    [Header("エフェクト再生と同時にGameObjectをアクティブにする")]
    [SerializeField]
    private bool isObjectActive = false;
    /// <summary>
    /// Only read while isObjectActive is true: it is hidden in Awake and shown once at game start.
    /// </summary>
    [Header("アクティブにするGameObject")]
    [SerializeField]
    private GameObject objActive;






    /// <summary>
    /// Runs before Update, so the effect and objActive start hidden and the game-start branch in
    /// Update has something to switch on.
    /// </summary>
    private void Awake()
    {
        if ( !isEffectFailed)
        {
            // エフェクトを再生を止めて非表示に
            particleEffect.Stop();
            particleEffect.gameObject.SetActive(false);
        }
        // オブジェクトをアクティブにする場合
        // Trueならば、アタッチしたオブジェクトのアクティブをOFFに
        if(isObjectActive)
        {
            objActive.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // ゲーム開始時にエフェクトを再生
        if (IS_START_CHALLENGE && Scene_Challenge.isGameStart == true)
        {
            // Repeated every frame while the condition holds; it only sets the effect object
            // active and never calls Play itself.
            if (isEffectFailed == false) particleEffect.gameObject.SetActive(true);
            // オブジェクトをアクティブにする
            if( isObjectActive == true && objActive.activeSelf == false)
            {
                objActive.SetActive(true);
                // Clearing the flag makes this a one-time switch, so later frames skip the branch
                // even if something hides objActive again.
                isObjectActive = false;
            }
        }
    }

    // コリジョン接触時にエフェクト再生
    private void OnCollisionEnter(Collision _col)
    {
        // エフェクト再生判定
        if (_col.gameObject.tag == "Object" && IS_COLLISION_OBJ == true
            || _col.gameObject.tag == "ChallengeTarget" && IS_COLLISION_TARGET == true
            || _col.gameObject.tag == "Ball" && IS_COLLISION_BALL == true && IS_START_CHALLENGE == false)
        {
            // && binds tighter than ||, so each tag pairs with its own flag, and a Ball hit counts
            // only when IS_START_CHALLENGE is false.
            if (isEffectFailed == false)
            {
                // エフェクトを発生させて
                particleEffect.gameObject.SetActive(true);
                // Stopping before Play makes a repeated hit restart the effect from its beginning
                // instead of continuing the running one.
                particleEffect.Stop();

                // 座標変更判定
                if (IS_SET_POSITION == true)
                {
                    // Copies the local position, so the effect lines up with this object only when
                    // both share the same parent space.
                    particleEffect.transform.localPosition = this.transform.localPosition;
                }

                // エフェクトの再生
                particleEffect.Play();
            }
            // SE再生判定
            if (IS_SE == true)
            {
                // SE発生
                SingletonCustom<AudioManager>.Instance.SePlay(playSE, false, 0.0f, 1.0f, 1.0f);
            }
            // オブジェクト削除判定（エフェクトを再生したあとに消す）
            if (IS_OBJECT_FAILD == true)
            {
                // Runs after the effect and sound calls; if particleEffect is a child of this
                // object, it is hidden along with it.
                this.gameObject.SetActive(false);
            }
        }
    }

    // トリガー接触時にエフェクト再生
    private void OnTriggerEnter(Collider _col)
    {
        // エフェクト再生判定
        if (_col.gameObject.tag == "Object" && IS_COLLISION_OBJ == true
            || _col.gameObject.tag == "ChallengeTarget" && IS_COLLISION_TARGET == true
            || _col.gameObject.tag == "Ball" && IS_COLLISION_BALL == true && IS_START_CHALLENGE == false)
        {
            if (isEffectFailed == false)
            {
                // エフェクトを発生させて
                particleEffect.gameObject.SetActive(true);
                particleEffect.Stop();

                // 座標変更判定
                if (IS_SET_POSITION == true)
                {
                    particleEffect.transform.localPosition = this.transform.localPosition;
                }

                // エフェクトの再生
                particleEffect.Simulate(0.0f, true, true);
                // Simulate(0, true, true) resets the system and its children to time zero before
                // Play, a step the collision handler does not take.
                particleEffect.Play();
            }
            // SE再生判定
            if (IS_SE == true)
            {
                // SE発生
                SingletonCustom<AudioManager>.Instance.SePlay(playSE, false, 0.0f, 1.0f, 1.0f);
            }
            // オブジェクト削除判定（エフェクトを再生したあとに消す）
            if (IS_OBJECT_FAILD == true)
            {
                // As in the collision handler, the object is hidden only after the effect and
                // sound have been started.
                this.gameObject.SetActive(false);
            }
        }

    }
}
