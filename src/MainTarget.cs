/*
 * Scores a hit by its distance from this target's centre, using targetList as rings listed from
 * the inside out, and passes the ring's score with the current player, shot and throw numbers to
 * ScoreManager.
 */
using UnityEngine;

public class MainTarget : TargetScript
{
	[System.Serializable]
	public class TargetInfo
	{
		public float dis;
		public int score;
	}

	public TargetInfo[] targetList;

	/// <summary>
	/// Returns the first ring whose dis exceeds the distance, with the last entry as the fallback.
	/// With dis values {0.1, 0.3, 0.6}, a distance of 0.2 gives 1 and 0.7 gives 2. An empty list
	/// returns -1.
	/// </summary>
	public int CalcScoreIdx(float _dis) 
	{
		for(int i = 0; i < targetList.Length - 1;i++)
		{
			if(targetList[i].dis > _dis)
			{
				return i;
			}
		}

		return targetList.Length - 1;
	}

	public override void Hit(Vector3 hitPos)
	{
		float dis = Vector3.Distance(transform.position, hitPos);

		int scoreIdx = CalcScoreIdx(dis);

		Debug.Log("ターゲット" + hitPos);

		// The shot number comes from RealTimeGameManager in real-time mode and from
		// MainGameManager otherwise.
		SingletonCustom<ScoreManager>.Instance.SetScore
		(
			SingletonCustom<MainPlayerManager>.Instance.NowMemberNo,
			GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME) ? SingletonPhoton<RealTimeGameManager>.Instance.PlayShotNo : SingletonCustom<MainGameManager>.Instance.PlayShotNo,
			SingletonCustom<MainPlayerManager>.Instance.NowThrowNo,
			targetList[scoreIdx].score,
			SingletonPhoton<MainBallManager>.Instance.IsGutter
		);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		for (int i = 0; i < targetList.Length; i++)
		{
			// Draws one blue wire sphere per ring, at its dis radius, in the editor view.
			Gizmos.DrawWireSphere(transform.position - new Vector3(0f, 0f, 0f), targetList[i].dis);
		}
	}
}
