/*
 * Draws an integer as a row of digit sprites named spriteName plus the digit, hides unused slots
 * and re-centres the visible ones.
 */
using UnityEngine;

/// <summary>
/// クラス：ポイント表示
/// </summary>
public class ScoreSprite : MonoBehaviourExtension {
	/// <summary>スプライト名称</summary>
	[Header("スプライト名称")]
	public string spriteName = string.Empty;
	/// <summary>数字スプライト配列</summary>
	[SerializeField, Header("数字表示用スプライト")]
	private tk2dSprite[] arraySpNum;
	/// <summary>スプライトの位置調整のためのスプライトサイズ</summary>
	private float sizeSprite;
	/// <summary>スプライト間スペース</summary>
	[Header("スプライト間スペース")]
	public float marginNum = 0.0f;
	/// <summary>初期位置</summary>
	public Vector3 PosDefault { get; set; }

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="_num">数値</param>
	public void Set(int _num) {
		int digit = _num.ToString().Length;

		for(int i = 0; i < arraySpNum.Length; i++) {
			arraySpNum[i].gameObject.SetActive(i < digit);

			if(arraySpNum[i].gameObject.activeSelf) {
				// Slot 0 gets the ones digit, slot 1 the tens, and so on: for 305 the slots show
				// 5, 0 and 3.
				arraySpNum[i].SetSprite(this.spriteName + _num % 10);
				_num = _num / 10;
			}
		}

		// 配置し直し
		float pos_x = this.sizeSprite * (digit - 1);
		// Slots sit one full sprite width apart, shifted so the digits are centred. With a
		// half-width of 10 and three digits, the x positions are 20, 0 and -20.
		for(int i = 0; i < arraySpNum.Length; i++) {
			arraySpNum[i].transform.SetLocalPositionX(pos_x - (i * (this.sizeSprite * 2.0f)));
		}
	}

	/// <summary>
	/// スプライトのサイズを取得
	/// </summary>
	private void Awake() {
		if(arraySpNum.Length > 0) {
			this.sizeSprite = arraySpNum[0].GetComponent<Renderer>().bounds.size.x / 2.0f;

			this.PosDefault = arraySpNum[0].transform.localPosition;
		}
	}
}
