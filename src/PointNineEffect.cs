/*
 * Plays a background burst, brings in the letters with staggered fades, drops and spins, and then
 * fires one burst effect per entry in turn, all from a coroutine that Init starts. After the
 * bursts, it plays the point-nine voice and two light effects. It waits for a share of the first
 * light effect's particle lifetime and then fades the letters out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// POINT9クラス
/// </summary>
public class PointNineEffect : ThrowResultEffect
{
    /// <summary>
    /// 文字リスト
    /// </summary>
    [SerializeField, Header("文字リスト")]
    private SpriteRenderer[] textList;

    /// <summary>
    /// 背景エフェクト
    /// </summary>
    public ParticleSystem backEffect;

    /// <summary>
    /// 光エフェクト
    /// </summary>
    public ParticleSystem lightEffect;

    /// <summary>
    /// 光エフェクト2
    /// </summary>
    public ParticleSystem lightEffect2;

    /// <summary>
    /// ポイント毎の爆発エフェクトリスト
    /// </summary>
    public ParticleSystem[] textEffectList;

    /// <summary>
    /// 出現時間
    /// </summary>
    [SerializeField, Header("出現時間")]
    private float APPEAR_TIME = 1.0f;

    /// <summary>
    /// 出現インターバル時間
    /// </summary>
    [SerializeField, Header("出現インターバル時間")]
    private float APPEAR_INTERVAL = 0.2f;

    /// <summary>
    /// 回転時間
    /// </summary>
    [SerializeField, Header("回転時間")]
    private float ROT_TIME = 1.0f;

    /// <summary>
    /// 消える時間
    /// </summary>
    [SerializeField, Header("消える時間")]
    private float HIDE_TIME = 1.0f;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // 親の初期化
        base.Init();

        // 無効な場合
        if (!enabled)
        {
            // When the component is disabled after the base setup, no tween or coroutine is
            // started.
            return;
        }

        for (int i = 0; i < textList.Length; i++)
        {
            iTween.Init(textList[i].gameObject);
        }

        // コルーチン開始
        StartCoroutine(_TextAnimation());
    }

    /// <summary>
    /// 文字のアニメーション
    /// </summary>
    private IEnumerator _TextAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        // The background effect starts at 0.1 s, and the letters begin 0.2 s after it.
        backEffect.Play();

        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < textList.Length; i++)
        {
            iTween.ColorTo(
                textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.white, iTween.PARAM_LIST.TIME, APPEAR_TIME * 0.5f, iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i));
        }

        for (int i = 0; i < textList.Length; i++)
        {
            // Each letter drops to y -1.9 and turns to 1800 degrees on Y (five turns), delayed by
            // APPEAR_INTERVAL times its index.
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -1.9f,
                iTween.PARAM_LIST.TIME, APPEAR_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));

            iTween.RotateTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, 1800,
                iTween.PARAM_LIST.TIME, ROT_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        }

        // The bursts begin 0.2 s into the letter animation with the defaults, without waiting for
        // the letters to land.
        yield return new WaitForSeconds(APPEAR_TIME * 0.2f);

        // 順番に実行
        for(int i = 0; i < textEffectList.Length; i++)
        {
            // Each burst is followed by an APPEAR_INTERVAL wait; for example, four entries take
            // 0.8 s in all.
            textEffectList[i].Play();

            // インターバル分待つ
            yield return new WaitForSeconds(APPEAR_INTERVAL);
        }

        // 少し待つ
        yield return new WaitForSeconds(0.2f);

        // The voice and the light effects start together once the last burst has been followed by
        // a further 0.2 s.
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.POINT_9);

        lightEffect.Play();
        lightEffect2.Play();

        // The wait is derived from the light effect's constant start lifetime; for example, a 2.0
        // s lifetime gives a 1.6 s wait before the letters fade.
        yield return new WaitForSeconds(lightEffect.main.startLifetime.constant * 0.8f);

        for (int i = 0; i < textList.Length; i++)
        {
            iTween.ColorTo(
                textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, HIDE_TIME));
        }
    }
}
