/*
 * Captures thumbnail PNGs through the shared ScreenShotManager, hiding the configured objects
 * while it shoots. Single mode hides mScreenShotDisableObject, waits for the end of the frame,
 * saves one image under mSingleScreenShotName, then restores the hidden objects a frame later.
 * Multi mode hides those objects and every target, then shows the targets one at a time and saves
 * each under a numbered name. CreateBall builds display-only copies of every ball and makes them
 * the targets, so it must run before a multi capture that is meant to show the balls.
 */
using UnityEngine;
using System.Collections;

public class ThumbnailScreenShot : MonoBehaviour {

    [SerializeField, Header("スクリーンショット撮影時の非表示オブジェクト")]
    GameObject[] mScreenShotDisableObject;

    Texture2D mScreenShotTex;

    [SerializeField, Header("スクリーンショットの対象オブジェクト")]
    GameObject[] mTargetObjects;

    [SerializeField,Header("マルチスクリーンショット時の開始連番")]
    int mMultiScreenShotStartNumber;

    [SerializeField, Header("シングルスクリーンショット時の画像名")]
    string mSingleScreenShotName = "Thumbnail0_0";
    [Header("-------------------------------------------------------")]
    [SerializeField, Header("マルチスクリーンショット時の画像名")]
    string mMultiScreenShotName = "Thumbnail";
    [SerializeField, Header("マルチスクリーンショット時のオブジェクトの色変えフラグ")]
    bool mObjectColorChange;

    private System.DateTime mDateTime;
    System.TimeSpan mAddTime;

    int colorIndex = 0;
    const int COLOR_TOTAL_NUM = 3;


    [SerializeField, Header("ボールリスト")]
    BowAndArrowListManager bowAndArrowListManager;

    [SerializeField, Header("生成アンカー")]
    Transform ballCreateAnchor;

    /// <summary>
    /// Sized once from GameDataParams.GetBallNum(). CreateBall fills one entry per ball index.
    /// </summary>
    GameObject[] ballObj = new GameObject[GameDataParams.GetBallNum()];

    private void Awake()
    {
        mScreenShotTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
    }

    //=================================================
    //コールバックメソッド
    //=================================================

    /// <summary>
    /// シングルスクリーンショットクリックコールバック
    /// </summary>
    public void ClickSingleScreenShot()
    {

        //アニメーションなどを切れ間なく撮影できるように、画像保存以外の処理を挟まないよう工夫
        {

            //非表示オブジェクト入れる
            for (int i = 0; i < mScreenShotDisableObject.Length; i++)
            {
                mScreenShotDisableObject[i].SetActive(false);
            }

            // The capture runs in a coroutine so it can wait for WaitForEndOfFrame, by which point
            // the hidden objects are no longer rendered.
            StartCoroutine(SingleScreenShot());
        }
    }

    private IEnumerator SingleScreenShot()
    {

        yield return new WaitForEndOfFrame();

        SingletonCustom<ScreenShotManager>.Instance.ScreenShot(null, null, 0, 0, -1, -1, mSingleScreenShotName, ScreenShotManager.IMAGE_FORMAT_TYPE.PNG);

        // Waits one more frame before re-showing the objects, so restoring happens only after the
        // frame in which the capture was requested.
        yield return new WaitForEndOfFrame();

        //非表示オブジェクト戻す
        for (int i = 0; i < mScreenShotDisableObject.Length; i++)
        {
            mScreenShotDisableObject[i].SetActive(true);
        }
    }

    //=================================================

    /// <summary>
    /// マルチスクリーンショットクリックコールバック
    /// </summary>
    public void ClickMultiScreenShot()
    {
        //アニメーションなどを切れ間なく撮影できるように、画像保存以外の処理を挟まないよう工夫
        {
            //マルチ画像キャプチャする前に、非表示オブジェクトを入れる
            for (int i = 0; i < mScreenShotDisableObject.Length; i++)
            {
                mScreenShotDisableObject[i].SetActive(false);
            }

            //マルチ画像キャプチャする前に、非表示オブジェクトを入れる
            for (int i = 0; i < mTargetObjects.Length; i++) mTargetObjects[i].gameObject.SetActive(false);

            StartCoroutine(MultiScreenShot());
        }
    }

