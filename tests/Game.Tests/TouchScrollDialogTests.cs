/*
 * Tests touch handling, the paging scroll and the simple dialog with scripted input. Each test
 * gets a fresh engine, an orthographic camera and a TouchManager, then builds the objects it needs
 * around them. Press turns a world point into a screen point with that camera, sets the mouse
 * there and advances one frame. A pressed call followed by a released call therefore gives a down
 * edge and then an up edge. The touch test feeds touches directly instead. The checks read click
 * counts, drag offsets, scroll anchors, callback counts and dialog state back after the frames
 * run.
 */
using System;
using UnityEngine;
using Xunit;

// Touches on objects (TouchManager and the buttons on it), the paging scroll and the simple dialog.
[Collection("Engine")]
public class TouchScrollDialogTests
{
    /// <summary>
    /// The camera Press uses to turn world points into screen points.
    /// </summary>
    private readonly Camera cam;

    public TouchScrollDialogTests()
    {
        EngineHost.Reset();
        // A UI camera with 1 world unit per pixel, looking at z = 0.
        var camObj = new GameObject("Camera");
        camObj.tag = "MainCamera";
        camObj.transform.position = new Vector3(0f, 0f, -10f);
        cam = camObj.AddComponent<Camera>();
        cam.orthographic = true;
        // An orthographic size is half the view height in world units, so half the screen height
        // gives one unit per pixel.
        cam.orthographicSize = Screen.height * 0.5f;
        new GameObject("TouchManager").AddComponent<TouchManager>();
    }

    /// <summary>
    /// The collider is centred on the position. For example, size (100, 50) at (200, 100) covers x
    /// 150 to 250 and y 75 to 125.
    /// </summary>
    private static GameObject Box(string _name, Vector3 _pos, Vector3 _size)
    {
        var obj = new GameObject(_name);
        obj.transform.position = _pos;
        obj.AddComponent<BoxCollider>().size = _size;
        return obj;
    }

    /// <summary>
    /// Each call is one frame. Calling it with _held true and then false gives a press and a
    /// release.
    /// </summary>
    private void Press(Vector3 _world, bool _held)
    {
        EngineHost.SetMouse(cam.WorldToScreenPoint(_world), _held);
        EngineHost.Frame();
    }

    [Fact]
    public void AButtonClicksWhenATouchGoesDownAndUpOnItsCollider()
    {
        GameObject obj = Box("Button", new Vector3(200f, 100f, 0f), new Vector3(100f, 50f, 1f));
        obj.AddComponent<tk2dSprite>();
        var button = obj.AddComponent<tk2dButtonController>();
        int clicks = 0;
        button.AddClickEvent(() => clicks++);

        // (240, 120) lies inside the button, so this press and release counts one click.
        Press(new Vector3(240f, 120f, 0f), true);
        Press(new Vector3(240f, 120f, 0f), false);
        Assert.Equal(1, clicks);

        // Beside it, and pressed on it but released beside it.
        Press(new Vector3(260f, 100f, 0f), true);
        // x 260 is past the right edge at 250, so this press and release don't hit the button.
        Press(new Vector3(260f, 100f, 0f), false);
        Press(new Vector3(200f, 100f, 0f), true);
        // y 200 is above the top edge at 125, so the release misses the button and no click is
        // counted.
        Press(new Vector3(200f, 200f, 0f), false);
        Assert.Equal(1, clicks);

        // A hidden button can't be hit.
        obj.SetActive(false);
        // Once the object is inactive, the hit check fails even though the collider hasn't moved.
        Assert.False(SingletonCustom<TouchManager>.Instance.CheckHitObject(obj));
    }

    [Fact]
    public void ADragIsMeasuredFromWhereTheTouchBeganUpToTheReleaseFrame()
    {
        // The throw reads the pull on the frame the finger lifts.
        TouchManager touch = SingletonCustom<TouchManager>.Instance;
        EngineHost.SetTouches(new Touch { position = new Vector2(500f, 400f), phase = TouchPhase.Began });
        EngineHost.Frame();
        Assert.True(touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0));
        EngineHost.SetTouches(new Touch { position = new Vector2(530f, 360f), phase = TouchPhase.Moved });
        EngineHost.Frame();
        Assert.True(touch.CheckTouchMove());
        // Seen from the start at (500, 400), the touch has moved (530 - 500, 360 - 400) = (30,
        // -40).
        Assert.Equal(new Vector3(30f, -40f, 0f), touch.GetMouseDeltaPos());
        EngineHost.SetTouches(new Touch { position = new Vector2(560f, 320f), phase = TouchPhase.Ended });
        EngineHost.Frame();

