using UnityEngine;

/// <summary>
/// ガチャボール (left from a capsule gacha: only its colour decides the rarity table, see Scene_Gacha.rareBall)
/// </summary>
public class GachaBall : MonoBehaviour
{
	public enum ColorType
	{
		Bronze,
		Gold
	}
}
