/*
 * Plays the result animation for a ten-point throw. Init prepares the letter sprites and starts
 * one coroutine that slides the letters and the great sprite in and picks a praise voice from how
 * many of this turn's shots scored ten. The coroutine then plays text particles one by one, sends
 * the arrow sprite upward, spins the second letter, and fires the background and light particles.
 * After a hold it fades the letters and the great sprite out and finishes with the star particles.
 * Scores come from ScoreManager for MainPlayerManager's current member, and the shot count comes
 * from MainGameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 10点の演出
/// </summary>
public class PointTenEffect: ThrowResultEffect 
{
    [SerializeField, Header("文字リスト")]
    private SpriteRenderer[] textList = null;
    [SerializeField, Header("矢")]
    private SpriteRenderer arrow = null;
    [SerializeField, Header("おみごと")]
    private SpriteRenderer great = null;

    public ParticleSystem starEffect = null;
    public ParticleSystem starEffect2 = null;
    public ParticleSystem backEffect = null;
    public ParticleSystem backEffect2 = null;
    public ParticleSystem backEffect3 = null;
    public ParticleSystem lightEffect = null;
    public ParticleSystem rightEffect = null;
    public ParticleSystem rightEffect2 = null;

    /// <summary>
    /// Played in array order, one every APPEAR_INTERVAL seconds, which also delays everything after
    /// them in the coroutine.
    /// </summary>
    public ParticleSystem[] textEffectList = null;

    //表示時間
    [SerializeField, Header("出現時間")]
    private float APPEAR_TIME = 1.0f;
    [SerializeField, Header("出現インターバル時間")]
    private float APPEAR_INTERVAL = 0.2f;
    [SerializeField, Header("矢出現時間")]
    private float BALL_APPEAR_TIME = 0.2f;
    [SerializeField, Header("矢移動時間")]
    private float BALL_MOVE_TIME = 2.0f;
    [SerializeField, Header("回転時間")]
    private float ROT_TIME = 1.0f;
    [SerializeField, Header("回転インターバル時間")]
    private float ROT_INTERVAL = 0.2f;
    [SerializeField, Header("表示時間")]
    private float SHOW_TIME = 1.0f;
    [SerializeField, Header("消える時間")]
    private float HIDE_TIME = 1.0f;

    //===== 公開関数 =====

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        base.Init();
        // base.Init runs in every case; a disabled component starts no tweens or coroutine.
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
        yield return new WaitForSeconds(0.1f);

        //----- 流れてくる -----

        for (int i = 0; i < textList.Length; i++) {
            // Letter i starts moving to local y 0 after APPEAR_INTERVAL·i seconds, e.g. 0, 0.2,
            // 0.4 s with defaults, and the color tweens below use the same delays.
            iTween.MoveTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, 0,
                iTween.PARAM_LIST.TIME, APPEAR_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i
            ));
        }

        //----- 文字色 -----
        for (int i = 0; i < textList.Length; i++) {
            //色
            iTween.ColorTo(textList[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.COLOR, ColorPalet.white,
                iTween.PARAM_LIST.TIME, APPEAR_TIME,
                iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i
            ));
        }

        //おみごと
        iTween.ColorTo(great.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, ColorPalet.white,
            iTween.PARAM_LIST.TIME, APPEAR_TIME
        ));

        //----- 文字出現 -----

        yield return new WaitForSeconds(APPEAR_TIME*0.8f);
        // Counts the current member's shots whose first score entry is exactly 10; frameList is
        // indexed from 0 up to shotNum - 1, so it needs at least shotNum entries.
        ScoreManager.ScoreData scoreData = SingletonCustom<ScoreManager>.Instance.GetScoreData(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);
        int shotNum = SingletonCustom<MainGameManager>.Instance.ShotNum;
        int tenNum = 0;
        for(int i = 0; i < shotNum;i++)
        {
            if(scoreData.frameList[i].GetScore(0) == 10)
            {
                tenNum++;
            }
        }

        // WELLDONE_0 is the fallback tier. A shot count of 2 needs both tens for WELLDONE_1. A
        // count of 4 needs all four for WELLDONE_2, or two to three for WELLDONE_1. Any other
        // count uses seven or more and four to six. Example: 4 shots with 3 tens gives WELLDONE_1.
        AudioManager.VOICE_BOY_INDEX voiceIdx = AudioManager.VOICE_BOY_INDEX.WELLDONE_0;
        switch(shotNum)
        {
            //--- 2球 ---
            case 2:
                {
                    if( tenNum > 1)
                    {
                        voiceIdx = AudioManager.VOICE_BOY_INDEX.WELLDONE_1;
                    }
                }
                break;
            //--- 4球 ---
            case 4:
                {
                    if( tenNum > 3)
                    {
                        voiceIdx = AudioManager.VOICE_BOY_INDEX.WELLDONE_2;
                    }else if( tenNum > 1)
                    {
                        voiceIdx = AudioManager.VOICE_BOY_INDEX.WELLDONE_1;
                    }
                }
                break;
            //--- 8球 ---
            default:
                {
                    if (tenNum > 6)
                    {
                        voiceIdx = AudioManager.VOICE_BOY_INDEX.WELLDONE_2;
                    }
                    else if (tenNum > 3)
                    {
                        voiceIdx = AudioManager.VOICE_BOY_INDEX.WELLDONE_1;
                    }
                }
                break;
        }

        //バトルステージならSE
        if (GameSaveData.IsStageOpenBattleFlag())
        {
            if (SingletonCustom<AudioManager>.Instance.IsVoiceFlg())
            {
                if (voiceIdx == AudioManager.VOICE_BOY_INDEX.WELLDONE_2)
                {
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TEST_WELLDONE_2);
                }
                else if (voiceIdx == AudioManager.VOICE_BOY_INDEX.WELLDONE_1)
                {
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TEST_WELLDONE_1);
                }
                else
                {
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TEST_WELLDONE_0);
                }
            }
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(voiceIdx, false);
        }

        for (int i = 0; i < textEffectList.Length; i++) {
            textEffectList[i].Play();
            yield return new WaitForSeconds(APPEAR_INTERVAL);
        }

        // The arrow rises to local y 5 at constant speed over BALL_MOVE_TIME.
        iTween.MoveTo(arrow.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.Y, 5f,
            iTween.PARAM_LIST.TIME, BALL_MOVE_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
        ));
        //カメラの位置によっては矢印と重なるので修正
        if (arrow.transform.position.y >= 0.0f)
        {
            arrow.transform.SetLocalPositionZ( 1.0f );
        }
        iTween.ColorTo(arrow.gameObject, iTween.Hash(
           iTween.PARAM_LIST.COLOR, ColorPalet.white,
           iTween.PARAM_LIST.TIME, BALL_APPEAR_TIME,
            iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.linear
       ));
        // A delay of BALL_MOVE_TIME - BALL_APPEAR_TIME (2.0 - 0.2 = 1.8 s by default) makes the
        // fade-out end exactly when the rise ends, after the 0.2 s fade-in.
        iTween.ColorTo(arrow.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(1.0f, 1.0f, 1.0f, 0.0f),
            iTween.PARAM_LIST.TIME, BALL_APPEAR_TIME,
            iTween.PARAM_LIST.DELAY, BALL_MOVE_TIME - BALL_APPEAR_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
        ));

        // Stops whatever appear tweens are still running on the letters, so they keep their
        // current position and color before the spin.
        for (int i = 0; i < textList.Length; i++) {
            iTween.Stop(textList[i].gameObject);
        }
        // Only textList[1] spins, three full turns (1080°) about local X, starting ROT_INTERVAL
        // later; textList needs at least two entries.
        iTween.RotateTo(textList[1].gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 360.0f*3.0f,
            iTween.PARAM_LIST.TIME, ROT_TIME,
            iTween.PARAM_LIST.DELAY, ROT_INTERVAL * 1.0f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
        ));

        backEffect.Play();
        backEffect2.Play();
        backEffect3.Play();

        lightEffect.Play();
        rightEffect.Play();
        rightEffect2.Play();

        // With defaults this holds 2.0 s, while the spin ends 1.2 s after it was queued.
        yield return new WaitForSeconds(ROT_TIME + SHOW_TIME);

        //----- 文字消滅 -----
        for (int i = 0; i < textList.Length; i++) {
            // The letters fade over HIDE_TIME; the great sprite below fades over APPEAR_TIME
            // instead.
            iTween.ColorTo(textList[i].gameObject, iTween.Hash(
               iTween.PARAM_LIST.COLOR, new Color(1.0f, 1.0f, 1.0f, 0.0F),
               iTween.PARAM_LIST.TIME, HIDE_TIME
           ));
        }
        //おみごと
        iTween.ColorTo(great.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(1.0f,1.0f,1.0f,0.0f),
            iTween.PARAM_LIST.TIME, APPEAR_TIME
        ));
        // The star particles start as the fade-out begins, and the coroutine ends right away
        // without waiting for any tween.
        starEffect.Play();
        starEffect2.Play();
    }
}
