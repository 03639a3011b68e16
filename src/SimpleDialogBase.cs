using UnityEngine;

/// <summary>
/// A dialog that pops open (scale) and closes again. Opened with _isLayer, it is a scene layer: a tap
/// anywhere or the back key closes it, and the screen under it is inactive until then. Opened without,
/// it stays until Close is called and leaves the layers alone.
/// </summary>
public class SimpleDialogBase : MonoBehaviour
{
    [SerializeField, Header("ダイアログ")]
    private GameObject dialog;
    [SerializeField, Header("開閉時間")]
    private float OPEN_TIME = 0.3f;

    private bool isLayer;
    private bool isAnimation;

    void Update()
    {
        // Taps close it once it is fully open and on top.
        if (isLayer && !isAnimation && IsActive() && SingletonCustom<TouchManager>.Instance.CheckTouchDown())
        {
            Close();
        }
    }

    public void Open(bool _isLayer = true)
    {
        if (IsOpen())
        {
            return;
        }

        isLayer = _isLayer;
        if (isLayer)
        {
            SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
        }

        isAnimation = true;
        iTween.Stop(dialog);
        dialog.transform.SetLocalScale(0f, 0f, 1f);
        dialog.SetActive(true);
        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"));
    }

    private void OpenComplete()
    {
        isAnimation = false;
    }

    public void Close()
    {
        if (!IsOpen())
        {
            return;
        }

        isAnimation = true;
        iTween.Stop(dialog);
        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.X, 0f, iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, OPEN_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject, iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"));
    }

    private void CloseComplete()
    {
        // Hiding the dialog is what makes IsOpen false, so the owner sees it only after the animation.
        dialog.SetActive(false);
        isAnimation = false;
        if (isLayer)
        {
            isLayer = false;
            SingletonCustom<SceneManager>.Instance.CloseComplete();
        }
    }

    public bool IsOpen()
    {
        return dialog.activeSelf;
    }

    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        if (_closeType == SceneManager.LayerCloseType.CHANGE_SCENE)
        {
            // The scene manager drops the layers itself.
            isLayer = false;
            iTween.Stop(dialog);
            dialog.SetActive(false);
            isAnimation = false;
        }
        else if (!isAnimation)
        {
            Close();
        }
    }
}
