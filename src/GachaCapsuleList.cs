using UnityEngine;

/// <summary>
/// ガチャカプセル一覧 (left from a capsule gacha)
/// </summary>
public class GachaCapsuleList : MonoBehaviour
{
	[SerializeField, Header("ガチャシーン")]
	private Scene_Gacha sceneGacha;

	public void SlowMotion()
	{
		sceneGacha.SlowMotion();
	}
}
