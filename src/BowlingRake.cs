/*
 * Drives the rake and the pin setter as two state machines, both stepped in FixedUpdate. MoveStart
 * begins the rake cycle DOWN → PULL → UP → STOP. Force pushes the body down until it reaches
 * anchor 0. Then the head is pushed along z until its local z is 0. Then the body is pushed up to
 * anchor 1. The body snaps to each anchor as the state changes. MOVE_SPEED is indexed by
 * MoveType's integer value, so its order must match the enum.
 */
using UnityEngine;

public class BowlingRake : MonoBehaviour
{
	private enum MoveType
	{
		STOP,
		DOWN,
		PULL,
		UP
	}

	MoveType moveType;

	/// <summary>
	/// Indexed by ObjType: element 0 is the body and element 1 the head.
	/// </summary>
	[SerializeField,Header("レーキオブジェクト")]
	Rigidbody[] rakeObj;

	/// <summary>
	/// Element 0 is the lower stop for DOWN and element 1 the upper stop for UP.
	/// </summary>
	[SerializeField,Header("移動アンカー")]
	Transform[] moveAnchor;

	// 移動速度
	float[] MOVE_SPEED = new float[]
	{
		0f, -200f, 350f, 200f
	};

	enum ObjType
	{
		BODY,
		HEAD
	}

	float intervalTime;

	Vector3 headDefLocalPos;

	[SerializeField,Header("ピンセッター")]
	Transform pinSetter;

	[SerializeField,Header("ピンセッター移動アンカー")]
	Transform[] pinSetterMoveAnchor;

	// 移動速度
	float[] PIN_SETTER_MOVE_SPEED = new float[]
	{
		0f, -0.5f, 0.5f
	};

	/// <summary>
	/// PIN_SETTER_MOVE_SPEED is indexed by this enum: 0 for STOP, -0.5 for DOWN and 0.5 for UP, in
	/// units per second.
	/// </summary>
	enum PinSetterMoveType
	{
		STOP,
		DOWN,
		UP
	}

	PinSetterMoveType pinSetterMoveType;

	void Start ()
	{
		// The head's starting local z is saved so that UP can put the head back where it began.
		headDefLocalPos = RakeObj(ObjType.HEAD).transform.localPosition;
	}

	void FixedUpdate ()
	{
		MoveRake();
		MovePinSetter();
	}

	/// <summary>
	/// レーキの動き
	/// </summary>
	void MoveRake()
	{
		switch (moveType)
		{
			default:
			case MoveType.STOP:
				break;
			case MoveType.DOWN:
				RakeObj(ObjType.BODY).AddForce(0f, MOVE_SPEED[(int)moveType], 0f);

				if (RakeObj(ObjType.BODY).transform.localPosition.y <= moveAnchor[0].transform.localPosition.y)
				{
					RakeObj(ObjType.BODY).velocity = CalcManager.mVector3Zero;
					// The body is frozen while the head moves, so the head is the only one that
					// moves during PULL.
					RakeObj(ObjType.BODY).isKinematic = true;
					RakeObj(ObjType.BODY).transform.SetPosition(moveAnchor[0].transform.position.x, moveAnchor[0].transform.position.y, moveAnchor[0].transform.position.z);
					RakeObj(ObjType.HEAD).isKinematic = false;
					intervalTime = 0.2f;

					moveType = MoveType.PULL;
				}
				break;
			case MoveType.PULL:
				RakeObj(ObjType.HEAD).AddForce(0f, 0f, MOVE_SPEED[(int)moveType]);

				if (RakeObj(ObjType.HEAD).transform.localPosition.z <= 0f)
				{
					var posTo = RakeObj(ObjType.HEAD).transform.position;
					posTo.z = RakeObj(ObjType.BODY).transform.position.z;
					// Lines the head's z up with the body's before freezing it, so any overshoot
					// past z 0 is removed.
					RakeObj(ObjType.HEAD).transform.SetPosition(posTo.x, posTo.y, posTo.z);
					RakeObj(ObjType.BODY).isKinematic = false;
					RakeObj(ObjType.HEAD).velocity = CalcManager.mVector3Zero;
					RakeObj(ObjType.HEAD).isKinematic = true;

					moveType = MoveType.UP;
				}
				break;
			case MoveType.UP:
				RakeObj(ObjType.BODY).AddForce(0f, MOVE_SPEED[(int)moveType], 0f);

				if (RakeObj(ObjType.BODY).transform.localPosition.y >= moveAnchor[1].transform.localPosition.y)
				{
					RakeObj(ObjType.BODY).velocity = CalcManager.mVector3Zero;
					RakeObj(ObjType.BODY).transform.SetPosition(moveAnchor[1].transform.position.x, moveAnchor[1].transform.position.y, moveAnchor[1].transform.position.z);
					RakeObj(ObjType.BODY).isKinematic = true;
					// Returns the head to its saved local z, ready for the next MoveStart.
					RakeObj(ObjType.HEAD).transform.SetLocalPositionZ(headDefLocalPos.z);

					moveType = MoveType.STOP;
				}
				break;
		}
	}

	/// <summary>
	/// ピンセッターの動き
	/// </summary>
	void MovePinSetter()
	{
		switch(pinSetterMoveType)
		{
			default:
			case PinSetterMoveType.STOP:
				break;
			case PinSetterMoveType.DOWN:
				// Unlike the rake, the pin setter moves its transform directly, scaled by time
				// rather than driven by force.
				pinSetter.AddLocalPositionY(PIN_SETTER_MOVE_SPEED[(int)pinSetterMoveType] * Time.deltaTime);

				if (pinSetter.transform.localPosition.y <= pinSetterMoveAnchor[0].transform.localPosition.y)
				{
					pinSetter.transform.SetLocalPositionY(pinSetterMoveAnchor[0].transform.localPosition.y);
					pinSetterMoveType = PinSetterMoveType.UP;
				}
				break;
			case PinSetterMoveType.UP:
				pinSetter.AddLocalPositionY(PIN_SETTER_MOVE_SPEED[(int)pinSetterMoveType] * Time.deltaTime);

				if (pinSetter.transform.localPosition.y >= pinSetterMoveAnchor[1].transform.localPosition.y)
				{
					pinSetter.transform.SetLocalPositionY(pinSetterMoveAnchor[1].transform.localPosition.y);
					pinSetterMoveType = PinSetterMoveType.STOP;
				}
				break;
		}
	}

	/// <summary>
	/// 移動開始
	/// </summary>
	public float MoveStart()
	{
		moveType = MoveType.DOWN;
		RakeObj(ObjType.BODY).MovePosition(moveAnchor[1].transform.position);
		RakeObj(ObjType.BODY).isKinematic = false;
		RakeObj(ObjType.HEAD).isKinematic = true;
		intervalTime = 0f;

		// Fixed duration returned to the caller; it is not derived from the motion.
		return 4.25f;
	}

	/// <summary>
	/// レーキが停止しているかどうか
	/// </summary>
	public bool IsStop()
	{
		// Writes both states to the log on every call.
		Debug.Log("moveType=" + moveType + (moveType == MoveType.STOP) + "pinSetterMoveType" + pinSetterMoveType + (pinSetterMoveType == PinSetterMoveType.STOP));

		return moveType == MoveType.STOP && pinSetterMoveType == PinSetterMoveType.STOP;
	}

	Rigidbody RakeObj(ObjType _type)
	{
		return rakeObj[(int)_type];
	}
}
