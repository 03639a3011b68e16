using UnityEngine;

/// <summary>
/// Full score boards of every member, stacked and centred, for the result and pause screens.
/// </summary>
public class ResultScoreBoardFull : MonoBehaviour
{
	[SerializeField, Header("ボード間隔")]
	private float BOARD_OFFSET = 110f;

	[SerializeField, Header("ボードの大きさ")]
	private float BOARD_SCALE = 0.5f;

	private ScoreBoard[] boardList = new ScoreBoard[0];

	public void Init()
	{
		int memberNum = SingletonCustom<MainPlayerManager>.Instance.MemberNum;
		boardList = new ScoreBoard[memberNum];
		float y = BOARD_OFFSET * (memberNum - 1) * 0.5f;

		for (int i = 0; i < memberNum; i++)
		{
			// The frame count comes from the score data: in a real-time match the shot count lives in RealTimeGameManager.
			int frameNum = SingletonCustom<ScoreManager>.Instance.GetScoreData(i).frameList.Length;
			boardList[i] = (Instantiate(Resources.Load("UI/ScoreBoard/ScoreBoardFull"), transform.position, Quaternion.identity, transform) as GameObject).GetComponent<ScoreBoard>();
			boardList[i].Init(frameNum, SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i], frameNum, true);
			boardList[i].transform.SetLocalPosition(0f, y, 0f);
			boardList[i].transform.SetLocalScale(BOARD_SCALE, BOARD_SCALE, 1f);
			y -= BOARD_OFFSET;
		}

		UpdateScore();
	}

	/// <summary>
	/// The extra background height the boards need beyond two members.
	/// </summary>
	public float GetAddSize()
	{
		return BOARD_OFFSET * Mathf.Max(0, boardList.Length - 2);
	}

	public void UpdateScore()
	{
		for (int i = 0; i < boardList.Length; i++)
		{
			ScoreManager.ScoreData data = SingletonCustom<ScoreManager>.Instance.GetScoreData(i);
			boardList[i].SetData(data, data.frameList.Length, true);
		}
	}
}
