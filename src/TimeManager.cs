/*
 * Counts down the 7.5-second time allowed for a throw and shows the whole seconds left, rounded up
 * and capped at 7. CountStart resets and shows the timer, and CountEnd hides and stops it.
 * RealTimeGameManager polls TimeOut each frame and calls CountEnd once it reports true. At 3
 * seconds or less the digits turn red and the panel starts a pulsing scale tween.
 */
using UnityEngine;

/// <summary>
/// 投球可能時間を表示するクラス
/// </summary>
public class TimeManager : SingletonCustom<TimeManager>
{
    [SerializeField]
    private GameObject active;

    [SerializeField]
    private tk2dSprite text;

    [SerializeField]
    private tk2dSprite number;

    /// <summary>
    /// 現在のタイム
    /// </summary>
    float time;

    /// <summary>
    /// 表示するタイム
    /// </summary>
    int dispTime;

    bool countFlg;
    bool scaleFlg;
        
    void Start()
    {
        countFlg = false;
        //制限時間:7.5秒
        time = 7.5f;
        dispTime = 0;
        scaleFlg = false;
        // With time 7.5, CeilToInt gives 8 and the cap makes it 7, so the sprite shows 7 before
        // any count starts.
        ChangeNumber();
    }

    void Update()
    {
        if (countFlg == false)
        {
            return;
        }

        if (time > 0f)
        {
            time -= Time.deltaTime;
            ChangeNumber();
        }
        else
        {
            // The last subtraction can leave time slightly negative; it is clamped to 0 on the
            // following frame, and TimeOut accepts either.
            time = 0;
        }
    }

    void ChangeNumber()
    {
        //スプライト更新回数を減らす
        int maxTime = Mathf.CeilToInt(time);
        // Because of the cap, 7 is shown from 7.5 down to 6.0, which is 1.5 seconds. Every later
        // digit is shown for 1 second.
        if(maxTime > 7)
        {
            maxTime = 7;
        }
        // The sprite is changed only when the whole-second value changes, and the sprite name is
        // the digit itself.
        if (dispTime != maxTime)
        {
            dispTime = maxTime;
            number.SetSprite( "" + dispTime);
        }
        if (dispTime > 3)
        {
            text.color = new Color(1, 1, 0);
            number.color = new Color(1, 1, 0);
        }
        else
        {
            // scaleFlg starts the pulse once per count. CountStart and CountEnd clear it and stop
            // the scale tween, so the next count can start it again.
            if (scaleFlg == false)
            {
                active.transform.localScale = Vector3.one;
                iTween.ScaleTo(active, iTween.Hash(
                       "x", 0.9f,
                        "y", 0.9f,
                        "time", 0.3f,
                        "delay", 0.01f,
                        "loopType", iTween.LoopType.pingPong,
                        "easeType", iTween.EaseType.easeOutQuart
                    ));
                scaleFlg = true;
            }
            text.color = new Color(1, 0.3f, 0.3f);
            number.color = new Color(1, 0.3f, 0.3f);
        }
    }

    public void CountStart()
    {
        active.SetActive(true);
        time = 7.5f;
        countFlg = true;
        scaleFlg = false;
        iTween.Stop(active, "scale");
    }

    public void CountEnd()
    {
        active.SetActive(false);
        countFlg = false;
        scaleFlg = false;
        iTween.Stop(active, "scale");
    }

    /// <summary>
    /// タイムオーバーか
    /// </summary>
    /// <returns></returns>
    public bool TimeOut()
    {
        // After CountEnd this returns false, even if time is still 0.
        if (countFlg == false)
        {
            return false;
        }
        bool isTimeOver = false;
        if (time <= 0)
        {
            isTimeOver = true;
        }
        return isTimeOver;
    }
}
