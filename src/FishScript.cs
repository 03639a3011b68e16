/*
 * Makes a fish leap every 5 to 8 seconds from a random spot with a random impulse and size, and
 * turns it each frame to face the way it moved.
 */
using UnityEngine;

public class FishScript : MonoBehaviour
{
    [SerializeField]
    private Rigidbody rigid;

    private float jumpInterval;
    private Vector3 prevPos;

    private void Start()
    {
        prevPos = transform.position;
        SetInterval();
    }

    private void Update()
    {
        if (jumpInterval <= 0f)
        {
            SetInterval();
            this.transform.localPosition = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-10f, 10f));
            // VelocityChange adds this vector straight to the current velocity, ignoring mass:
            // sideways within 0.1, up 3 to 4.5, forward 1 to 3.
            rigid.AddForce(new Vector3(UnityEngine.Random.Range(0.1f, -0.1f), UnityEngine.Random.Range(3f, 4.5f), UnityEngine.Random.Range(1f, 3f)), ForceMode.VelocityChange);

            float scale = UnityEngine.Random.Range(0.4f, 0.6f);
            this.transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            jumpInterval -= Time.deltaTime;
        }

        Vector3 moveDir = (this.transform.position - prevPos);

        // The 0.01 threshold keeps a zero or near-zero move from reaching LookRotation.
        if (moveDir.magnitude > 0.01)
        {
            this.transform.rotation = Quaternion.LookRotation(moveDir);
        }

        prevPos = this.transform.position;
    }

    private void SetInterval()
    {
        jumpInterval = UnityEngine.Random.Range(5f, 8f);
    }
}