        Assert.True(touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0));
        // After the Ended phase the touch no longer counts as held.
        Assert.False(touch.TouchFlg(0));
        // At release the offset from the start is (60, -80), and sqrt(3600 + 6400) = 100.
        Assert.Equal(100f, touch.MoveLength(0), 3);
        // The direction is the offset divided by its length, so y is -80 / 100 = -0.8.
        Assert.Equal(-0.8f, touch.MoveDir(0).y, 3);
    }

    [Fact]
    public void AScrollSnapsToTheNearestPageAndBlocksButtonsUntilItEnds()
    {
        var content = new GameObject("Content").transform;
        // A screen-sized area of 1334 by 750, centred on the origin, that takes the scroll drags.
        GameObject area = Box("TouchArea", Vector3.zero, new Vector3(1334f, 750f, 1f));
        var scroll = new GameObject("Scroll").AddComponent<ScrollManager>();
        EngineHost.SetField(scroll, "scrollObj", content);
        EngineHost.SetField(scroll, "touchArea", area);
        scroll.SetEndAnchorPos(-1500f);
        // Three pages whose anchors lie 750 apart, with the last at the end position -1500.
        scroll.SetAutoScrollAnchor(new[] { new Vector3(0f, 0f, 0f), new Vector3(-750f, 0f, 0f), new Vector3(-1500f, 0f, 0f) });
        int starts = 0, completes = 0;
        scroll.SetScrollStartCallBack(() => starts++);
        scroll.SetScrollCompleteCallBack(() => completes++);

        // A tap is no scroll.
        Press(Vector3.zero, true);
        Press(Vector3.zero, false);
        // Pressing and releasing at one point leaves buttons enabled.
        Assert.False(scroll.IsButtonInvalid());

        // Dragged 500 to the left: the content follows, and on release goes on to page 1 (-750).
        Press(new Vector3(300f, 0f, 0f), true);
        // Dragging from x 300 to x -200 moves the content by -500.
        Press(new Vector3(-200f, 0f, 0f), true);
        Assert.Equal(-500f, content.localPosition.x, 3);
        Press(new Vector3(-200f, 0f, 0f), false);
        // Buttons stay blocked while the snap runs. At -500 the content is 250 from page 1 at -750
        // and 500 from page 0 at 0, so it snaps to page 1.
        Assert.True(scroll.IsButtonInvalid());
        Assert.True(EngineHost.RunUntil(() => completes == 1, 2f));
        Assert.Equal(-750f, content.localPosition.x, 3);
        Assert.Equal(1, scroll.GetNowAnchorNo());
        Assert.Equal(1, starts);
        EngineHost.Frame();
        // Buttons are enabled again one frame after the complete callback.
        Assert.False(scroll.IsButtonInvalid());

        // The arrows move past the last page: it stops there.
        scroll.ForcingMove(5);
        Assert.True(EngineHost.RunUntil(() => completes == 2, 2f));
        // Moving 5 pages stops at page 2, the last anchor.
        Assert.Equal(2, scroll.GetNowAnchorNo());
        Assert.Equal(2, starts);
    }

    [Fact]
    public void ADialogOpenedAsALayerClosesOnATapAndPopsItsLayer()
    {
        var scene = new GameObject("SceneManager").AddComponent<SceneManager>();
        // Waits for the scene's fade flag to clear before the dialog is opened.
        Assert.True(EngineHost.RunUntil(() => !scene.GetFadeFlg(), 2f));
        var dialogObj = new GameObject("Dialog");
        dialogObj.SetActive(false);
        var dialog = new GameObject("SimpleDialog").AddComponent<SimpleDialogBase>();
        EngineHost.SetField(dialog, "dialog", dialogObj);

        // Opened without a layer: taps don't close it.
        dialog.Open(false);
        EngineHost.Run(1f);
        Press(Vector3.zero, true);
        Press(Vector3.zero, false);
        Assert.True(dialog.IsOpen());
        // Opening with false registers no layer close callback, which is why the tap above left
        // the dialog open.
        Assert.Null(scene.GetNowLayerCloseCallBack());
        dialog.Close();
        Assert.True(EngineHost.RunUntil(() => !dialog.IsOpen(), 2f));

        dialog.Open();
        // Opening with no argument registers a close callback on the scene's current layer.
        Assert.NotNull(scene.GetNowLayerCloseCallBack());
        EngineHost.Run(1f);
        Press(Vector3.zero, true);
        Press(Vector3.zero, false);
        Assert.True(EngineHost.RunUntil(() => !dialog.IsOpen(), 2f));
        // Closing by tap also clears the layer's close callback.
        Assert.Null(scene.GetNowLayerCloseCallBack());
    }
}
