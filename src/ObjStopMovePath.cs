/*
 * Stops the iTween motion of the listed path objects when a ball, object or target touches this
 * collider. IS_MOMENT chooses between stopping on first contact, through the Enter callbacks, and
 * stopping only once the touching body has come to rest, through the Stay callbacks. Each check is
 * gated by per-tag flags. When IS_LAST_BALL is set, nothing happens unless the current stage's
 * stockNum is exactly 1.
 */
using UnityEngine;

public class ObjStopMovePath : MonoBehaviour {
	[SerializeField, Header("当たればOK(停止するまで判定しない場合はチェックを外す)")] private bool IS_MOMENT;
	[SerializeField, Header("ボールを確認")] private bool IS_BALL_CHECK;
	[SerializeField, Header("オブジェクトを確認")] private bool IS_OBJ_CHECK;
	[SerializeField, Header("ターゲットを確認")] private bool IS_TARGET_CHECK;
	[SerializeField, Header("最後の投球時のみ判定をする")] private bool IS_LAST_BALL;

	[SerializeField, Header("パス移動を停止させるオブジェクト")] private ObjMovePath[] mStopMovePathObjects;

    // Use this for initialization
    void Start () {
		if ( mStopMovePathObjects.Length == 0 ){
			// With no path objects there is nothing to stop, so the component removes itself and
			// none of its callbacks run.
			Destroy( this );
		}
    }

	void OnTriggerEnter( Collider _col ){
		// The Enter callbacks act only in moment mode; the Stay callbacks handle the opposite
		// case.
		if ( ! IS_MOMENT ){	return; }

		if (IS_LAST_BALL &&
			SingletonCustom<ChallengeStageManager>.Instance.GetStage().stockNum != 1
		){	return;	}

		if ( (IS_BALL_CHECK && _col.tag == "Ball")  ||
			 (IS_OBJ_CHECK && _col.tag == "Object") ||
			 (IS_TARGET_CHECK && _col.tag == "Target")
		){
			StopiTweenPaths();
		}
	}
	void OnCollisionEnter( Collision _col ){
		if ( ! IS_MOMENT ){	return; }

		if (IS_LAST_BALL &&
			SingletonCustom<ChallengeStageManager>.Instance.GetStage().stockNum != 1
		){	return;	}

		if ( (IS_BALL_CHECK && _col.gameObject.tag == "Ball")  ||
			 (IS_OBJ_CHECK && _col.gameObject.tag == "Object") ||
			 (IS_TARGET_CHECK && _col.gameObject.tag == "Target")
		){
			Debug.Log("CollisionEnter = " + _col.gameObject.name);
			StopiTweenPaths();
		}
	}

	void OnTriggerStay( Collider _col ){
		if ( IS_MOMENT ){	return; }

		if (IS_LAST_BALL &&
			SingletonCustom<ChallengeStageManager>.Instance.GetStage().stockNum != 1
		 ){	return;	}

		// The ball's rest state comes from the player manager. An object or target must first be
		// found in the stage manager, and the null test keeps IsStop from being called on a
		// missing entry.
		if ( (IS_BALL_CHECK && _col.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop() ) ||
			 (IS_OBJ_CHECK && _col.tag == "Object" && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop() ) ||
			 (IS_TARGET_CHECK && _col.tag == "Target" && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop() )
		){
			StopiTweenPaths();
		}
	}
	void OnCollisionStay( Collision _col ){
		if ( IS_MOMENT ){	return; }

		if (IS_LAST_BALL &&
			SingletonCustom<ChallengeStageManager>.Instance.GetStage().stockNum != 1
		 ){	return;	}

		if ( (IS_BALL_CHECK && _col.gameObject.tag == "Ball" && SingletonCustom<ChallengePlayerManager>.Instance.GetBall().IsStop() ) ||
			 (IS_OBJ_CHECK && _col.gameObject.tag == "Object" && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop() ) ||
			 (IS_TARGET_CHECK && _col.gameObject.tag == "Target" && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject) != null && SingletonCustom<ChallengeStageManager>.Instance.GetObj(_col.gameObject).IsStop() )
		){
			StopiTweenPaths();
		}
	}

	private void StopiTweenPaths(){
		for (int i = 0; i < mStopMovePathObjects.Length; ++i ){
			// iTween.Stop on a GameObject halts every tween running on it, not only path movement.
			iTween.Stop( mStopMovePathObjects[i].gameObject );
		}
	}
}
