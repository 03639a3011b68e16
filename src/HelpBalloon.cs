/*
 * Pops a balloon open with an overshooting scale-up, keeps it shown, then hides it;
 * StartProduction returns that whole time so callers can wait for it.
 */
using UnityEngine;

/// <summary>
/// ヘルプ吹き出し演出
/// </summary>
public class HelpBalloon : MonoBehaviour
{
	[SerializeField, Header("吹き出し")]
	private GameObject balloon;

	[SerializeField, Header("拡大時間")]
	private float SCALE_TIME = 0.2f;

	[SerializeField, Header("表示時間")]
	private float SHOW_TIME = 2f;

	/// <summary>
	/// 演出開始
	/// </summary>
	/// <returns>演出にかかる時間</returns>
	public float StartProduction()
	{
		// Cancelling the pending hide and running tween lets a call mid-show restart the timing
		// instead of hiding early.
		CancelInvoke("EndProduction");
		iTween.Stop(balloon);

		balloon.SetActive(true);
		balloon.transform.SetLocalScale(0f, 0f, 1f);
		iTween.ScaleTo(balloon, iTween.Hash(
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, SCALE_TIME,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

		Invoke("EndProduction", SCALE_TIME + SHOW_TIME);

		return SCALE_TIME + SHOW_TIME;
	}

	void EndProduction()
	{
		balloon.SetActive(false);
	}
}
