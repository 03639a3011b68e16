using UnityEngine;

/// <summary>
/// クラス：スコアボード　オンライン対戦用
/// </summary>
public class ScoreBoardMulti : MonoBehaviourExtension {
	/// <summary>ポイント配列</summary>
	[SerializeField, Header("ポイント")]
	private ScoreSprite[] arrayPointSprite;
	/// <summary>手前プレイヤーセットスプライト配列</summary>
	[SerializeField, Header("手前プレイヤーセット画像")]
	private tk2dSprite[] arrayFrontPlaterSetSprite;
	/// <summary>奥プレイヤーセットスプライト配列</summary>
	[SerializeField, Header("奥プレイヤーセット画像")]
	private tk2dSprite[] arrayBackPlayerSetSprite;

	/// <summary>
	/// 指定したプレイヤーボードの数値を更新
	/// </summary>
	/// <param name="_racket_no">ラケット番号</param>
	public void ShowSetEffect(int _racket_no) {
		
	}

	/// <summary>
	/// 表示更新
	/// </summary>
	public void Refresh() {
		
	}
}
