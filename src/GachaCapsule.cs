using UnityEngine;

/// <summary>
/// ガチャカプセル (left from a capsule gacha: Scene_Gacha only keeps a list of the prefabs)
/// </summary>
public class GachaCapsule : MonoBehaviour
{
}
