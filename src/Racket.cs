using UnityEngine;

/// <summary>
/// ラケット: base of ChallengeRacket (a table-tennis leftover). It holds the serve point.
/// </summary>
public class Racket : MonoBehaviour
{
	/// <summary>
	/// Top of the band in which a tossed ball can be hit; the ball plane is at y 7.35.
	/// </summary>
	public const float BALL_HEIGHT_MAX = 7.8f;

	[SerializeField, Header("サーブ位置")]
	protected Transform servePoint;

	/// <summary>
	/// 初期化 (nothing to set up beyond the serialized serve point)
	/// </summary>
	public void Init()
	{
	}
}
