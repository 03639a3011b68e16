/*
 * Hides this object once it has entered a trigger tagged Hole and the ball manager reports the
 * THROW_WAIT state.
 */
using UnityEngine;

public class LaneObject : MonoBehaviour
{
    private bool isInHole;

    private void Update()
    {
        if (isInHole && SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.THROW_WAIT))
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "Hole")
        {
            isInHole = true;
        }
    }
}
