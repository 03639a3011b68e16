using System;
using UnityEngine;

/// <summary>
/// Horizontal scroll of a content object (scrollObj) between local x 0 and the end anchor x (negative).
/// A drag that starts on the touch area moves the content with the touch; on release it snaps to the
/// nearest auto-scroll anchor (the pages), if any. ForcingMove scrolls to an anchor by itself. The
/// optional scroll bar follows the content, and the content follows the bar's knob while it is held.
/// </summary>
public class ScrollManager : MonoBehaviour
{
    [SerializeField, Header("スクロールオブジェクト")]
    private Transform scrollObj;
    [SerializeField, Header("タッチエリア")]
    private GameObject touchArea;
    [SerializeField, Header("スクロールバー")]
    private ScrollBarManager scrollBar;
    [SerializeField, Header("終端アンカー座標")]
    private Vector3 endAnchorPos;
    [SerializeField, Header("オートスクロールアンカー")]
    private Vector3[] autoScrollAnchor;
    [SerializeField, Header("オートスクロール時間")]
    private float autoScrollTime = 0.3f;

    // A drag shorter than this (in pixels) is a tap: buttons under it stay valid.
    private const float MOVE_START_LENGTH = 10f;

    private bool isDisable;
    private bool isDrag;
    private bool isMove;
    private bool isAutoScroll;
    private float dragStartObjX;
    private float dragStartTouchX;
    private float autoScrollStartX;
    private float autoScrollTargetX;
    private float autoScrollElapsed;
    private Action scrollStartCallBack;
    private Action scrollCompleteCallBack;

    void Update()
    {
        TouchManager touch = SingletonCustom<TouchManager>.Instance;
        // A scroll counts until the frame after it ends, so a release on a button over the content
        // is ignored whichever of the two updates first.
        if (!isDrag && !isAutoScroll)
        {
            isMove = false;
        }

        if (isDisable)
        {
            isDrag = false;
        }
        else if (scrollBar != null && scrollBar.gameObject.activeInHierarchy && scrollBar.GetIsKnobTouch())
        {
            isDrag = false;
            SetX(endAnchorPos.x * scrollBar.GetScrollValue());
        }
        else if (touch.CheckTouchDown() && touch.CheckHitObject(touchArea))
        {
            // A touch stops a running auto scroll; the content then follows the touch.
            isDrag = true;
            isAutoScroll = false;
            dragStartObjX = scrollObj.localPosition.x;
            dragStartTouchX = touch.GetTouchPos().x;
        }
        else if (isDrag && touch.TouchFlg(0))
        {
            if (!isMove && touch.MoveLength(0) > MOVE_START_LENGTH)
            {
                isMove = true;
                if (scrollStartCallBack != null)
                {
                    scrollStartCallBack();
                }
            }
            if (isMove)
            {
                SetX(dragStartObjX + touch.GetTouchPos().x - dragStartTouchX);
            }
        }
        else if (isDrag)
        {
            // 指を離した
            isDrag = false;
            if (isMove)
            {
                if (autoScrollAnchor != null && autoScrollAnchor.Length > 0)
                {
                    StartAutoScroll(GetNowAnchorNo());
                }
                else
                {
                    CompleteScroll();
                }
            }
        }

        if (isAutoScroll)
        {
            autoScrollElapsed += Time.deltaTime;
            float rate = autoScrollTime > 0f ? Mathf.Clamp01(autoScrollElapsed / autoScrollTime) : 1f;
            SetX(Mathf.Lerp(autoScrollStartX, autoScrollTargetX, 1f - (1f - rate) * (1f - rate)));
            if (rate >= 1f)
            {
                isAutoScroll = false;
                CompleteScroll();
            }
        }

        if (scrollBar != null && !scrollBar.GetIsKnobTouch())
        {
            scrollBar.SetKnobValue(endAnchorPos.x == 0f ? 0f : scrollObj.localPosition.x / endAnchorPos.x);
        }
    }

    private void SetX(float _x)
    {
        scrollObj.SetLocalPositionX(Mathf.Clamp(_x, Mathf.Min(endAnchorPos.x, 0f), Mathf.Max(endAnchorPos.x, 0f)));
    }

    private void CompleteScroll()
    {
        if (scrollCompleteCallBack != null)
        {
            scrollCompleteCallBack();
        }
    }

    private void StartAutoScroll(int _anchorNo)
    {
        if (!isAutoScroll && !isMove && scrollStartCallBack != null)
        {
            scrollStartCallBack();
        }
        isMove = true;
        isAutoScroll = true;
        autoScrollElapsed = 0f;
        autoScrollStartX = scrollObj.localPosition.x;
        autoScrollTargetX = autoScrollAnchor[_anchorNo].x;
    }

    /// <summary>
    /// 指定アンカーへスクロール (clamped to the anchors there are)
    /// </summary>
    public void ForcingMove(int _anchorNo)
    {
        if (autoScrollAnchor == null || autoScrollAnchor.Length == 0)
        {
            return;
        }
        isDrag = false;
        StartAutoScroll(Mathf.Min(Mathf.Max(_anchorNo, 0), autoScrollAnchor.Length - 1));
    }

    /// <summary>
    /// The anchor nearest to the content's position (0 without anchors).
    /// </summary>
    public int GetNowAnchorNo()
    {
        int no = 0;
        if (autoScrollAnchor == null)
        {
            return no;
        }
        for (int i = 1; i < autoScrollAnchor.Length; i++)
        {
            if (Mathf.Abs(autoScrollAnchor[i].x - scrollObj.localPosition.x) < Mathf.Abs(autoScrollAnchor[no].x - scrollObj.localPosition.x))
            {
                no = i;
            }
        }
        return no;
    }

    /// <summary>
    /// Buttons on the content ignore taps while it is dragged or scrolling.
    /// </summary>
    public bool IsButtonInvalid()
    {
        return isMove || isAutoScroll;
    }

    public void SetScrollObjPos(Vector3 _pos)
    {
        SetScrollObjPos(_pos.x, _pos.y, _pos.z);
    }

    /// <summary>
    /// Places the content at once (x kept between 0 and the end anchor), ending as a completed scroll.
    /// </summary>
    public void SetScrollObjPos(float _x, float _y = 0f, float _z = 0f)
    {
        isAutoScroll = false;
        scrollObj.localPosition = new Vector3(scrollObj.localPosition.x, _y, _z);
        SetX(_x);
        CompleteScroll();
    }

    public void SetEndAnchorPos(float _x, float _y = 0f, float _z = 0f)
    {
        endAnchorPos = new Vector3(_x, _y, _z);
    }

    public void SetAutoScrollAnchor(Vector3[] _anchor)
    {
        autoScrollAnchor = _anchor;
    }

    public Transform GetScrollObj()
    {
        return scrollObj;
    }

    public void ShowScrollBar(bool _isShow)
    {
        if (scrollBar != null)
        {
            scrollBar.gameObject.SetActive(_isShow);
        }
    }

    /// <summary>
    /// While set, touches don't scroll (e.g. a dialog covers the screen).
    /// </summary>
    public void SetDisableFlg(bool _isDisable)
    {
        isDisable = _isDisable;
    }

    public void SetScrollStartCallBack(Action _callBack)
    {
        scrollStartCallBack = _callBack;
    }

    public void SetScrollCompleteCallBack(Action _callBack)
    {
        scrollCompleteCallBack = _callBack;
    }
}
