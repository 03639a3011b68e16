/*
 * A button that shows text over a sliced sprite and, when clicked, passes its own number to a
 * callback. The number is the GameObject name with DM.BUTTON_BASE_NAME removed, parsed as an
 * integer. SetButtonData must run before any click because it is what sets the callback.
 */
using UnityEngine;
using TMPro;

public class DMButton : MonoBehaviour
{
    public static readonly float DEF_CHAR_SIZE = 340.0f;

    public TextMeshPro mText;
    public tk2dSlicedController mTexture;

    bool mClick;

    public delegate bool ButtonCallBack(int _no );
    ButtonCallBack mCallBack;


    Vector2 mDefDimensions;

    void Awake()
    {
        mDefDimensions = mTexture.Dimensions;
    }


    public void ClickButton()
    {
        // Once the callback returns true, mClick stays set and later clicks are ignored; returning
        // false keeps the button live. int.Parse throws if what is left of the name is not an
        // integer.
        if(!mClick)
        mClick = mCallBack( int.Parse(gameObject.name.Replace(DM.BUTTON_BASE_NAME, string.Empty)));
    }

    /// <summary>
    ///ボタン用のデータを渡す
    /// </summary>
    /// <param name="_text">ボタンテキスト</param>
    /// <param name="_charSize">ボタンテキストサイズ</param>
    /// <param name="_callBack">押したときに呼び出すコールバック</param>
    public void SetButtonData(string _text, float _charSize, ButtonCallBack _callBack)
    {
        SetButtonText(_text, _charSize);
        mCallBack = _callBack;

    }

    /// <summary>
    /// ボタンテキストを渡す
    /// </summary>
    /// <param name="_text">ボタンテキスト</param>
    /// <param name="_charSize">ボタンテキストサイズ</param>
    public void SetButtonText(string _text, float _charSize)
    {
        mText.fontSize = _charSize;
        mText.text = _text;
    }

    /// <summary>
    ///ボタンの大きさを渡す
    /// </summary>
    /// <returns></returns>
    public float GetWidth()
    {
        return mTexture.DimensionsX;
    }

    /// <summary>
    ///ボタンの大きさ
    /// </summary>
    /// <returns></returns>
    public Vector2 GetSize()
    {
        return mTexture.Dimensions;
    }

}
