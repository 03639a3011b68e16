// Stand-in for 2D Toolkit (tk2dSpriteCollectionData, tk2dSpriteDefinition): a list of named sprites.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public int Count => spriteDefinitions.Length;

    public int GetSpriteIdByName(string name) { return Array.FindIndex(spriteDefinitions, d => d.name == name); }
}

[Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
    public Vector2 size = Vector2.one;
}
