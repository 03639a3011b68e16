using UnityEngine;

/// <summary>
/// Touch and mouse input, read once a frame. Touch number no is Input.GetTouch(no); with no touches
/// on the screen the mouse's left button is touch 0. Positions are screen pixels unless said
/// otherwise.
/// How a touch maps onto an object (CheckHitObject): the object's collider's world bounds are
/// projected through the camera (Camera.WorldToScreenPoint of the 8 corners); the touch hits when
/// its screen position lies inside that screen rectangle, the bounds are in front of the camera, the
/// object is active and the collider enabled. Colliders in front of it don't block it. So a host taps
/// an object by touching at camera.WorldToScreenPoint(object's position).
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
    public enum TOUCH_TYPE
    {
        BEGAN,  // 押している
        DOWN,   // 押した瞬間
        UP,     // 離した瞬間
        MAX
    }

    private const int TOUCH_NUM = 10;

    [SerializeField, Header("タッチ判定カメラ(未設定ならメインカメラ)")]
    private Camera touchCamera;

    private bool[] isTouch = new bool[TOUCH_NUM];
    private bool[] isPrevTouch = new bool[TOUCH_NUM];
    private Vector3[] startPos = new Vector3[TOUCH_NUM];
    private Vector3[] nowPos = new Vector3[TOUCH_NUM];
    private Vector3[] prevPos = new Vector3[TOUCH_NUM];
    private int touchCount;
    private int updateFrame = -1;

    void Update()
    {
        UpdateTouch();
    }

    /// <summary>
    /// Reads the input on the first call of a frame, this Update or a query of another script,
    /// whichever runs first, so every script sees the same state in that frame.
    /// </summary>
    private void UpdateTouch()
    {
        if (updateFrame == Time.frameCount)
        {
            return;
        }
        updateFrame = Time.frameCount;

        bool isTouchInput = Input.touchCount > 0;
        touchCount = isTouchInput ? Input.touchCount : (Input.GetMouseButton(0) ? 1 : 0);
        for (int i = 0; i < TOUCH_NUM; i++)
        {
            isPrevTouch[i] = isTouch[i];
            prevPos[i] = nowPos[i];
            if (isTouchInput)
            {
                isTouch[i] = i < Input.touchCount && Input.GetTouch(i).phase != TouchPhase.Ended && Input.GetTouch(i).phase != TouchPhase.Canceled;
                if (i < Input.touchCount)
                {
                    nowPos[i] = Input.GetTouch(i).position;
                }
            }
            else
            {
                isTouch[i] = i == 0 && Input.GetMouseButton(0);
                // The pointer is followed while pressed and on the frame it is released.
                if (i == 0 && (isTouch[i] || isPrevTouch[i]))
                {
                    nowPos[i] = Input.mousePosition;
                }
            }

            if (isTouch[i] && !isPrevTouch[i])
            {
                startPos[i] = nowPos[i];
                prevPos[i] = nowPos[i];
            }
        }
    }

    /// <summary>
    /// タッチしているか
    /// </summary>
    public bool TouchFlg(int _no = 0)
    {
        return CheckTouchFlg(TOUCH_TYPE.BEGAN, _no);
    }

    public bool CheckTouchFlg(TOUCH_TYPE _type, int _no)
    {
        UpdateTouch();
        switch (_type)
        {
            case TOUCH_TYPE.BEGAN:
                return isTouch[_no];
            case TOUCH_TYPE.DOWN:
                return isTouch[_no] && !isPrevTouch[_no];
            case TOUCH_TYPE.UP:
                return !isTouch[_no] && isPrevTouch[_no];
        }
        return false;
    }

    public bool CheckTouchDown()
    {
        return CheckTouchFlg(TOUCH_TYPE.DOWN, 0);
    }

    public bool CheckTouchUp()
    {
        return CheckTouchFlg(TOUCH_TYPE.UP, 0);
    }

    /// <summary>
    /// Touch 0 is held and moved this frame.
    /// </summary>
    public bool CheckTouchMove()
    {
        return TouchFlg(0) && nowPos[0] != prevPos[0];
    }

    public int GetTouchCount()
    {
        UpdateTouch();
        return touchCount;
    }

    /// <summary>
    /// Touch 0 in world coordinates of the touch camera (an orthographic UI camera).
    /// </summary>
    public Vector3 GetTouchPos()
    {
        UpdateTouch();
        return GetTouchCamera().ScreenToWorldPoint(new Vector3(nowPos[0].x, nowPos[0].y, 0f));
    }

    /// <summary>
    /// Screen position: BEGAN and DOWN give where the touch began, the others where it is now.
    /// </summary>
    public Vector3 GetTouchPos(TOUCH_TYPE _type, int _no)
    {
        UpdateTouch();
        return _type == TOUCH_TYPE.BEGAN || _type == TOUCH_TYPE.DOWN ? startPos[_no] : nowPos[_no];
    }

    /// <summary>
    /// Direction of the drag from where the touch began (normalized, screen axes: y up).
    /// </summary>
    public Vector3 MoveDir(int _no)
    {
        UpdateTouch();
        return (nowPos[_no] - startPos[_no]).normalized;
    }

    /// <summary>
    /// Length of the drag from where the touch began, in pixels.
    /// </summary>
    public float MoveLength(int _no)
    {
        UpdateTouch();
        return (nowPos[_no] - startPos[_no]).magnitude;
    }

    /// <summary>
    /// How far touch 0 moved since the last frame, in pixels.
    /// </summary>
    public Vector3 GetMouseDeltaPos()
    {
        UpdateTouch();
        return nowPos[0] - prevPos[0];
    }

    /// <summary>
    /// Does touch _no hit _obj's collider (seen through the touch camera)?
    /// </summary>
    public bool CheckHitObject(GameObject _obj, int _no = 0)
    {
        return CheckHitObject(GetTouchCamera(), _obj, _no);
    }

    public bool CheckHitObject(Camera _camera, GameObject _obj, int _no = 0)
    {
        UpdateTouch();
        if (_camera == null || _obj == null || !_obj.activeInHierarchy)
        {
            return false;
        }
        Collider collider = _obj.GetComponent<Collider>();
        if (collider == null || !collider.enabled)
        {
            return false;
        }

        Bounds bounds = collider.bounds;
        Bounds screen = new Bounds(_camera.WorldToScreenPoint(bounds.min), Vector3.zero);
        for (int i = 1; i < 8; i++)
        {
            screen.Encapsulate(_camera.WorldToScreenPoint(new Vector3(
                (i & 1) == 0 ? bounds.min.x : bounds.max.x,
                (i & 2) == 0 ? bounds.min.y : bounds.max.y,
                (i & 4) == 0 ? bounds.min.z : bounds.max.z)));
        }
        Vector3 pos = nowPos[_no];
        return screen.max.z > 0f && pos.x >= screen.min.x && pos.x <= screen.max.x && pos.y >= screen.min.y && pos.y <= screen.max.y;
    }

    private Camera GetTouchCamera()
    {
        return touchCamera != null ? touchCamera : Camera.main;
    }
}
