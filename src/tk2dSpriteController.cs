using UnityEngine;

/// <summary>
/// The game's handle on a 2D Toolkit sprite on the same object: its sprite name, colour and scale.
/// </summary>
public class tk2dSpriteController : MonoBehaviour
{
    /// <summary>
    /// スプライト本体
    /// </summary>
    public tk2dBaseSprite Sprite
    {
        get { return GetComponent<tk2dBaseSprite>(); }
    }

    /// <summary>
    /// 表示しているスプライト名
    /// </summary>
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

    /// <summary>
    /// The sprite's colour (the same as Color).
    /// </summary>
    public Color SpriteColor
    {
        get { return Color; }
        set { Color = value; }
    }

    /// <summary>
    /// アルファ値 (the colour is kept)
    /// </summary>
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
    /// The sprite's own scale (not the transform's).
    /// </summary>
    public Vector3 Scale
    {
        get { return Sprite.scale; }
        set { Sprite.scale = value; }
    }

    public float ScaleX
    {
        get { return Scale.x; }
        set { Scale = new Vector3(value, Scale.y, Scale.z); }
    }

    public float ScaleY
    {
        get { return Scale.y; }
        set { Scale = new Vector3(Scale.x, value, Scale.z); }
    }

    public void SetScale(float _scale)
    {
        Scale = new Vector3(_scale, _scale, Scale.z);
    }

    /// <summary>
    /// Shown size of the sprite (with its scale).
    /// </summary>
    public Vector2 Size
    {
        get { return GetSize(); }
    }

    public Vector2 GetSize()
    {
        Bounds bounds = Sprite.GetBounds();
        return new Vector2(bounds.size.x, bounds.size.y);
    }

    /// <summary>
    /// Switches to another sprite collection (e.g. another font), keeping the sprite id.
    /// </summary>
    public void SetCollectionData(tk2dSpriteCollectionData _data)
    {
        Sprite.SetSprite(_data, Sprite.spriteId);
    }
}
