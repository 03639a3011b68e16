// Stand-in for 2D Toolkit (tk2dBaseSprite): a sprite component that holds its colour, scale and sprite; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    [SerializeField] string spriteName = "";

    // The collection's definition of the current sprite, or one that only carries the name set.
    public tk2dSpriteDefinition CurrentSprite =>
        Collection != null && spriteId >= 0 && spriteId < Collection.Count ? Collection.spriteDefinitions[spriteId] : new tk2dSpriteDefinition { name = spriteName };

    public void SetSprite(string name)
    {
        spriteName = name;
        spriteId = Collection != null ? Collection.GetSpriteIdByName(name) : -1;
    }

    public void SetSprite(tk2dSpriteCollectionData collection, int id)
    {
        Collection = collection;
        spriteId = id;
        if (id >= 0 && id < collection.Count) spriteName = collection.spriteDefinitions[id].name;
    }

    // local bounds of the sprite: its definition's size times scale
    public virtual Bounds GetBounds() { return new Bounds(Vector3.zero, Vector3.Scale(CurrentSprite.size, scale)); }

    public void Build() { }
}
