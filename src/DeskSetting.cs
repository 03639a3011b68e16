/*
 * Holds the scene references for one desk layout: its desk type, camera start position, front and
 * back colliders, and the objects placed in its areas. GetFallObjectIdx reports which area objects
 * have dropped below a fixed height. SetSuspendResume destroys one of those objects by index.
 * SetDrop scatters the front and back objects at random inside the two drop colliders it is given.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クラス：机の設定
/// </summary>
public class DeskSetting : MonoBehaviour {
	/// <summary>エリア配置オブジェクト</summary>
	[SerializeField, Header("エリア配置オブジェクト配列")]
	private GameObject[] arrayAreaObj;
	/// <summary>机の種類</summary>
	[SerializeField, Header("机種別")]
	private GameDataParams.DeskType deskType;
	/// <summary>手前配置オブジェクト</summary>
	[SerializeField, Header("手前サイド配置オブジェクト")]
	private GameObject[] arrayObjFront;
	/// <summary>奥配置オブジェクト</summary>
	[SerializeField, Header("奥サイド配置オブジェクト")]
	private GameObject[] arrayObjBack;
	/// <summary>手前当たり判定</summary>
	[SerializeField, Header("手前サイド当たり判定")]
	private BoxCollider colFront;
	/// <summary>奥当たり判定</summary>
	[SerializeField, Header("奥サイド当たり判定")]
	private BoxCollider colBack;
	/// <summary>カメラ開始地点</summary>
	[SerializeField, Header("カメラ開始地点")]
	private Vector3 posDefCamera = new Vector3(0.0f, 16.48f, -5.06f);

	/// <summary>カメラ開始地点取得</summary>
	public Vector3 PosDefCamera {
		get { return this.posDefCamera; }
	}
	/// <summary>机の種類</summary>
	public GameDataParams.DeskType DeskType {
		get { return this.deskType; }
	}

	/// <summary>
	/// 机No取得
	/// </summary>
	public int GetDeskNo() {
		// The desk number is the enum's underlying integer value.
		return (int)this.deskType;
	}

	/// <summary>
	/// 手前判定取得
	/// </summary>
	public BoxCollider GetFrontCol() {
		return this.colFront;
	}

	/// <summary>
	/// 奥判定取得
	/// </summary>
	public BoxCollider GetBackCol() {
		return this.colBack;
	}

	/// <summary>
	/// 下に落ちたオブジェクト番号を取得
	/// </summary>
	public List<int> GetFallObjectIdx() {
		List<int> ret_list = new List<int>();

		// Returned indices point into arrayAreaObj, so they can be passed back to
		// SetSuspendResume; null entries, including destroyed objects, are skipped.
		for(int i = 0; i < this.arrayAreaObj.Length; i++) {
			if(this.arrayAreaObj[i] != null) {
				// The Rigidbody is taken from the object itself, or else from a child; an object
				// with neither is never reported.
				Rigidbody rigidbody = this.arrayAreaObj[i].GetComponent<Rigidbody>();
				if(rigidbody == null) {
					rigidbody = this.arrayAreaObj[i].GetComponentInChildren<Rigidbody>();
				}

				if(rigidbody != null) {
					// An object counts as fallen once its body is at or below world height 670.
					if(rigidbody.transform.position.y <= 670.0f) {
						ret_list.Add(i);
					}
				}
			}
		}

		return ret_list;
	}

	/// <summary>
	/// 復帰中断時の消失
	/// </summary>
	/// <param name="_idx">インデックス</param>
	public void SetSuspendResume(int _idx) {
		// Expects an index into arrayAreaObj, such as one returned by GetFallObjectIdx.
		if(this.arrayAreaObj[_idx] != null) {
			Destroy(this.arrayAreaObj[_idx]);
		}
	}

	/// <summary>
	/// 設置位置調整
	/// </summary>
	public void SetDrop(BoxCollider[] _array_drop_col) {
		// Element 0 of the given array is the front drop area and element 1 the back one. X and Z
		// get a random offset around the collider's local position within size/2.5, and Y keeps
		// its height. For example, size.x 10 gives an offset in [-4, 4].
		for(int i = 0; i < this.arrayObjFront.Length; i++) {
			this.arrayObjFront[i].transform.localPosition = new Vector3(
				_array_drop_col[0].transform.localPosition.x + Random.Range(-_array_drop_col[0].size.x / 2.5f, _array_drop_col[0].size.x / 2.5f),
				this.arrayObjFront[i].transform.localPosition.y,
				_array_drop_col[0].transform.localPosition.z + Random.Range(-_array_drop_col[0].size.z / 2.5f, _array_drop_col[0].size.z / 2.5f)
			);
		}

		// Back objects use a tighter spread of size/3, so a collider 9 wide gives offsets in [-3,
		// 3].
		for(int i = 0; i < this.arrayObjBack.Length; i++) {
			this.arrayObjBack[i].transform.localPosition = new Vector3(
				_array_drop_col[1].transform.localPosition.x + Random.Range(-_array_drop_col[1].size.x / 3.0f, _array_drop_col[1].size.x / 3.0f),
				this.arrayObjBack[i].transform.localPosition.y,
				_array_drop_col[1].transform.localPosition.z + Random.Range(-_array_drop_col[1].size.z / 3.0f, _array_drop_col[1].size.z / 3.0f)
			);
		}
	}
}
