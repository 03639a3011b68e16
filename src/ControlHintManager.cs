/*
 * Animates a finger sprite that hints at a toss gesture. Update drives a state machine each frame:
 * the finger fades in while shrinking from 1.25 to 1.0 scale, slides between two anchors, then
 * fades out while growing, and the cycle loops after a pause. ShowTossHint starts the loop,
 * StopTossHint fades it out from wherever it is, and HideTossHint cuts it instantly.
 * tossHintDelayTime is a pause that blocks progress, and tossHintTime is the elapsed time within
 * the current state.
 */
using UnityEngine;

/// <summary>
/// ヒント演出クラスの話
/// </summary>
public class ControlHintManager : MonoBehaviour
{
    /*--------------------------------------------------
	* const
	*--------------------------------------------------*/

    /* enum.
	---------------------------------------------------*/
    public enum TossHintState
    {
        /// <summary>
        /// NONE does nothing each frame; STOP is a one-shot fade-out that ends in NONE instead of
        /// looping back.
        /// </summary>
        NONE,
        FADE_IN,
        MOVE,
        FADE_OUT,
        STOP
    }

    /*--------------------------------------------------
	* val
	*--------------------------------------------------*/

    /* シリアライズ.
	---------------------------------------------------*/
    TossHintState tossHintState = TossHintState.NONE;
    [SerializeField]
    [Header("一本指")]
    tk2dSpriteController singleFinger = null;
    /// <summary>
    /// Index 0 is the start point and index 1 the end point of the slide, so at least two anchors
    /// are needed.
    /// </summary>
    [SerializeField]
    [Header("トスヒント移動アンカー")]
    Transform[] tossHintMoveAnchors = null;

    /* 入力系.
	---------------------------------------------------*/
    private float tossHintTime = 0f;
    private float tossHintDelayTime = 0f;
    /// <summary>
    /// During fade-in, scale is 1 + 0.25 × (1 − timePer): 1.25 at timePer 0 and 1.0 at timePer 1.
    /// </summary>
    private float tossHintExpandChangeScale = 0.25f;
    private float tossHintFadeTime = 0.5f;
    private float tossHintMoveTime = 1.5f;
    private Vector3 singleFingerLocalPosDef;
    private float timePer = 0f;

    /*--------------------------------------------------
	* func
	*--------------------------------------------------*/
    /// <summary>
    /// ゲームアップデート
    /// </summary>
    void Update ()
    {
        TossHintAnimation();
    }

