/*
 * When an object tagged "Ball" enters or stays in this trigger, the x component of the current
 * turn's arrow rigidbody velocity is mirrored, using the shared CalcManager.mCalcVector3 as a
 * scratch vector. The body changed is the one MainBallManager reports for the current turn, not
 * the collider's own body.
 */
using UnityEngine;

public class Bumper : MonoBehaviour
{
    /// <summary>
    /// Set after the first flip and never cleared in this class, so each bumper reverses the arrow
    /// at most once.
    /// </summary>
    private bool bound;

    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "Ball" && bound == false)
        {
            Debug.Log("反転 : " + SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowRigid.velocity.x);

            CalcManager.mCalcVector3 =
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowRigid.velocity;

            // Only x is negated, so a velocity of (3, 0, 5) becomes (-3, 0, 5).
            CalcManager.mCalcVector3.x *= -1;

            SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowRigid.velocity =
                CalcManager.mCalcVector3;

            bound = true;
        }
    }

    /// <summary>
    /// Repeats the Enter branch; the bound guard means whichever callback runs first does the flip
    /// and the other skips.
    /// </summary>
    void OnTriggerStay(Collider _col)
    {
        if (_col.tag == "Ball" && bound == false)
        {
            Debug.Log("反転 : " + SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowRigid.velocity.x);

            CalcManager.mCalcVector3 =
                SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowRigid.velocity;

            CalcManager.mCalcVector3.x *= -1;

            SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow().ArrowRigid.velocity =
                CalcManager.mCalcVector3;

            bound = true;
        }
    }
}
