/*
 * Adds extra acceleration, gravityAccel scaled by airResistance, to the Rigidbody while nothing
 * touches it; Start zeroes its drag.
 */
using UnityEngine;

public class ObjGravity : MonoBehaviour
{
	Rigidbody rigid;
	bool isColl = false;
	[SerializeField, Header("適応する重力")]
	float gravityAccel = -9.8f;
	[SerializeField, Header("空気抵抗")]
	float airResistance;


	void Awake()
	{
	}

	void Start()
	{
		rigid = GetComponent<Rigidbody>();
		rigid.drag = 0;
	}

	void FixedUpdate()
	{
		if (!isColl)
		{
			// For example, -9.8 with airResistance 0.5 adds -4.9 per second squared along
			// Vector3.up. Leaving airResistance at its default of 0 adds nothing.
			rigid.AddForce(Vector3.up * gravityAccel * airResistance, ForceMode.Acceleration);
		}
	}

	void OnCollisionExit(Collision _col)
	{
		isColl = false;
	}

	void OnCollisionEnter(Collision _col)
	{
		isColl = true;
	}

	void OnTriggerExit(Collider _col)
	{
		isColl = false;
	}

	void OnTriggerEnter(Collider _col)
	{
		isColl = true;
	}
}
