/*
 * Scrolls a UI text to the left after a start delay and wraps it back to the right. It restarts
 * whenever the text string changes or the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomTextScroll : MonoBehaviour
{
    #region SerializeField
    [SerializeField, Header("タイトルテキスト")]
    private Text mText;                                    
    [SerializeField, Header("スクロール速度")]
    private float SCROLL_SPEED;                               //移動スピード
    [SerializeField, Header("初期遅延時間")]
    private float START_INTERVAL;                   //開始遅延時間
    #endregion

    #region プライベート変数
    //テキストの長さ
    private float mTextLength;
    //初期X座標
    private float mPosXDef;
    //開始ディレイ
    private float mStartInterval;
    private string mShowText;
    #endregion

    #region unity関数
    void Awake()
    {
        // The starting x is captured once; every reset returns to it.
        mPosXDef = mText.rectTransform.localPosition.x;
    }
    void OnEnable()
    {
        mStartInterval = START_INTERVAL;
        mShowText = mText.text;
        mText.rectTransform.localPosition = new Vector3(mPosXDef, 0,
                                                        mText.rectTransform.localPosition.z);
    }
    void Update()
    {
        // A changed string resets the position and delay and skips this frame's move.
        if (mShowText != mText.text)
        {
            mStartInterval = START_INTERVAL;
            mShowText = mText.text;
            mText.rectTransform.localPosition = new Vector3(mPosXDef, 0,
                                                            mText.rectTransform.localPosition.z);
            return;
        }
        //後半スクロール
        if (mStartInterval >= 0)
        {
            // The delay counts down until it goes negative, and only then does scrolling start.
            mStartInterval -= Time.deltaTime;
        }
        else
        {
            mText.rectTransform.Translate(-SCROLL_SPEED * Time.deltaTime, 0, 0);
            //初期位置からテキスト幅の1.2倍以上左へ移動したら右端へ戻す
            if (mText.rectTransform.localPosition.x - mPosXDef <= -mText.preferredWidth * 1.2f)
            {
                // Once the text has moved 1.2 preferred widths left of its start, e.g. 240 for a
                // width of 200, it jumps to an x equal to its rect width.
                mText.rectTransform.localPosition = new Vector3(mText.rectTransform.rect.width, 0,
                                                                mText.rectTransform.localPosition.z);
            }
        }
    }
    #endregion
}