    /// <summary>
    /// トスのヒント演出
    /// </summary>
    void TossHintAnimation()
    {
        // The pause counts down every frame, even in NONE; while it is positive, tossHintTime does
        // not grow and no state advances.
        tossHintDelayTime -= Time.deltaTime;
        if (tossHintDelayTime > 0f) return;

        // tossHintTime can start negative; after ShowTossHint sets −1.5, FADE_IN takes 1.5 s to
        // reach timePer 0, then 0.5 s more to reach full alpha.
        tossHintTime += Time.deltaTime;

        switch (tossHintState)
        {
            case TossHintState.NONE:
                // なにもなし
                break;
            case TossHintState.FADE_IN:
                // フェードイン
                timePer = Mathf.Min(tossHintTime / tossHintFadeTime, 1.0f);
                singleFinger.ColorA = timePer;
                singleFinger.transform.SetLocalScale(
                    1.0f + tossHintExpandChangeScale * (1f - timePer),
                    1.0f + tossHintExpandChangeScale * (1f - timePer),
                    singleFinger.transform.localScale.z
                    );

                if (tossHintTime >= tossHintFadeTime)
                {
                    tossHintTime = 0f;
                    // FADE_IN leads to MOVE after a 0.5 s pause.
                    tossHintState = TossHintState.MOVE;
                    tossHintDelayTime = 0.5f;
                }
                break;
            case TossHintState.MOVE:
                // 移動
                timePer = Mathf.Min(tossHintTime / tossHintMoveTime, 1.0f);
                // Linear slide from anchor 0 to anchor 1 over tossHintMoveTime (1.5 s).
                singleFinger.transform.localPosition = Vector3.Lerp(tossHintMoveAnchors[0].localPosition, tossHintMoveAnchors[1].localPosition, timePer);
                

                if (tossHintTime >= tossHintMoveTime)
                {
                    tossHintTime = 0f;
                    tossHintDelayTime = 0.2f;
                    // MOVE leads to FADE_OUT after a 0.2 s pause.
                    tossHintState = TossHintState.FADE_OUT;
                }
                break;
            case TossHintState.FADE_OUT:
                // フェードアウト
                timePer = Mathf.Min(tossHintTime / tossHintFadeTime, 1.0f);
                singleFinger.ColorA = 1.0f - timePer;
                singleFinger.transform.SetLocalScale(
                    1.0f + tossHintExpandChangeScale * timePer,
                    1.0f + tossHintExpandChangeScale * timePer,
                    singleFinger.transform.localScale.z
                    );

                if (tossHintTime >= tossHintFadeTime)
                {
                    tossHintTime = 0f;
                    // Moving the finger back while it is invisible makes the next fade-in appear
                    // at the start anchor; a 1.0 s pause then separates the loops.
                    singleFinger.transform.localPosition = tossHintMoveAnchors[0].localPosition;
                    tossHintState = TossHintState.FADE_IN;
                    tossHintDelayTime = 1.0f;
                }
                break;
            case TossHintState.STOP:
                // 停止
                timePer = Mathf.Min(tossHintTime / tossHintFadeTime, 1.0f);
                singleFinger.ColorA = 1.0f - timePer;
                singleFinger.transform.SetLocalScale(
                    1.0f + tossHintExpandChangeScale * timePer,
                    1.0f + tossHintExpandChangeScale * timePer,
                    singleFinger.transform.localScale.z
                    );

                if (tossHintTime >= tossHintFadeTime)
                {
                    tossHintTime = 0f;
                    tossHintState = TossHintState.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// トスするときのヒント表示
    /// </summary>
    public void ShowTossHint()
    {
        tossHintTime = -1.5f;
        tossHintDelayTime = 0f;
        // Placing the finger at the start with alpha 0 before entering FADE_IN avoids a frame at a
        // stale position or alpha.
        singleFinger.transform.localPosition = tossHintMoveAnchors[0].localPosition;
        singleFinger.ColorA = 0f;
        tossHintState = TossHintState.FADE_IN;
    }

    /// <summary>
    /// トスのヒント停止
    /// </summary>
    public void StopTossHint()
    {
        // Returning here while idle or already stopping leaves any fade in progress untouched.
        if (tossHintState == TossHintState.NONE || tossHintState == TossHintState.STOP) return;
        
        switch(tossHintState){
            case TossHintState.FADE_IN:
                // Alpha is reused as the starting time: alpha 0.4 sets tossHintTime to 0.4, so
                // STOP starts at alpha 1 − 0.4/0.5 = 0.2 and finishes in 0.1 s.
                tossHintTime = singleFinger.ColorA;
                break;
            case TossHintState.MOVE:
                // The finger is fully visible while moving, so STOP fades from alpha 1 over the
                // full 0.5 s.
                tossHintTime = 0f;
                break;
            case TossHintState.FADE_OUT:
                // For example, alpha 0.6 sets tossHintTime to 0.4, so STOP resumes at alpha 0.2.
                tossHintTime = 1.0f - singleFinger.ColorA;
                break;
        }

        // tossHintDelayTime is not cleared, so any pending pause still delays the stop fade.
        tossHintState = TossHintState.STOP;
    }

    /// <summary>
    /// トスのヒント緊急非表示
    /// </summary>
    public void HideTossHint()
    {
        // Position, scale and timers are left as they are; ShowTossHint resets them on the next
        // start.
        singleFinger.ColorA = 0f;
        tossHintState = TossHintState.NONE;
    }
}
