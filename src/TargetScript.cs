/*
 * Base target whose Hit does nothing; subclasses such as MainTarget override it to act on the hit
 * position.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour
{
	public virtual void Hit(Vector3 _pos)
	{

	}
}
