using UnityEngine;

/// <summary>
/// One row of the offline multi result ranking: rank sprite, crown, player number and colour, score.
/// </summary>
public class ResultPlayerRank : MonoBehaviour
{
	[SerializeField, Header("順位")]
	private tk2dSpriteController rank;

	private float heightHalf = 52.5f;

	[SerializeField, Header("王冠")]
	private GameObject crown;

	[SerializeField, Header("プレイヤー色")]
	private tk2dSlicedController playerColor;

	[SerializeField, Header("プレイヤー番号")]
	private TextMesh playerNoText;

	[SerializeField, Header("スコア")]
	private NumberSpriteManager score;

	public void Init(int _rank, int _playerNo, int _score)
	{
		// The rank sprite name holds a "0" that becomes the rank number.
		rank.TextureName = rank.TextureName.Replace("0", _rank.ToString());
		playerColor.Color = GameDataParams.PlayerColor[_playerNo];
		playerNoText.text = (_playerNo + 1) + "P";

		//1位以外は順位の数字を縮小、1位なら王冠表示
		if (_rank != 0)
		{
			rank.SetScale(0.7f);
		}
		else
		{
			crown.SetActive(true);
		}

		score.SetNumber(_score.ToString(), _rank == 0 ? 0.53f : 0.46f);
	}

	/// <summary>
	/// Rank 0 uses the full half height, other ranks 82.5% of it.
	/// </summary>
	public float GetHeightHalf(int _rank = 0)
	{
		if (_rank == 0)
		{
			return heightHalf;
		}
		return heightHalf * 0.825f;
	}
}
