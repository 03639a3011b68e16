/*
 * Wraps a tk2d button together with its extra sprite, sliced and text parts, so that setting Color
 * or Alpha updates all of them at once. The getters read only the button itself.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    [SerializeField, Header("ボタン")]
    private tk2dButtonController button;
    [SerializeField, Header("パーツ(sprite)")]
    tk2dSpriteController[] spriteParts;
    [SerializeField, Header("パーツ(sliced)")]
    tk2dSlicedController[] slicedParts;
    [SerializeField, Header("テキスト")]
    TextMesh[] textParts;

    /// <summary>
    /// Scratch value reused by Alpha: TextMesh.color returns a struct copy, which must be edited
    /// and then assigned back.
    /// </summary>
    Color colorTemp;

    /// <summary>
    /// カラー
    /// </summary>
    public Color Color
    {
        get { return button.Color; }
        set
        {
            button.Color = value;
    
            for (int i = 0; i < spriteParts.Length; i++)
            {spriteParts[i].Color = value;}

            for (int i = 0; i < slicedParts.Length; i++)
            {slicedParts[i].Color = value;}

            for (int i = 0; i < textParts.Length; i++)
            {textParts[i].color = value;}
        }
    }

    /// <summary>
    /// アルファ値
    /// </summary>
    public float Alpha
    {
        get { return button.ColorA; }
        set
        {
            button.ColorA = value;

            for (int i = 0; i < spriteParts.Length; i++)
            {spriteParts[i].ColorA = value;}

            for (int i = 0; i < slicedParts.Length; i++)
            {slicedParts[i].ColorA = value;}

            // Text parts change only their alpha channel and keep their RGB. For example, white
            // text set to 0.5 becomes (1, 1, 1, 0.5).
            for (int i = 0; i < textParts.Length; i++)
            {
                colorTemp = textParts[i].color;
                colorTemp.a = value;

                textParts[i].color = colorTemp;
            }
        }
    }

    public tk2dButtonController Button
    {
        get{ return button; }
    }

    /// <summary>
    /// ボタンのテクスチャ名
    /// </summary>
    public string TextureName
    {
        get { return button.TextureName; }
        // The texture name passes straight through to the button. The extra parts are left
        // unchanged.
        set { button.TextureName = value; }
    }
}
