/*
 * Plays the result animation for a seven-point throw. Init prepares each letter sprite and starts
 * one coroutine. The coroutine drops the letters in one after another while they fade to
 * ColorPalet.white and spin. It then fires the star and background particles, plays the
 * seven-point voice, holds, and finally slides the letters down while fading them out. Each wait
 * in the coroutine is counted from when the previous step was queued, not from when its tweens
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 7点の演出
/// </summary>
public class PointSevenEffect : ThrowResultEffect
{
    [SerializeField, Header("文字リスト")]
    private SpriteRenderer[] textList = null;

    public ParticleSystem starEffect = null;
    public ParticleSystem backEffect = null;

    [SerializeField, Header("出現時間")]
    private float APPEAR_TIME = 1.0f;
    [SerializeField, Header("出現インターバル時間")]
    private float APPEAR_INTERVAL = 0.2f;
    [SerializeField, Header("表示停止時間")]
    private float STOP_TIME = 0.50f;
    [SerializeField, Header("回転時間")]
    private float ROT_TIME = 1.0f;
    [SerializeField, Header("消える時間")]
    private float HIDE_TIME = 1.0f;

    //===== 公開関数 =====

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        base.Init();
        // base.Init runs first in every case; when the component is disabled, no tween preparation
        // or animation starts.
        if (!enabled) {
            return;
        }

        //----- 表示 -----

        for (int i = 0; i < textList.Length; i++) {
            iTween.Init(textList[i].gameObject);
        }

        StartCoroutine(_TextAnimation());
    }

    //===== 非公開関数 =====
    /// <summary>
    /// 文字アニメーション
    /// </summary>
    /// <returns></returns>
    private IEnumerator _TextAnimation()
    {
        yield return new WaitForSeconds(0.3f);

        //----- 文字出現 -----

        for (int i = 0; i < textList.Length; i++) {
            //色
            iTween.ColorTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.COLOR, ColorPalet.white,
                iTween.PARAM_LIST.TIME, APPEAR_TIME * 0.5f,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i
            ));
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -1.9f,
                iTween.PARAM_LIST.TIME, APPEAR_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
            ));
            iTween.RotateTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, 720f,
                iTween.PARAM_LIST.TIME, ROT_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
            ));
        }

        //星出現
        yield return new WaitForSeconds(APPEAR_TIME * 0.6f);
        // With default values the particles start 0.6 s after the letter tweens are queued, which
        // is 0.9 s after Init.
        starEffect.Play();
        backEffect.Play();

        //文字移動
        yield return new WaitForSeconds(APPEAR_TIME * 0.2f);
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.POINT_7, false);

        //表示停止
        yield return new WaitForSeconds(APPEAR_TIME * 0.2f + STOP_TIME);

        //----- 文字消滅 -----

        for (int i = 0; i < textList.Length; i++) {
            // Hide tweens have no delay, so all letters fade to zero alpha and move to local y -5
            // together over HIDE_TIME.
            iTween.ColorTo(textList[i].gameObject, iTween.Hash(
               iTween.PARAM_LIST.COLOR, new Color(1.0f, 1.0f, 1.0f, 0.0F),
               iTween.PARAM_LIST.TIME, HIDE_TIME
           ));
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -5,
                iTween.PARAM_LIST.TIME, HIDE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
            ));
        }
    }
}
