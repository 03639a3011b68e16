/*
 * Moves a scroll bar knob from touch input and converts the knob's position to a value from 0 to
 * 1. Each frame, Update reads the shared TouchManager. A touch-down on the knob or the background
 * starts a drag, and a background touch also jumps the knob to the touch point. While held, moves
 * reposition the knob clamped between the start and end anchors, and a touch-up ends the drag.
 * GetScrollValue and SetKnobValue convert between the knob's place and a ratio of the cached bar
 * length, which UpdateBarLength must refresh whenever the anchors move.
 */
using UnityEngine;

public class ScrollBarManager : MonoBehaviour {

    private float knobSize;

    [SerializeField, Header("スクロール開始アンカー")]
    private Transform scrollStartAnchor;
    [SerializeField, Header("スクロール終了アンカー")]
    private Transform scrollEndAnchor;
    [SerializeField, Header("つまみ")]
    private Transform knob;
    [SerializeField, Header("スクロール背景")]
    private Transform background;

    /// <summary>
    /// True from a touch-down on the knob or the background until the next touch-up.
    /// </summary>
    private bool isKnobTouch;
    /// <summary>
    /// True only on frames in which a held touch moved.
    /// </summary>
    private bool isKnobSlide;
    private float barLength;

    private void Awake()
    {
        isKnobTouch = false;
    }

    private void Start()
    {
        UpdateBarLength();
    }

    private void Update()
    {
        if (SingletonCustom<TouchManager>.Instance.CheckTouchDown())
        {
            if (SingletonCustom<TouchManager>.Instance.CheckHitObject(knob.gameObject))
            {
                isKnobTouch = true;
            }
            else if(SingletonCustom<TouchManager>.Instance.CheckHitObject(background.gameObject))
            {
                isKnobTouch = true;
                // X is clamped to [start, end] but Y to [end, start], so the clamp expects the
                // start anchor to lie left of and above the end anchor.
                knob.transform.SetPositionX(Mathf.Min(scrollEndAnchor.transform.position.x,Mathf.Max(scrollStartAnchor.transform.position.x, SingletonCustom<TouchManager>.Instance.GetTouchPos().x)));
                knob.transform.SetPositionY(Mathf.Min(scrollStartAnchor.transform.position.y, Mathf.Max(scrollEndAnchor.transform.position.y, SingletonCustom<TouchManager>.Instance.GetTouchPos().y)));
            }
        }

        // Checked before the drag block, so a released touch stops moving the knob in the same
        // frame.
        if (SingletonCustom<TouchManager>.Instance.CheckTouchUp())
        {
            isKnobTouch = false;
            isKnobSlide = false;
        }

        if (isKnobTouch)
        {
            if (SingletonCustom<TouchManager>.Instance.CheckTouchMove())
            {
                knob.transform.SetPositionX(Mathf.Min(scrollEndAnchor.transform.position.x, Mathf.Max(scrollStartAnchor.transform.position.x,SingletonCustom<TouchManager>.Instance.GetTouchPos().x)));
                knob.transform.SetPositionY(Mathf.Min(scrollStartAnchor.transform.position.y, Mathf.Max(scrollEndAnchor.transform.position.y, SingletonCustom<TouchManager>.Instance.GetTouchPos().y)));
                isKnobSlide = true;
            }
            else
            {
                isKnobSlide = false;
            }
        }
    }

    /// <summary>
    /// スクロールの値を返す
    /// </summary>
    /// <returns></returns>
    public float GetScrollValue()
    {
        // Divides the length from the start anchor to the knob by the cached bar length, dividing
        // by 1 instead when that length is zero. For example, 50 along a bar of 200 gives 0.25.
        return CalcManager.Length(scrollStartAnchor.transform.position, knob.transform.position) / (barLength == 0f ? 1f : barLength);
    }

    /// <summary>
    /// つまみの値を渡す
    /// </summary>
    /// <param name="_value"></param>
    public void SetKnobValue(float _value)
    {
        // Clamps the value to 0..1 so the knob never leaves the segment between the anchors. A
        // value of 0.5 places the knob halfway between them.
        if(_value > 1f)
        {
            _value = 1f;
        }
        else if(_value < 0f)
        {
            _value = 0;
        }
        knob.position = scrollStartAnchor.position + (scrollEndAnchor.position - scrollStartAnchor.position) * _value;
    }

    /// <summary>
    /// つまみがスライドしているかのフラグを返す
    /// </summary>
    /// <returns></returns>
    public bool GetIsKnobSlide()
    {
        return isKnobSlide;
    }

    /// <summary>
    /// つまみがタッチされているかのフラグを返す
    /// </summary>
    /// <returns></returns>
    public bool GetIsKnobTouch()
    {
        return isKnobTouch;
    }

    /// <summary>
    /// バーの長さを再計算
    /// </summary>
    public void UpdateBarLength()
    {
        // Runs once in Start. It must be called again if the anchors move, or GetScrollValue
        // divides by a stale length.
        barLength = CalcManager.Length(scrollEndAnchor.transform.position, scrollStartAnchor.transform.position);
    }
}
