/*
 * Plays a timed sequence of particles, letter and arrow tweens, and the perfect voice, all driven
 * by one coroutine that Init starts. Init also spawns the "PointTenEffect" prefab beside this
 * object and waits out that prefab's reported effect time before anything of its own appears. The
 * letters spin in and pulse one after another, and then the whole text group swells and fades
 * together with the arrows. The public Play and End methods start single effects or destroy the
 * object, and are separate from the coroutine's timeline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技名：パーフェクトクラス
/// </summary>
public class PerfectEffect : ThrowResultEffect
{
    /// <summary>
    /// 光エフェクト1
    /// </summary>
    public ParticleSystem lightEffect;

    /// <summary>
    /// 光エフェクト2
    /// </summary>
    public ParticleSystem lightEffect2;

    /// <summary>
    /// 光エフェクト3
    /// </summary>
    public ParticleSystem lightEffect3;

    /// <summary>
    /// 光エフェクト4
    /// </summary>
    public ParticleSystem lightEffect4;

    /// <summary>
    /// 文字の背景エフェクト
    /// </summary>
    public ParticleSystem[] textEffect;

    /// <summary>
    /// 文字アンカー
    /// </summary>
    [SerializeField, Header("文字アンカー")]
    private GameObject textAnchor;

    /// <summary>
    /// 文字リスト
    /// </summary>
    [SerializeField, Header("文字リスト")]
    private SpriteRenderer[] textList;

    /// <summary>
    /// stikeEffect の持続時間
    /// </summary>
    private float strikeEffectTime;

    /// <summary>
    /// 紙吹雪
    /// </summary>
    [SerializeField, Header("紙吹雪")]
    private ParticleSystem[] confetti;

    /// <summary>
    /// クラッカー
    /// </summary>
    [SerializeField, Header("クラッカー")]
    private ParticleSystem cracker;

    /// <summary>
    /// 矢リスト
    /// </summary>
    [SerializeField, Header("矢リスト")]
    private SpriteRenderer[] arrowList;

    /// <summary>
    /// 出現時間
    /// </summary>
    [SerializeField, Header("出現時間")]
    private float APPEAR_TIME = 1.0f;

    /// <summary>
    /// 拡大スケール
    /// </summary>
    [SerializeField, Header("拡大スケール")]
    private float EXPAND_SCALE = 1.5f;

    /// <summary>
    /// 拡大時間
    /// </summary>
    [SerializeField, Header("拡大時間")]
    private float EXPAND_TIME = 1.0f;

    /// <summary>
    /// 拡大インターバル時間
    /// </summary>
    [SerializeField, Header("拡大インターバル時間")]
    private float EXPAND_INTERVAL = 0.2f;

    /// <summary>
    /// 待ち時間
    /// </summary>
    [SerializeField, Header("待ち時間")]
    private float WAIT_TIME = 0.5f;

    /// <summary>
    /// 全体拡大スケール
    /// </summary>
    [SerializeField, Header("全体拡大スケール")]
    private float ALL_EXPAND_SCALE = 1.5f;

    /// <summary>
    /// 全体拡大時間
    /// </summary>
    [SerializeField, Header("全体拡大時間")]
    private float ALL_EXPAND_TIME = 1.0f;

    /// <summary>
    /// 移動時間
    /// </summary>
    [SerializeField, Header("移動時間")]
    private float ARROW_MOVE_TIME = 0.5f;

    /// <summary>
    /// 移動インターバル時間
    /// </summary>
    [SerializeField, Header("移動インターバル時間")]
    private float ARROW_MOVE_INTERVAL = 0.2f;

    /// <summary>
    /// 待ち時間
    /// </summary>
    [SerializeField, Header("待ち時間")]
    private float ARROW_STAY_TIME = 0.5f;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        // 親の初期化
        base.Init();

        // 無効な場合
        if (!enabled)
        {
            // When the component is disabled after the base setup, neither the spawned prefab nor
            // the coroutine is started.
            return;
        }

        for(int i = 0; i < textList.Length; i++)
        {
            // Prepares each letter object for iTween before any tween on it is queued.
            iTween.Init(textList[i].gameObject);
        }

        // TENエフェクト開始
        GameObject obj = Instantiate(Resources.Load("PointTenEffect"), transform.position, Quaternion.identity, transform.parent) as GameObject;
        // Reads the spawned prefab's effect length; the coroutine's first wait depends on it, so
        // this must run before StartCoroutine.
        strikeEffectTime = obj.GetComponent<ThrowResultEffect>().GetEffectTime();

        // コルーチン開始
        StartCoroutine(_TextAnimation());
    }

    /// <summary>
    /// 文字のアニメーション
    /// </summary>
    private IEnumerator _TextAnimation()
    {
        // Starts half a second after the spawned effect's duration; for example, a 2.0 s effect
        // means the voice and confetti begin at 2.5 s.
        yield return new WaitForSeconds(strikeEffectTime + 0.5f);
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.PERFECT);

        for (int i = 0; i < confetti.Length; i++)
        {
            confetti[i].Play();
        }

        cracker.Play();
        lightEffect.Play();
        // Spins the whole text anchor to -1080 degrees on Z (three full turns) over APPEAR_TIME
        // while the letters fade to opaque.
        iTween.RotateTo(textAnchor, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL,true,
            iTween.PARAM_LIST.Z,-1080,
            iTween.PARAM_LIST.TIME, APPEAR_TIME));

        for (int i = 0; i < textList.Length; i++)
        {
            iTween.ColorTo(
                textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1), iTween.PARAM_LIST.TIME, APPEAR_TIME));
        }

        // Waits until the spin and fade-in are complete before the letter effects, arrows and
        // pulses start.
        yield return new WaitForSeconds(APPEAR_TIME);

        for(int i = 0; i < textEffect.Length; i++)
        {
            textEffect[i].Play();
        }

        // Arrows are staggered by ARROW_MOVE_INTERVAL; with the defaults, arrow 1 fades in from
        // 0.2 s to 0.45 s and slides to local y -2.8 by 0.7 s.
        for(int i = 0; i < arrowList.Length; i++)
        {
            iTween.ColorTo(
            arrowList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, Color.white, iTween.PARAM_LIST.TIME, ARROW_MOVE_TIME * 0.5f, iTween.PARAM_LIST.DELAY, ARROW_MOVE_INTERVAL * i));

            iTween.MoveTo(arrowList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -2.8f,
                iTween.PARAM_LIST.TIME, ARROW_MOVE_TIME,
                iTween.PARAM_LIST.DELAY, ARROW_MOVE_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        }

        // 各文字拡大縮小
        for (int i = 0; i < textList.Length; i++)
        {
            // Each letter grows to EXPAND_SCALE in half of EXPAND_TIME, staggered per index; with
            // the defaults, letter 2 grows from 0.4 s to 0.9 s.
            iTween.ScaleTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, EXPAND_SCALE,
                iTween.PARAM_LIST.Y, EXPAND_SCALE,
                iTween.PARAM_LIST.TIME, EXPAND_TIME * 0.5f,
                iTween.PARAM_LIST.DELAY, EXPAND_INTERVAL * i));
        }

        // 各文字拡大縮小
        for (int i = 0; i < textList.Length; i++)
        {
            // The shrink back to scale 1 is queued with an extra half-EXPAND_TIME delay so that it
            // follows the grow; letter 2 shrinks from 0.9 s to 1.4 s.
            iTween.ScaleTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, 1,
                iTween.PARAM_LIST.Y, 1,
                iTween.PARAM_LIST.TIME, EXPAND_TIME * 0.5f, 
                iTween.PARAM_LIST.DELAY, EXPAND_TIME * 0.5f + EXPAND_INTERVAL * i));
        }

        // With the defaults this pause is 1.0 + 0.2 + 0.5 = 1.7 s, after which the whole group is
        // scaled.
        yield return new WaitForSeconds(EXPAND_TIME + EXPAND_INTERVAL + WAIT_TIME);
        // Scales the anchor, and with it every letter, to ALL_EXPAND_SCALE over the first half of
        // ALL_EXPAND_TIME.
        iTween.ScaleTo(textAnchor, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, ALL_EXPAND_SCALE,
                iTween.PARAM_LIST.Y, ALL_EXPAND_SCALE,
                iTween.PARAM_LIST.TIME, ALL_EXPAND_TIME * 0.5f));

        lightEffect2.Play();
        lightEffect3.Play();
        lightEffect4.Play();

        // Waits for the grow to finish so that the shrink below does not start while the anchor is
        // still growing.
        yield return new WaitForSeconds(ALL_EXPAND_TIME * 0.5f);
        iTween.ScaleTo(textAnchor, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, 1,
                iTween.PARAM_LIST.Y, 1,
                iTween.PARAM_LIST.TIME, ALL_EXPAND_TIME * 0.5f));

        // Letters and arrows fade to transparent over the same half-duration as the shrink, so
        // everything vanishes as it returns to scale 1.
        for (int i = 0; i < textList.Length; i++)
        {
            iTween.ColorTo(
                textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, ALL_EXPAND_TIME * 0.5f));
        }

        for(int i = 0; i < arrowList.Length; i++)
        {
            iTween.ColorTo( arrowList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, ALL_EXPAND_TIME * 0.5f));
        }
    }

    /// <summary>
    /// 光エフェクトの開始
    /// </summary>
    public void PlayLightEffect()
    {
        lightEffect.Play();
    }

    /// <summary>
    /// 光エフェクトの開始2
    /// </summary>
    public void PlayLightEffect2()
    {
        lightEffect2.Play();
        lightEffect3.Play();
        lightEffect4.Play();
    }

    /// <summary>
    /// 左エフェクトの開始
    /// </summary>
    public void PlayLeftEffect()
    {
    }

    /// <summary>
    /// 左エフェクトの停止
    /// </summary>
    public void StopLeftEffect()
    {
    }

    /// <summary>
    /// 文字のエフェクトの開始1
    /// </summary>
    public void PlayTextEffect1()
    {
        // The seven PlayTextEffect methods index textEffect directly, so textEffect needs at least
        // seven entries or the call throws.
        textEffect[0].Play();
    }

    /// <summary>
    /// 文字のエフェクトの開始2
    /// </summary>
    public void PlayTextEffect2()
    {
        textEffect[1].Play();
    }

    /// <summary>
    /// 文字のエフェクトの開始3
    /// </summary>
    public void PlayTextEffect3()
    {
        textEffect[2].Play();
    }

    /// <summary>
    /// 文字のエフェクトの開始4
    /// </summary>
    public void PlayTextEffect4()
    {
        textEffect[3].Play();
    }

    /// <summary>
    /// 文字のエフェクトの開始5
    /// </summary>
    public void PlayTextEffect5()
    {
        textEffect[4].Play();
    }

    /// <summary>
    /// 文字のエフェクトの開始6
    /// </summary>
    public void PlayTextEffect6()
    {
        textEffect[5].Play();
    }

    /// <summary>
    /// 文字のエフェクトの開始7
    /// </summary>
    public void PlayTextEffect7()
    {
        textEffect[6].Play();
    }

    /// <summary>
    /// エフェクトの終了
    /// </summary>
    public void EndEffect()
    {
        // Destroys the whole GameObject, ending every particle and tween on it.
        Destroy(gameObject);
    }

    /// <summary>
    /// 声サウンド再生
    /// </summary>
    public void PlayVoiceSound()
    {
    }

    /// <summary>
    /// 歓声サウンド再生
    /// </summary>
    public void PlayAudienceSound()
    {
    }

    /// <summary>
    /// SE1サウンド再生
    /// </summary>
    public void PlaySE1Sound()
    {
    }

    /// <summary>
    /// 拍手サウンド再生
    /// </summary>
    public void PlayApplauseSound()
    {
    }
}
