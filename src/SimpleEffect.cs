using UnityEngine;

/// <summary>
/// クラス：シンプルなエフェクト
/// </summary>
public class SimpleEffect : MonoBehaviourExtension {
	/// <summary>削除までの時間</summary>
	[SerializeField, Header("削除までの時間")]
	private float lifeTime;

	/// <summary>
	/// 破棄時間設定
	/// </summary>
	private void Start() {
		// The object destroys itself lifeTime seconds after Start.
		this.WaitAfterExec(this.lifeTime, () => {
			Destroy(this.gameObject);
		});
	}
}
