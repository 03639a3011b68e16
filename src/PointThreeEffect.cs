/*
 * Plays the result animation for a three-point throw. Init prepares each letter sprite and starts
 * a coroutine that drops the letters in one after another while fading them to ColorPalet.white.
 * The coroutine then plays the three-point voice, holds briefly, and moves the letters down while
 * fading them out. No particles or rotation are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 3点の演出
/// </summary>
public class PointThreeEffect : ThrowResultEffect
{
    [SerializeField, Header("文字リスト")]
    private SpriteRenderer[] textList = null;

    [SerializeField, Header("出現時間")]
    private float APPEAR_TIME = 1.0f;
    [SerializeField, Header("出現インターバル時間")]
    private float APPEAR_INTERVAL = 0.2f;
    [SerializeField, Header("表示停止時間")]
    private float STOP_TIME = 0.25f;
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
        // base.Init always runs; a disabled component starts no tweens or coroutine.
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
            // Each letter's drop to local y -1.9 and its fade-in both wait APPEAR_INTERVAL·i,
            // while the fade takes half as long as the drop.
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -1.9f,
                iTween.PARAM_LIST.TIME, APPEAR_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
            ));
        }

        //文字移動
        yield return new WaitForSeconds(APPEAR_TIME * 0.8f);
        // With defaults the voice plays 0.8 s after the tweens are queued, which is 1.1 s after
        // Init.
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.POINT_3, false);

        //表示停止
        yield return new WaitForSeconds(APPEAR_TIME * 0.2f + STOP_TIME);
        
        //----- 文字消滅 -----

        for (int i = 0; i < textList.Length; i++) {
            iTween.ColorTo(textList[i].gameObject, iTween.Hash(
               iTween.PARAM_LIST.COLOR, new Color(1.0f, 1.0f, 1.0f, 0.0F),
               iTween.PARAM_LIST.TIME, HIDE_TIME
           ));
            // The drop to local y -5 takes only HIDE_TIME·0.5, so the letters get there while they
            // are still only half faded.
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -5,
                iTween.PARAM_LIST.TIME, HIDE_TIME * 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
            ));
        }
    }
}
