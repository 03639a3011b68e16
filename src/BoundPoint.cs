/*
 * Plays a fading ring pulse: SetWave restores the scale saved in Start, resets the cached material
 * to white and fades it to transparent over half a second.
 */
using UnityEngine;

/// <summary>
/// クラス：バウンドポイント　ポイント加算処理
/// </summary>
public class BoundPoint : MonoBehaviourExtension {
	/// <summary>初期拡大サイズ</summary>
	private Vector3 defScale;
	/// <summary>黄色リングマテリアル</summary>
	private Material mat;

	/// <summary>
	/// WAVEエフェクト開始
	/// </summary>
	public void SetWave() {
		// Stopping earlier tweens first keeps a previous fade from running alongside the new one.
		iTween.Stop(this.gameObject);
		this.transform.localScale = this.defScale;
		mat.SetColor("_Color", Color.white);
		iTween.ColorTo(this.gameObject, new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.5f);
	}

	/// <summary>
	/// 初期拡大率取得
	/// </summary>
	private void Start() {
		this.defScale = this.transform.localScale;
		this.mat = this.GetComponent<MeshRenderer>().material;
	}
}
