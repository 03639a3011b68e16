using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the online pen picker; shows the pen at index as a 3D model with a color-variant
/// badge.
/// </summary>
public class OnlineSelectList : MonoBehaviour {

	// ペンの添え字
	public int index;

	// 選択中のペン
	private GameObject selectRacketObj;

	// ペン一覧生成マネージャー
	[SerializeField] private BowAndArrowListManager racketListManager = null;

	// カラー表示ペンのアイコン
	[SerializeField] private GameObject colorIcon = null;

	// -------------------------------------------------------------------------
	/// ペンセット
	public void SetRacket(int _index) {
	
		// 添え字取得
		index = _index;

		// ペンが存在しない場合
		if (GameDataParams.GetBallNum() <= _index) {
			// The cell is hidden, as the list hides slots with no pen, so its old model and
			// out-of-range index can't be picked.
			gameObject.SetActive(false);
			return;	// 処理を行わない
		}

		// ペン生成
		CreateSelectRacket(index);

		// カラー表示可能数取得
		int count = GameSaveData.GetUnlockRacketOtherColorNum(_index);

		// カラー表示がアンロックされている場合
		if (count >= 1) {
			// The badge appears once at least one extra color is unlocked; the model itself is
			// always built in COLOR_0.
			colorIcon.SetActive(true);	// 表示する
		} else {
			colorIcon.SetActive(false);	// 表示しない
		}
	}

	// -------------------------------------------------------------------------
	/// 添え字取得
	public int GetIndex() {
		return index;
	}

	// -------------------------------------------------------------------------
	/// ペン生成
	private void CreateSelectRacket(int _no) {

		// ペンが表示されている場合
		if (selectRacketObj != null) {

			// ペン削除
			Destroy(selectRacketObj); 
		}

		// ペン生成
		selectRacketObj = racketListManager.InstantiateObj<GameObject>(_no, GameSaveData.RACKET_COLOR_TYPE.COLOR_0, transform.position, Quaternion.identity, null);

		// ペン親オブジェクト変更
		selectRacketObj.transform.parent = transform;

		// ペンサイズ変更
		selectRacketObj.transform.localScale = GameDataParams.GetBallData(_no).buttonSize * 0.8f;

		// ペンオフセット変更
		selectRacketObj.transform.localPosition = GameDataParams.GetBallData(_no).buttonOffset * 0.8f;
		// Pulls the model 50 units toward the camera in local space so it draws in front of the
		// cell background.
		selectRacketObj.transform.SetLocalPositionZ(-50f);

		// ペン回転更新
		selectRacketObj.transform.eulerAngles = GameDataParams.GetBallData(_no).eulerAngles;

		// コライダー無効
		selectRacketObj.GetComponent<BowAndArrowScript>().ArrowCollider.enabled = false;
	}
}
