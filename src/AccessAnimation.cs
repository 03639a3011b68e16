/*
 * Plays a looping intro animation. After StartAnimation, FixedUpdate counts down, and every three
 * seconds PlayAnimation puts the ball and the frozen pin back at their anchors. It then tweens the
 * ball toward ballMoveAnchor while shrinking it, and rocks it with damped rotations. Call Init
 * before StartAnimation, because both do nothing once startFlg is set. EndAnimation clears the
 * flag so no new cycle starts.
 */
using UnityEngine;

public class AccessAnimation : MonoBehaviour
{
	[SerializeField]
	private GameObject ball;
	private const float INTERVAL_TIME = 3f;
	private Vector3 velocity = Vector3.zero;
	private float intervalTime = INTERVAL_TIME;
	private float arrowTremblingAngle;
	private int arrowTremblingCount;
	private float MOVE_TIME = 0.7f;
	private bool startFlg;

	private void Start()
	{
		velocity = Vector3.zero;
	}

	private void FixedUpdate()
	{
		if (startFlg)
		{
			// FixedUpdate reads Time.deltaTime, which there equals the fixed step, so the
			// countdown runs in seconds.
			if (intervalTime > 0)
			{
				intervalTime -= Time.deltaTime;
			}
			else
			{
				PlayAnimation();
			}
		}
	}

	public void Init()
	{
		if (startFlg) { return; }
		iTween.Stop(ball.gameObject);
		intervalTime = INTERVAL_TIME;
		ball.transform.position = ballInitAnchor.position;
		ball.transform.localEulerAngles = Vector3.zero;
		ball.transform.SetLocalScale(2f, 2f, 1f);
		pinObj.transform.position = pinInitAnchor.position;
		pinObj.transform.rotation = Quaternion.identity;
		// Freezing every axis keeps the pin rigidbody at its anchor instead of letting physics
		// move it.
		pinObj.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
			RigidbodyConstraints.FreezeRotationX |RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		arrowTremblingCount = 0;
	}

	public void StartAnimation()
	{
		if (startFlg) { return; }
		// Using 0.1 s instead of the full interval makes the first cycle start almost at once.
		intervalTime = 0.1f;
		startFlg = true;
	}

	private void PlayAnimation()
	{
		iTween.Stop(ball.gameObject);
		intervalTime = INTERVAL_TIME;
		ball.transform.position = ballInitAnchor.position;
		ball.transform.localEulerAngles = Vector3.zero;
		ball.transform.SetLocalScale(2f, 2f, 1f);
		pinObj.transform.position = pinInitAnchor.position;
		pinObj.transform.rotation = Quaternion.identity;
		pinObj.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
			RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

		arrowTremblingCount = 0;
		iTween.MoveTo(ball.gameObject, iTween.Hash(
			"x", ballMoveAnchor.position.x,
			"y", ballMoveAnchor.position.y,
			"time", MOVE_TIME,
			"easetype", iTween.EaseType.linear));
		iTween.ScaleTo(ball.gameObject, iTween.Hash(
			"x", 1f,
			"y", 1f,
			"time", MOVE_TIME,
			"easetype", iTween.EaseType.easeInOutQuad));
		// i runs from 0 to 3, so four ArrowTrembling calls fire at 0.7, 0.8, 0.9 and 1.0 s, just
		// after the move ends.
		for(int i = 0; i <= 3; i++)
		{
			Invoke("ArrowTrembling", MOVE_TIME + i * 0.1f);
		}
	}

	private void ArrowTrembling()
	{
		// Counts 0 to 3 give (3,2,1,0) times (+1,-1,+1,-1), which is angles 3, -2, 1 and 0
		// degrees: a shake that dies out level. The count is reset at the start of each cycle.
		arrowTremblingAngle = (3 - arrowTremblingCount) * ((arrowTremblingCount % 2) * -2 + 1);
		arrowTremblingCount++;
		iTween.RotateTo(ball.gameObject, iTween.Hash(
			"z", arrowTremblingAngle,
			"time", 0.1f));
	}

	private void ReboundBall()
	{
		iTween.ScaleTo(ball.gameObject, iTween.Hash(
			"x", 2f,
			"y", 2f,
			"time", 2f,
			"easetype", iTween.EaseType.linear));
	}

	public void EndAnimation()
	{
		startFlg = false;
	}

	private void OnDisable()
	{
		// Drops pending ArrowTrembling calls so none run while the object is disabled.
		CancelInvoke();
	}

	[SerializeField]
	private Rigidbody pinObj;
	[SerializeField]
	private Transform ballMoveAnchor;
	[SerializeField]
	private Transform ballInitAnchor;
	[SerializeField]
	private Transform pinInitAnchor;
	private float randX;
}
