/*
 * Serves as a base for timed result effects. On Awake it calls the overridable Init and then
 * schedules destruction of its GameObject after EFFECT_TIME seconds.
 */
using UnityEngine;

/// <summary>
/// 成否演出のベースになるクラスの話
/// </summary>
public class ThrowResultEffect : MonoBehaviour
{
    /*--------------------------------------------------
	* const
	*--------------------------------------------------*/

    /* シリアライズ.
	---------------------------------------------------*/
    [SerializeField]
    [Header("エフェクト時間")]
    protected float EFFECT_TIME = 4.0f;

    /*--------------------------------------------------
	* func
	*--------------------------------------------------*/

    /// <summary>
    /// 起動時処理
    /// </summary>
    public void Awake()
    {
        Init();
        // Init runs first, so a subclass may change EFFECT_TIME there before the timer reads it.
        Invoke("EffectDestroy", EFFECT_TIME);
    }

    /// <summary>
    /// 消去処理.
    /// </summary>
    private void EffectDestroy()
    {
        Destroy(gameObject);
    }

    private void OnDisable()
    {
        // Disabling cancels the pending destroy, and Awake never runs again, so nothing
        // reschedules it if the object is re-enabled.
        CancelInvoke("EffectDestroy");
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// エフェクト時間
    /// </summary>
    public float GetEffectTime()
    {
        // Reports the serialized lifetime; Awake has already scheduled destruction with this
        // value.
        return EFFECT_TIME;
    }

}
