using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Dialog manager. OpenDialog takes PARAM_LIST key/value pairs in any order. The buttons are
/// BUTTON_TEXT, or yes/no for two callbacks, or a single close button; pressing button i closes the
/// dialog, then calls callback i (null or missing: just close). An open dialog is a layer: the
/// back key presses the last button, a scene change closes it without callbacks. Objects the scene
/// doesn't give (dialog, text, back fade, button prefab) are built here as plain objects.
/// </summary>
public class DM : SingletonCustom<DM>
{
    public enum PARAM_LIST
    {
        DIALOG_TEXT,    // string
        BUTTON_TEXT,    // string[]
        CALL_BACK,      // Action or Action[], one per button
        SHOW_BACK_FADE, // bool
        DIALOG_SIZE_W,  // float, pixels
        DIALOG_SIZE_H,  // float, pixels
        POS_X,          // float, screen pixels
        POS_Y,          // float, screen pixels
        POS_W,          // float, fraction of the screen width
        POS_H,          // float, fraction of the screen height
        POS_Y_L,        // float, added to the local y
        CHAR_SIZE,      // float, text size
    }

    public const string BUTTON_BASE_NAME = "DMButton_";

    private static readonly string[] YES_NO_TEXT = { "はい", "いいえ" };

    private static readonly string[] CLOSE_TEXT = { "OK" };

    private const float BUTTON_SPACE = 20.0f;

    private const float BUTTON_MARGIN_Y = 70.0f;

    [SerializeField, Header("ダイアログ")]
    private GameObject dialogObj = null;

    [SerializeField, Header("ダイアログ枠")]
    private tk2dSlicedSprite dialogFrame = null;

    [SerializeField, Header("ダイアログテキスト")]
    private TextMeshPro dialogText = null;

    [SerializeField, Header("背景フェード")]
    private GameObject backFade = null;

    [SerializeField, Header("ボタンプレハブ")]
    private DMButton buttonPrefab = null;

    private Vector2 defSize;

    private float defCharSize;

    private List<DMButton> buttonList = new List<DMButton>();

    private Action[] callBack = new Action[0];

    private bool isOpen;

    public static string[] List(params string[] _list)
    {
        return _list;
    }

    public static Action[] List(params Action[] _list)
    {
        return _list;
    }

    void Awake()
    {
        if (dialogObj == null)
        {
            dialogObj = CreateChild("Dialog", transform);
            dialogFrame = dialogObj.AddComponent<tk2dSlicedSprite>();
            dialogFrame.dimensions = new Vector2(600.0f, 380.0f);
            dialogText = CreateChild("Text", dialogObj.transform).AddComponent<TextMeshPro>();
        }

        if (backFade == null)
        {
            backFade = CreateChild("BackFade", transform);
            backFade.AddComponent<tk2dSprite>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        }

        if (buttonPrefab == null)
        {
            // Kept inactive, so its Awake runs only on the copies, once the fields are set.
            GameObject button = CreateChild("ButtonPrefab", transform);
            button.SetActive(false);
            buttonPrefab = button.AddComponent<DMButton>();
            buttonPrefab.mText = CreateChild("Text", button.transform).AddComponent<TextMeshPro>();
            GameObject texture = CreateChild("Texture", button.transform);
            texture.AddComponent<tk2dSlicedSprite>().dimensions = new Vector2(220.0f, 90.0f);
            buttonPrefab.mTexture = texture.AddComponent<tk2dSlicedController>();
        }

        defSize = dialogFrame.dimensions;
        defCharSize = dialogText.fontSize;

        dialogObj.SetActive(false);
        backFade.SetActive(false);
    }

    private static GameObject CreateChild(string _name, Transform _parent)
    {
        GameObject obj = new GameObject(_name);
        obj.transform.SetParent(_parent, false);
        return obj;
    }

    public void OpenDialog(params object[] _param)
    {
        // A dialog still open is replaced without its callbacks.
        if (isOpen)
        {
            if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd)
            {
                SingletonCustom<SceneManager>.Instance.CloseComplete();
            }
            Close();
        }

