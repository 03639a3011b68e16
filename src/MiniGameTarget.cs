/*
 * Spinning roulette that scores where the ball hits it. Start measures each border anchor's angle
 * from the base borderline. Update spins the parent, accelerating until a hit and then decaying to
 * a stop. A collision with a Ball-tagged object maps the contact point to a sector and passes that
 * sector's points to MiniGameManager, and ShowResult fires once the wheel is still.
 */
using UnityEngine;

public class MiniGameTarget : TargetScript
{
	[SerializeField]
	[Header ("点数の基準となる境界アンカー")]
	private Transform pointBaseBorderlineAnchor;

	[SerializeField]
	[Header ("点数の境界アンカー(左回りに指定)")]
	private Transform[] pointBorderlineAnchors;

	[SerializeField]
	[Header ("ポイント(左上から左回りで指定)")]
	private int[] points;

	/// <summary>
	/// Border angles in degrees plus a closing 360. points needs one more entry than
	/// pointBorderlineAnchors, and the anchors must be ordered so these angles ascend.
	/// </summary>
	private float[] vecAngles;

	private float rotateSpeed;
	private bool isRotate = true;
	private bool isShowResult;

	const float MAX_ROTATE_SPEED = 10;
	const float ADD_ROTATE_SPEED = 0.2f;

	public bool IsRotate { set { isRotate = value; } }

	private bool isHitArrow;
	public bool IsHitArrow { get { return isHitArrow; }}

	private float slowDown;

	private void Start()
	{
		vecAngles = new float[pointBorderlineAnchors.Length+1];

		for (int i = 0; i < vecAngles.Length - 1; i++)
		{
			vecAngles[i] = CalcVecAngle(pointBorderlineAnchors[i].position);
		}

		vecAngles[vecAngles.Length - 1] = 360;
	}

	private void Update()
	{
		Vector3 rotate = Vector3.zero;
		
		if (isRotate)
		{
			// Speed is in degrees per frame: +0.2 each frame up to 10 while spinning, then ×0.98
			// each frame until under 0.2, when it snaps to 0. From 10, that takes about 194
			// frames.
			rotateSpeed = (rotateSpeed >= MAX_ROTATE_SPEED) ? MAX_ROTATE_SPEED : rotateSpeed + ADD_ROTATE_SPEED;
		}
		else
		{
			rotateSpeed = (rotateSpeed < ADD_ROTATE_SPEED) ? 0 : rotateSpeed * 0.98f;
		}

		rotate.z = rotateSpeed;
		gameObject.transform.parent.Rotate(-rotate);

		// Speed is raised before this check, so the initial 0 never triggers a result;
		// isShowResult makes it fire once.
		if (!isShowResult && rotateSpeed <= 0)
		{
			SingletonCustom<MiniGameManager>.Instance.ShowResult();
			isShowResult = true;
		}

	}

	private float CalcVecAngle(Vector3 _pos)
	{
		// 基準の境界ベクトルを求める
		Vector3 baseVec = pointBaseBorderlineAnchor.position - gameObject.transform.position;

		// 角度を求めたい方向ベクトルを求める
		Vector3 vec = _pos - gameObject.transform.position;

		// 2つのベクトルを基準に角度を求める
		float a = CalcManager.Rot(Vector3.zero, baseVec, vec, Vector3.forward);

		// A negative angle is shifted by 360, e.g. −30 becomes 330.
		a = (a < 0) ? a + 360 : a;

		return a;
	}

	public void Hit(Vector3 _pos)
	{
		// ある球から見て、どの区間にいるのかを計算する
		float vecAngle = CalcVecAngle(_pos);

		int idx = 0;
		// The first border at or beyond the hit angle gives the sector: with vecAngles {90, 180,
		// 270, 360}, a hit at 200 gives idx 2.
		for (idx = 0; idx < vecAngles.Length; idx++)
		{
			if(vecAngles[idx] >= vecAngle)
			{
				break;
			}
		}

		float slow = 0;
		if (idx > 0)
		{
			// Sector midpoint, e.g. (180+270)/2 = 225; the first sector uses half its upper
			// border.
			slow = (vecAngles[idx - 1] + vecAngles[idx]) / 2;
		}
		else
		{
			slow = vecAngles[idx] / 2;
		}

		slowDown = slow;
		// 計算した数値を渡す
		SingletonCustom<MiniGameManager>.Instance.GetPointValue = points[idx];
	}

	private void OnCollisionEnter(Collision other)
	{
		// Only objects tagged Ball count; the hit stops acceleration, so Update begins the decay.
		if (other.gameObject.tag == "Ball")
		{
			isHitArrow = true;
			isRotate = false;
			Hit(other.gameObject.transform.position);
		}
	}

	/// <summary>
	/// Marks the result as shown, so Update will not call ShowResult.
	/// </summary>
	public void ShowResultEnd()
	{
		isShowResult = true;
	}
}
