using UnityEngine;

/// <summary>
/// The game's handle on a 2D Toolkit sliced sprite on the same object: its size, colour and sprite name.
/// </summary>
public class tk2dSlicedController : MonoBehaviour
{
    private tk2dSlicedSprite Sprite
    {
        get { return GetComponent<tk2dSlicedSprite>(); }
    }

    public string TextureName
    {
        get { return Sprite.CurrentSprite.name; }
        set { Sprite.SetSprite(value); }
    }

    public Color Color
    {
        get { return Sprite.color; }
        set { Sprite.color = value; }
    }

    public float ColorA
    {
        get { return Sprite.color.a; }
        set
        {
            Color color = Sprite.color;
            color.a = value;
            Sprite.color = color;
        }
    }

    /// <summary>
    /// 縦横サイズ
    /// </summary>
    public Vector2 Dimensions
    {
        get { return Sprite.dimensions; }
    }

    public float DimensionsX
    {
        get { return Sprite.dimensions.x; }
        set { Sprite.dimensions = new Vector2(value, Sprite.dimensions.y); }
    }

    public float DimensionsY
    {
        get { return Sprite.dimensions.y; }
        set { Sprite.dimensions = new Vector2(Sprite.dimensions.x, value); }
    }
}
