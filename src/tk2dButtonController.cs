using System;
using UnityEngine;

/// <summary>
/// A sprite that is a button: a touch that goes down and up on its collider is a click (see
/// TouchManager.CheckHitObject), which calls the added click events.
/// </summary>
public class tk2dButtonController : tk2dSpriteController
{
    private Action clickEvent;
    private bool isPress;

    void Update()
    {
        TouchManager touch = SingletonCustom<TouchManager>.Instance;
        if (touch.CheckTouchDown())
        {
            isPress = touch.CheckHitObject(gameObject);
        }
        else if (touch.CheckTouchUp())
        {
            if (isPress && touch.CheckHitObject(gameObject) && clickEvent != null)
            {
                clickEvent();
            }
            isPress = false;
        }
    }

    public void AddClickEvent(Action _event)
    {
        clickEvent += _event;
    }
}
