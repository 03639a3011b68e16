/*
 * Holds the pin's Rigidbody, assigned in the Inspector; Accel is empty.
 */
using UnityEngine;

/// <summary>
/// アクセス用画面のピン
/// </summary>
public class AccessPinObject : MonoBehaviour
{
	[SerializeField, Header("リジッドボディ")]
	private Rigidbody rigidBody;

	void Accel()
	{
	}
}
