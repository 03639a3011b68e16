/*
 * At Start, creates one bow for each ball entry and lays the bows out in a row under this object.
 * Each bow is scaled and turned to a fixed display pose.
 */
using UnityEngine;

public class BowCreatorForScreenShot : MonoBehaviour
{
    void Start ()
	{
        ArrayCreate();
	}

    /// <summary>
    /// 弓を作成&内容設定し、ゲーム画面に設置する
    /// </summary>
    public void ArrayCreate()
    {
        Vector3 createPosition = new Vector3(0, 3000.0f, 0);

        for (int bowNo = 0; bowNo < GameDataParams.GetBallNum(); bowNo++)
        {
            // Bows sit 1000 units apart along x at height 3000, so bow 2 is placed at (2000, 3000,
            // 0).
            createPosition.x = 1000 * bowNo;

            GameObject racketObj
                = SingletonCustom<BowAndArrowListManager>.Instance.InstantiateObj<GameObject>(
                                bowNo, GameSaveData.RACKET_COLOR_TYPE.COLOR_0,
                                createPosition,
                                Quaternion.Euler(0,180,0),
                                this.transform);

            racketObj.transform.localScale = GameDataParams.GetBallData(bowNo).selectScale;

            // Resets the rotation as a local angle, because the rotation passed to the instantiate
            // call was applied in world space.
            racketObj.transform.localEulerAngles = new Vector3(0,180,0);

            racketObj.transform.GetChild(0).localPosition = new Vector3(-0.1f, 0, 0);

            racketObj.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
        }
    }
}
