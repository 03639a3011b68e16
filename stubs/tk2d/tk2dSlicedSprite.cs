// Stand-in for 2D Toolkit (tk2dSlicedSprite): a nine-sliced sprite with its size in pixels (not a tk2dSprite).
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50f, 50f);

    public override Bounds GetBounds() { return new Bounds(Vector3.zero, Vector3.Scale(dimensions, scale)); }
}