    private IEnumerator MultiScreenShot()
    {
        // Names combine mMultiScreenShotName, the running index and a suffix. With "Thumbnail" and
        // a start number of 2, the first target saves as Thumbnail2_0, the second as Thumbnail3_0.
        int index = mMultiScreenShotStartNumber;


        for (int i = 0; i < mTargetObjects.Length; i++)
        {
            mTargetObjects[i].gameObject.SetActive(true);

            if (mObjectColorChange == true)
            {
                // With the flag set, each target is saved three times, suffixed _0, _1 and _2, one
                // frame apart.
                for (int m = 0; m < COLOR_TOTAL_NUM; m++)
                {
                    Debug.Log(m);
                    SingletonCustom<ScreenShotManager>.Instance.ScreenShot(null, null, 0, 0, -1, -1, mMultiScreenShotName + index + "_" + m, ScreenShotManager.IMAGE_FORMAT_TYPE.PNG);

                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                SingletonCustom<ScreenShotManager>.Instance.ScreenShot(null, null, 0, 0, -1, -1, mMultiScreenShotName + index + "_" + 0, ScreenShotManager.IMAGE_FORMAT_TYPE.PNG);

                yield return new WaitForEndOfFrame();
            }

            index++;
            // Targets are left inactive when the run finishes; only the disabled objects are
            // restored afterwards.
            mTargetObjects[i].gameObject.SetActive(false);
        }


        //非表示オブジェクト戻す
        for (int i = 0; i < mScreenShotDisableObject.Length; i++)
        {
            mScreenShotDisableObject[i].SetActive(true);
        }
    }

    /// <summary>
    /// カラー変更用メソッド
    /// </summary>
    public void ChangeColor()
    {
    }

    public void CreateBall()
    {
        //既に生成してあるものは削除
        for (int i = 0; i < ballObj.Length; i++)
        {
            // Unity defers Destroy to the end of the frame, so the old balls disappear after the
            // new ones have been created.
            if (ballObj[i] != null)
            {
                Destroy(ballObj[i]);
            }
        }

        int Num = 0;

        for (int j = 0; j < GameDataParams.GetBallNum(); j++)
        {
            Num = j;

            // Every ball is created in COLOR_0 and parented to ballCreateAnchor.
            ballObj[Num] = bowAndArrowListManager.InstantiateObj<GameObject>(Num, GameSaveData.RACKET_COLOR_TYPE.COLOR_0, Vector3.zero, Quaternion.identity, ballCreateAnchor);
            ballObj[Num].name = GameDataParams.GetBallName()[Num];

            // コンポーネントの削除
            Destroy(ballObj[Num].GetComponent<BowAndArrowScript>());
            // Removing the gameplay parts (script, Rigidbody, trail, particle child and child
            // SphereCollider) leaves only the model for the picture.
            Destroy(ballObj[Num].GetComponent<Rigidbody>());
            Destroy(ballObj[Num].GetComponent<TrailRenderer>());

            if (ballObj[Num].GetComponentInChildren<ParticleSystem>() != null)
            {
                // Destroys the particle system's whole GameObject, not just the component.
                Destroy(ballObj[Num].GetComponentInChildren<ParticleSystem>().gameObject);

            }

            Destroy(ballObj[Num].GetComponentInChildren<SphereCollider>());


            // スケーリング
            ballObj[Num].transform.localScale = GameDataParams.GetBallData(Num).selectScale;
            ballObj[Num].transform.localEulerAngles = new Vector3(0, 180f, 0);
            ballObj[Num].transform.localPosition = GameDataParams.GetBallData(Num).selectOffset;

            // The first child sits at x -0.06, or -0.1 for the four listed ball indices, and is
            // turned 90 degrees about z.
            float _z = -0.06f;
            switch (Num)
            {
                case (int)GameDataParams.BALL_INDEX.HATENA:
                case (int)GameDataParams.BALL_INDEX.MARUKEN:
                case (int)GameDataParams.BALL_INDEX.MEN:
                case (int)GameDataParams.BALL_INDEX.MEMBER_ITEM:
                    _z = -0.1f;
                    break;
            }
            ballObj[Num].transform.GetChild(0).localPosition = new Vector3(_z, 0, 0);
            ballObj[Num].transform.GetChild(0).localEulerAngles = new Vector3(0f, 0, 90f);
        }

        // Num still holds the last index, so only the last ball stays active. With 5 balls, only
        // index 4 is shown.
        for (int i = 0; i < ballObj.Length; i++)
        {
            if (ballObj[i] != null)
                ballObj[i].SetActive(i == Num ? true : false);
        }


        // Makes the balls the multi-capture targets, so MultiScreenShot saves them in index order.
        mTargetObjects = ballObj;
    }

}
