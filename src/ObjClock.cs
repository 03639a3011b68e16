/*
 * Spins one clock hand per component, stops every hand when any of them touches a target, then
 * checks the hour hand's angle to decide whether the stage is cleared. Each physics step adds a
 * fixed amount to an accumulated Euler vector. The hit handler finds the hour hand, either this
 * hand or one from handList, checks it and retags it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjClock : MonoBehaviour
{
    /** 回転する針の種類 */
    public enum CLOCK_HAND
    {
        CLOCK_MINUTE_HAND = 0,  // 分針
        CLOCK_SECOND_HAND = 1,  // 秒針
        CLOCK_HOUR_HAND = 2,    // 時針
    };

    /** 回転の処理が有効になる針の種類 */
    [SerializeField, Header("適応する針の種類")]
    private CLOCK_HAND clockHand;

    public CLOCK_HAND ClockHand
    {
        get
        {
            return clockHand;
        }
    }

    /** 分針や秒針の情報 */
    [SerializeField, Header("その他の針")]
    private List<ObjClock> handList;

    private BoxCollider collHour;
    private static float rotSpeed = 1.5f;
    /// <summary>
    /// Static, so one hit halts the hands of every ObjClock; each Start clears it.
    /// </summary>
    private static bool IS_CLOCK_STOP;

    private ChallengeObj hourChallenge = null;

    /** 針の成功角度（最後）*/
    [SerializeField, Header("針の成功角度（最後）")]
    private float collRot_End;

    /** 針の成功角度（最初） */
    [SerializeField, Header("針の成功角度（最初）")]
    private float collRot_Start = 90f;

    private Vector3 handRot = Vector3.zero;

    void Start()
    {
        IS_CLOCK_STOP = false;
    }

    void FixedUpdate()
    {
        if (IS_CLOCK_STOP)
        {
            return;
        }

        switch (clockHand)
        {
            case CLOCK_HAND.CLOCK_HOUR_HAND:      // 時針
                handRot += -this.transform.forward * rotSpeed;
                break;

            case CLOCK_HAND.CLOCK_MINUTE_HAND:      // 分針
                // Per physics step, the hour hand turns 1.5°, the minute hand 18° and the second
                // hand 216°.
                handRot += -this.transform.forward * 12f * rotSpeed;
                break;

            case CLOCK_HAND.CLOCK_SECOND_HAND:      // 秒針
                handRot += -this.transform.forward * 144f * rotSpeed;
                break;
        }

        this.transform.localRotation = Quaternion.Euler(handRot);

        if (handRot.y > 360f || handRot.y < -360f)
        {
            handRot = Vector3.zero;
        }
    }

    /// <summary>
    /// コリジョンヒット処理
    /// </summary>
    /// <param name="_coll">針にヒットしたオブジェクトのコリジョン</param>
    private void OnTriggerEnter(Collider _coll)
    {
        if (_coll.tag == "ChallengeTarget" || _coll.tag == "Target")
        {
            IS_CLOCK_STOP = true;

            if (clockHand == CLOCK_HAND.CLOCK_HOUR_HAND)
            {
                CheckHour(this.gameObject);
                this.gameObject.tag = "Object";
            }
            else
            {
                for (int i = 0; i < handList.Count; i++)
                {
                    if (handList[i].ClockHand == CLOCK_HAND.CLOCK_HOUR_HAND)
                    {
                        CheckHour(handList[i].gameObject);
                        handList[i].gameObject.tag = "Object";
                    }
                }
            }
        }
    }

    private void CheckHour(GameObject _objHour)
    {
        // A clear needs z strictly above collRot_End and at most collRot_Start, read from
        // eulerAngles in 0 to 360; with End 30 and Start 90, a z of 45 clears the stage and 120
        // does not.
        if (_objHour.transform.localRotation.eulerAngles.z > collRot_End)
        {
            if (_objHour.transform.localRotation.eulerAngles.z <= collRot_Start)
            {
                Scene_Challenge.isStageClear = true;
            }
        }
    }
}
