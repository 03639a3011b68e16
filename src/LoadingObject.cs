using UnityEngine;

/// <summary>
/// ローディング演出_オブジェクト
/// </summary>
public class LoadingObject : MonoBehaviour {

	/// <summary>
	/// スプライト
	/// </summary>
	[SerializeField]
	private tk2dSpriteController mSprite;

	/// <summary>
	/// 生成率
	/// </summary>
	private int[] CREATE_PERCENT = {70, 80, 85, 88, 100};

	/// <summary>
	/// 生成数
	/// </summary>
	private int mCreateRand;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {

	}

	/// <summary>
	/// オブジェクトイネーブル時処理
	/// </summary>
	void OnEnable(){
		// Yields 0 to 99. With inclusive thresholds, pictures 0 to 4 get 71, 10, 5, 3 and 11 of
		// the 100 values, so one always matches.
		mCreateRand = Random.Range (0, 100);
		Debug.Log ("mCreateRand = " + mCreateRand);

		for (int i = 0; i < CREATE_PERCENT.Length; i++) {
			if(mCreateRand <= CREATE_PERCENT[i]){
				Debug.Log ("Create No = " + i);
				mSprite.TextureName = "loading_obj_"+i;
				break;
			}
		}

	}




}
