/*
 * Shows a modal dialog over a dimmed background. Start opens it at once: the background sprite
 * fades to a partial alpha while the dialog grows from zero scale, and Close reverses both tweens.
 * isDialogAnimation is raised when each tween starts and cleared by the end callback that iTween
 * invokes by name, so return clicks are ignored mid-animation. Open registers LayerEnd with the
 * scene manager. Each click handler first checks that LayerEnd is still the current layer
 * callback, so input is ignored while another layer sits on top.
 */
using UnityEngine;

public class EraserPartyCollaboDialog : MonoBehaviour
{
    [SerializeField]
    [Header("背景")]
    private tk2dSpriteController backGround;    //!< 背景

    [SerializeField]
    [Header("ダイアログ")]
    private GameObject dialog;                  //!< ダイアログ

    /// <summary>
    /// Scratch color copied from the sprite's current color before each fade, with only the alpha
    /// replaced, so the tween changes transparency but keeps the tint.
    /// </summary>
    private Color colorTemp;                    //!< 色一時保存

    /// <summary>
    /// Set when an open or close tween starts and cleared by its end callback; ClickReturnButton
    /// refuses to close while it is set.
    /// </summary>
    private bool isDialogAnimation = false; //!< ダイアログアニメーション中フラグ

    [SerializeField]
    [Header("ライト")]
    private GameObject directionalLight;        //!< directionalLightObject

    [SerializeField]
    [Header("ヘルプ開閉時間")]
    private float OPEN_TIME = 0.5f;     //!< ヘルプ開閉時間

    [SerializeField]
    [Header("背景フェードAlpha値")]
    private float FADE_ALPHA = 0.5f;    //!< 背景フェードAlpha値

    void Start()
    {
        Open();
    }

    /** コールバック用. */
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ClickReturnButton();
    }

    /** レイヤー開く. */
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// True only while LayerEnd is the scene manager's current layer close callback, meaning this
    /// dialog is the top layer.
    /// </summary>
    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    /** 開く. */
    public void Open()
    {
        // The background's active state doubles as the open flag, so a second Open while shown
        // does nothing and does not register the callback twice.
        if (true == IsOpen())
        {
            return;
        }

        OpenLayer();
        isDialogAnimation = true;

        // Stopping running tweens first keeps a half-finished close from fighting the new open.
        iTween.Stop(backGround.gameObject);

        colorTemp = backGround.SpriteColor;
        colorTemp.a = FADE_ALPHA;
        backGround.gameObject.SetActive(true);
        // Ignoring time scale keeps the fade running even when the game's time scale is zero.
        iTween.ColorTo(backGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f));

        iTween.Stop(dialog);

        // Scale starts at zero on X and Y, with Z kept at 1, so the easeOutBack tween grows the
        // dialog from nothing with a slight overshoot.
        dialog.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        dialog.SetActive(true);

        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            , iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"));

        if (null != directionalLight)
        {
            directionalLight.SetActive(true);
        }
    }

    /// <summary>
    /// End callback of the open tween, reached by name through iTween; clearing the flag is what
    /// allows the dialog to be closed.
    /// </summary>
    public void OpenComplete()
    {
        isDialogAnimation = false;
        Debug.Log("OpenComplete");
    }

    /** クリック. */
    public void ClickReturnButton()
    {
        if (false == IsActive())
        {
            return;
        }

        // Blocked while closed or while a tween runs. IsOpen stays true during the close tween
        // because the background is only hidden in CloseComplete.
        if (false == IsOpen() || true == isDialogAnimation)
        {
            return;
        }

        Close();
    }

    /** 閉じる. */
    public void Close()
    {
        isDialogAnimation = true;

        iTween.Stop(backGround.gameObject);

        colorTemp = backGround.SpriteColor;
        colorTemp.a = 0.0f;
        iTween.ColorTo(backGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME));

        iTween.Stop(dialog);

        // Scale is reset to 1 before shrinking, so an interrupted open still closes from full
        // size.
        dialog.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
            , iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"));
    }

    /** 閉じる処理終了. */
    private void CloseComplete()
    {
        // Runs when the shrink tween ends. Hiding the background makes IsOpen false, and the scene
        // manager is told last so it can finish closing the layer.
        backGround.gameObject.SetActive(false);
        isDialogAnimation = false;

        if (null != directionalLight)
        {
            directionalLight.SetActive(false);
        }

        SingletonCustom<SceneManager>.Instance.CloseComplete();
    }

    /** 開いているか？ */
    public bool IsOpen()
    {
        return backGround.gameObject.activeSelf;
    }

    /** DL EraserParty. */
    public void ClickDLEraserParty()
    {
        if (!IsActive())
        {
            return;
        }

        // Both branches open the same store page and differ only in the language query parameter.
        if (Define.IsEnglishLanguage())
        {
            Application.OpenURL(
                "market://details?id=jp.co.dravito.lormerio.eraserparty&hl=en");
        }
        else
        {
            Application.OpenURL(
                "market://details?id=jp.co.dravito.lormerio.eraserparty&hl=jp");
        }
    }

    /** DL Volley. */
    public void ClickDLVolley()
    {
        if (!IsActive())
        {
            return;
        }

        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.VOLLEYBALL_ON_DESK));
    }

    /** DL LINE. */
    public void ClickDLLINE()
    {
        if (!IsActive())
        {
            return;
        }

        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.LORMERIO_LINE));

        // Besides opening the URL for its ad type, this button also asks the house ad manager to
        // present its friend registration.
        SingletonCustom<HouseAdManager>.Instance.PresentLineFriendRegister();
    }

    /** DL Swimming. */
    public void ClickDLSwimming()
    {
        if (!IsActive())
        {
            return;
        }

        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.SWIMMING_ON_DESK));
    }
}
