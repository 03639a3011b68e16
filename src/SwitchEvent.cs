/*
 * Makes a trigger act as a switch: when a ball, object or target enters it, each enabled option
 * fires. The options are enabling an ObjMove, deactivating or activating objects, moving objects
 * to the switch's position, and tipping an object over. The options are independent, and any
 * combination runs in a fixed order.
 */
using UnityEngine;

public class SwitchEvent : MonoBehaviour {
	[SerializeField, Header("移動する")] private bool onSwitchMoveFlag;
	[SerializeField, Header("移動するオブジェクトを指定")] private GameObject onSwitchTargetMoveObj;
	[SerializeField, Header("消える")] private bool onSwitchVanishFlag;
	[SerializeField, Header("消すオブジェクトを指定")] private GameObject[] onSwitchTargetVanishObjs;
	[SerializeField, Header("出現させる")] private bool onSwitchAppearanceFlag;
	[SerializeField, Header("出現させるオブジェクトを指定")] private GameObject[] onSwitchTargetAppearanceObjs;
	[SerializeField, Header("座標を一致させる")] private bool onSwitchSomePositionFlag;
	[SerializeField, Header("同座標へ移動させるオブジェクトを指定")] private GameObject[] onSwitchTargetSamePosObjs;
	[SerializeField, Header("倒れる")] private bool onSwitchFallObj;
	[SerializeField, Header("-Z方向に倒す")] private bool fallObjRight;
	[SerializeField, Header("+Z方向に倒す")] private bool fallObjLeft;
	[SerializeField, Header("-X方向に倒す")] private bool fallObjInnerPart;
	[SerializeField, Header("+X方向に倒す")] private bool fallObjThisSide;
	[SerializeField, Header("倒すオブジェクトを指定")] private GameObject onSwitchTargetFallObj;

	private ObjMove objMove;

	// Use this for initialization
	void Start () {
		if ( onSwitchMoveFlag ){
			// objMove is looked up only when movement is enabled, and the flag is checked again
			// before use, so it is never read otherwise.
			objMove = onSwitchTargetMoveObj.GetComponent<ObjMove>();
		}
	}

	//	すり抜けオブジェクト侵入
	void OnTriggerEnter( Collider _col ){
		Debug.Log("_col = " + _col.gameObject.name);
		if ( _col.tag == "Ball" || _col.tag == "Object" || _col.gameObject.tag == "Target" ){

			//---オブジェクトが移動する画面効果
			if ( onSwitchMoveFlag ){
				if ( !objMove.enabled ){
					objMove.enabled = true;
				}
			}

			//---座標を変化させるオブジェクトを移動
			//オブジェクトを消す
			if ( onSwitchVanishFlag ){
				for ( int i = 0; i < onSwitchTargetVanishObjs.Length; ++i ){
					onSwitchTargetVanishObjs[i].SetActive( false );
				}
			}

			//オブジェクトを出現させる
			if ( onSwitchAppearanceFlag ){
				for ( int i = 0; i < onSwitchTargetAppearanceObjs.Length; ++i ){
					onSwitchTargetAppearanceObjs[i].SetActive( true );
				}
			}

			//別オブジェクトの座標を合わせる
			if ( onSwitchSomePositionFlag ){
				for ( int i = 0; i < onSwitchTargetSamePosObjs.Length; ++i ){
					// Snaps to the switch's world position at the moment of entry; there is no
					// later tracking.
					onSwitchTargetSamePosObjs[i].transform.position = gameObject.transform.position;
				}
			}

			//オブジェクトを倒す
			if ( onSwitchFallObj ){
				//Rigidbody が存在しない場合	追加
				if ( onSwitchTargetFallObj.GetComponent<Rigidbody>() == null ){
					// A newly added Rigidbody is non-kinematic and uses gravity by default,
					// matching the else branch, which releases an existing kinematic body.
					onSwitchTargetFallObj.AddComponent<Rigidbody>();
				}else {
					onSwitchTargetFallObj.GetComponent<Rigidbody>().isKinematic = false;
				}

				// Each tilt flag adds a 15-degree rotation, so opposite flags cancel out. Every
				// new entry rotates the object again.
				if ( fallObjRight ){
					onSwitchTargetFallObj.transform.Rotate( new Vector3( 15, 0, 0 ) );
				}
				if ( fallObjLeft ){
					onSwitchTargetFallObj.transform.Rotate( new Vector3( -15, 0, 0 ) );
				}
				if ( fallObjInnerPart ){
					onSwitchTargetFallObj.transform.Rotate( new Vector3( 0, 0, 15 ) );
				}
				if ( fallObjThisSide ){
					onSwitchTargetFallObj.transform.Rotate( new Vector3( 0, 0, -15 ) );
				}
			}
		}
	}

}
