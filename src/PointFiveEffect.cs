/*
 * Animates a row of letter sprites from a coroutine started by Init and plays the point-five voice
 * partway through. Each letter fades in, drops to a fixed local height and spins two turns, with
 * staggered starts. After a pause, all the letters fall further and fade out together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// POINT5クラス
/// </summary>
public class PointFiveEffect : ThrowResultEffect
{
    /// <summary>
    /// 文字リスト
    /// </summary>
    [SerializeField, Header("文字リスト")]
    private SpriteRenderer[] textList;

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
    /// 表示停止時間
    /// </summary>
    [SerializeField, Header("表示停止時間")]
    private float STOP_TIME = 0.5f;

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
        // A short 0.3 s lead-in comes before the first letter moves.
        yield return new WaitForSeconds(0.3f);

        // Letters start APPEAR_INTERVAL apart; with the defaults, letter 3 starts at 0.6 s and
        // reaches y -1.9 by 1.6 s, turning 720 degrees on Y over ROT_TIME.
        for (int i = 0; i < textList.Length; i++)
        {
            iTween.ColorTo(
                textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.white, iTween.PARAM_LIST.TIME, APPEAR_TIME * 0.5f, iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i));

            iTween.MoveTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -1.9f,
                iTween.PARAM_LIST.TIME, APPEAR_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));

            iTween.RotateTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, 720,
                iTween.PARAM_LIST.TIME, ROT_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        }

        // The voice is timed to 80% of APPEAR_TIME, which is 0.8 s with the defaults, so it comes
        // before the first letter has settled.
        yield return new WaitForSeconds(APPEAR_TIME * 0.8f);
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.POINT_5);

        // This wait completes APPEAR_TIME and adds STOP_TIME, so the letters start to leave 1.5 s
        // after they began with the defaults.
        yield return new WaitForSeconds(APPEAR_TIME * 0.2f + STOP_TIME);

        for (int i = 0; i < textList.Length; i++)
        {
            iTween.ColorTo(
                textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, HIDE_TIME));

            // All the letters now move together to y -5 while fading out over HIDE_TIME, with no
            // per-letter stagger.
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, -5,
                iTween.PARAM_LIST.TIME, HIDE_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));
        }
    }
}
