/*
 * Slides this object leftward along x from 600 to -600 in two legs, pausing at 0 until the paired
 * opponent, coming in from the right, passes x 230. Two instances that reference each other take
 * turns this way.
 */
using UnityEngine;

public class OnlineAccessEraser : MonoBehaviour
{
	public enum STATE_TYPE { RIGHT, CENTER, LEFT};
	public STATE_TYPE StateType;
	[SerializeField]
	private float num;
	[SerializeField]
	private OnlineAccessEraser oppornent;
	public Vector3 pos;
	private float speed = 5;

	private void Start()
	{
		pos = transform.localPosition;
		// num 0 starts centered and waiting; any other value starts at the right edge.
		if(num == 0)
		{
			pos.x = 0;
			StateType = STATE_TYPE.CENTER;
		}
		else
		{
			pos.x = 600;
			StateType = STATE_TYPE.RIGHT;
		}
		transform.localPosition = pos;
	}

	private void FixedUpdate()
	{
		if (StateType == STATE_TYPE.RIGHT)
		{
			pos.x -= speed;
			if(pos.x < 0)
			{
				StateType = STATE_TYPE.CENTER;
				pos.x = 0;
			}
		}
		if (StateType == STATE_TYPE.LEFT)
		{
			pos.x -= speed;
			if (pos.x < -600)
			{
				StateType = STATE_TYPE.RIGHT;
				pos.x = 600;
			}
		}
		if(StateType == STATE_TYPE.CENTER)
		{
			if(oppornent.pos.x < 230)
			{
				if(oppornent.StateType == STATE_TYPE.RIGHT)
				{
					StateType = STATE_TYPE.LEFT;
				}
			}
		}
		transform.localPosition = pos;
	}
}
