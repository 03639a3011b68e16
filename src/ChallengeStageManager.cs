/*
 * Builds the current challenge stage and answers questions about it. CreateStage instantiates the
 * prefab for the saved area and stage under the creation anchor. It then sets the desks,
 * colliders, desk end point and shooting range from the stage's flags. Every other query delegates
 * to that instance, so CreateStage must run first.
 */
using UnityEngine;

/// <summary>
/// チャレンジステージ管理クラス
/// </summary>
public class ChallengeStageManager : SingletonCustom<ChallengeStageManager>
{
	[SerializeField,Header("チャレンジ生成アンカー")]
	Transform stageCreateAnchor;
	ChallengeStage challengeStage;

	[SerializeField,Header("カメラ注視点")]
	Vector3 cameraAngleVec;
	public Vector3 CameraAngleVec{ get { return cameraAngleVec; } }

	[SerializeField,Header("机オブジェクト（手前）"),Space(20)]
	GameObject deskObject_Front;
	[SerializeField,Header("机オブジェクト（奥）")]
	GameObject deskObject_Back;

	[SerializeField,Header("机コライダー（ワイド）")]
	BoxCollider deskColliderWide;

	[SerializeField, Header("机の終点位置（手前の机）")]
	Transform deskEnd_Near;
	[SerializeField, Header("机の終点位置（奥の机）")]
	Transform deskEnd_Far;
	/// <summary>
	/// Stays zero if the stage shows no desk.
	/// </summary>
	Vector3 deskEndPoint = Vector3.zero;
	public Vector3 DeskEndPoint { get { return deskEndPoint; } }

	[SerializeField,Header("ArcheryField_Base")]
	GameObject shootRange;

	int serveMachineNo;

	public void CreateStage()
	{
		// ステージ生成
		challengeStage = Instantiate(
			SingletonCustom<ChallengeStageData>.Instance.GetStagePrefab(GameSaveData.GetSelectChallengeAreaNo(), 
			GameSaveData.GetSelectChallengeStageNo()), 
			stageCreateAnchor.transform.position, Quaternion.identity, stageCreateAnchor);

		deskObject_Front.SetActive(challengeStage.isDeskNear);
		deskObject_Back.SetActive(challengeStage.isDeskFar);

		// With both desks, their separate colliders are switched off in favour of the single wide
		// collider. With one desk or none, the wide collider is off and the individual colliders
		// are left as they are.
		if (challengeStage.isDeskNear && challengeStage.isDeskFar)
		{
			deskObject_Front.GetComponent<BoxCollider>().enabled = false;
			deskObject_Back.GetComponent<BoxCollider>().enabled = false;
			deskColliderWide.enabled = true;
		}
		else
		{
			deskColliderWide.enabled = false;
		}

		if (challengeStage.isDeskNear)
		{
			deskEndPoint = deskEnd_Near.transform.position;
		}
		// Checked after the near desk, so the far desk's end point wins when both desks are
		// present.
		if (challengeStage.isDeskFar)
		{
			deskEndPoint = deskEnd_Far.transform.position;
		}

		// Only stages flagged near move the range. Other stages leave its position unchanged.
		if(challengeStage.isNear)
		{
			shootRange.transform.localPosition = new Vector3(0f, 7.302f, -0.65f);
		}
	}

	public bool IsAllObjStopOrDrop()
	{
		return challengeStage.IsAllObjStopOrDrop();
	}

	public ChallengeStage GetStage()
	{
		return challengeStage;
	}

	public bool CheckPlayType(ChallengeData.PlayType _type)
	{
		return challengeStage.playType == _type;
	}
	public bool CheckClearType(ChallengeData.ClearType _type)
	{
		return challengeStage.clearType == _type;
	}

	//--------------------------------------------------
	public ChallengeObj GetObj(GameObject _obj)
	{
		return challengeStage.GetObj(_obj);
	}
}
