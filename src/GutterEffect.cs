using UnityEngine;

/// <summary>
/// 技名：ガター演出クラス
/// </summary>
public class GutterEffect : ThrowResultEffect
{
    /// <summary>
    /// 衝突エフェクト
    /// </summary>
    public ParticleSystem hitEffect;

    /// <summary>
    /// 衝突エフェクト
    /// </summary>
    public ParticleSystem hitEffect2;

    /// <summary>
    /// 円エフェクト
    /// </summary>
    public ParticleSystem circleEffect;

    /// <summary>
    /// 衝突エフェクトの開始
    /// </summary>
    public void PlayHitEffect()
    {
        // Start points for the effect's animation events; each plays only its own particle system.
        hitEffect.Play();
    }

    /// <summary>
    /// 衝突エフェクトの開始
    /// </summary>
    public void PlayHitEffect2()
    {
        hitEffect2.Play();
    }

    /// <summary>
    /// 円エフェクトの開始
    /// </summary>
    public void PlayCircleEffect()
    {
        circleEffect.Play();
    }

    /// <summary>
    /// エフェクトの終了
    /// </summary>
    public void EndEffect()
    {
        // Removes the whole effect object, so this must be the last event called on it.
        Destroy(gameObject);
    }

    /// <summary>
    /// 声サウンド再生
    /// </summary>
    public void PlayVoiceSound()
    {
    }

    /// <summary>
    /// SE1サウンド再生
    /// </summary>
    public void PlaySE1Sound()
    {
    }
}