        string text = "";
        string[] buttonText = null;
        bool isBackFade = false;
        Vector2 size = defSize;
        Vector2 pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        float posYL = 0.0f;
        float charSize = defCharSize;
        callBack = new Action[0];

        for (int i = 0; i + 1 < _param.Length; i += 2)
        {
            object value = _param[i + 1];

            switch ((PARAM_LIST)_param[i])
            {
                case PARAM_LIST.DIALOG_TEXT: text = (string)value; break;
                case PARAM_LIST.BUTTON_TEXT: buttonText = (string[])value; break;
                case PARAM_LIST.CALL_BACK: callBack = value as Action[] ?? new Action[] { (Action)value }; break;
                case PARAM_LIST.SHOW_BACK_FADE: isBackFade = (bool)value; break;
                case PARAM_LIST.DIALOG_SIZE_W: size.x = Convert.ToSingle(value); break;
                case PARAM_LIST.DIALOG_SIZE_H: size.y = Convert.ToSingle(value); break;
                case PARAM_LIST.POS_X: pos.x = Convert.ToSingle(value); break;
                case PARAM_LIST.POS_Y: pos.y = Convert.ToSingle(value); break;
                case PARAM_LIST.POS_W: pos.x = Screen.width * Convert.ToSingle(value); break;
                case PARAM_LIST.POS_H: pos.y = Screen.height * Convert.ToSingle(value); break;
                case PARAM_LIST.POS_Y_L: posYL = Convert.ToSingle(value); break;
                case PARAM_LIST.CHAR_SIZE: charSize = Convert.ToSingle(value); break;
            }
        }

        if (buttonText == null)
        {
            buttonText = callBack.Length == 2 ? YES_NO_TEXT : CLOSE_TEXT;
        }

        isOpen = true;
        dialogObj.SetActive(true);
        backFade.SetActive(isBackFade);
        dialogObj.transform.localPosition = new Vector3(pos.x - Screen.width * 0.5f, pos.y - Screen.height * 0.5f + posYL, 0.0f);
        dialogFrame.dimensions = size;
        dialogText.text = text;
        dialogText.fontSize = charSize;

        // Buttons in a row along the bottom of the frame, centred.
        float x = 0.0f;
        for (int i = 0; i < buttonText.Length; i++)
        {
            DMButton button = Instantiate(buttonPrefab, dialogObj.transform);
            button.gameObject.name = BUTTON_BASE_NAME + i;
            button.gameObject.SetActive(true);
            button.SetButtonData(buttonText[i], DMButton.DEF_CHAR_SIZE, PushButton);
            button.transform.localPosition = new Vector3(x + button.GetWidth() * 0.5f, -size.y * 0.5f + BUTTON_MARGIN_Y, -1.0f);
            x += button.GetWidth() + BUTTON_SPACE;
            buttonList.Add(button);
        }
        foreach (DMButton button in buttonList)
        {
            button.transform.localPosition -= new Vector3((x - BUTTON_SPACE) * 0.5f, 0.0f, 0.0f);
        }

        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    /// <summary>
    /// DMButton's callback. Ignored while another layer is above the dialog; true locks the button.
    /// </summary>
    private bool PushButton(int _no)
    {
        if (!isOpen || SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd)
        {
            return false;
        }

        Action action = _no < callBack.Length ? callBack[_no] : null;

        Close();
        SingletonCustom<SceneManager>.Instance.CloseComplete();

        if (action != null)
        {
            action();
        }

        return true;
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        if (_closeType == SceneManager.LayerCloseType.CHANGE_SCENE)
        {
            Close();
        }
        else
        {
            buttonList[buttonList.Count - 1].ClickButton();
        }
    }

    private void Close()
    {
        foreach (DMButton button in buttonList)
        {
            Destroy(button.gameObject);
        }
        buttonList.Clear();

        dialogObj.SetActive(false);
        backFade.SetActive(false);
        isOpen = false;
    }
}
