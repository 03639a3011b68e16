/*
 * Shows queued messages one at a time over a background sprite. ShowToast appends to mTextList,
 * and Update fades each message in to FADE_ALPHA over FADE_TIME, holds it for FADE_INTERVAL, fades
 * it out, then drops it and shows the next.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Toast表示（画面上に一瞬だけテキスト表示）
/// </summary>

public class ToastManager : SingletonCustom<ToastManager>{
    //フェードの種類
    private enum FADE_STATE
    {
        IN = 0,
        OUT,
    }
    private FADE_STATE mFadeState;

    public float FADE_TIME;
    public float FADE_ALPHA;
    public float FADE_INTERVAL;
    public SpriteRenderer mBackFade;
    public TextMesh mToastText;

    private Color mColor;
    private List<string> mTextList;
    private float mFadeTime;
    private float mIntervalTime;

    void Awake()
    {
        mTextList = new List<string>();
        mColor = mBackFade.color;
        mIntervalTime = 0.0f;
    }

    void Update()
    {
        // While the interval timer is positive Update returns early, which makes the hold between
        // fading in and fading out.
        mIntervalTime -= Time.deltaTime;

        //表示する文字がない場合及びインターバル中は何もしない
        if(mTextList.Count <= 0 || mIntervalTime > 0.0f)
            return;

        mFadeTime += Time.deltaTime;
        switch(mFadeState)
        {
            case FADE_STATE.IN:
                mColor.a = (mFadeTime / FADE_TIME) * FADE_ALPHA;
                if (mFadeTime >= FADE_TIME)
                {
                    mFadeTime = 0.0f;
                    mColor.a = FADE_ALPHA;
                    mFadeState = FADE_STATE.OUT;
                    mIntervalTime = FADE_INTERVAL;
                }

                break;

            case FADE_STATE.OUT:
                mColor.a = (1.0f - (mFadeTime / FADE_TIME)) * FADE_ALPHA;
                if (mFadeTime >= FADE_TIME)
                {
                    mFadeTime = 0.0f;
                    mColor.a = 0.0f;

                    // If the queue is now empty the state stays OUT; ShowToast sets IN again for
                    // the next message.
                    mTextList.RemoveAt(0);

                    if (mTextList.Count > 0)
                    {
                        mFadeState = FADE_STATE.IN;
                        mToastText.text = mTextList[0];
                    }

                }

               break;
            default:
                break;


        }
        mBackFade.color = mColor;
        // The text takes the background colour with alpha divided by FADE_ALPHA, so it is fully
        // opaque when the background reaches FADE_ALPHA; for example, 0.25 over 0.5 gives 0.5.
        mColor.a /= FADE_ALPHA;
        mToastText.color = mColor;
    }

    /// <summary>
    /// トーストを表示
    /// </summary>
    /// <param name="_text">表示テキスト</param>
    public  void ShowToast(string _text)
    {
        //表示させる文字が何もなかった場合、表示を始める
        if (mTextList.Count <= 0)
        {
            // Only an empty queue starts a message at once; otherwise it waits its turn.
            mToastText.text = _text;
            mFadeState = FADE_STATE.IN;
        }

        mTextList.Add(_text);
    }

}
