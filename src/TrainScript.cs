/*
 * Runs a train across the scene along local Z between -30 and 30 after random waits, picking a
 * random direction each trip. While moving it bobs and sways through two looping iTween tweens,
 * plays a sound two seconds after departure, and now and then wears the second material. On
 * reaching the far end it stops the tweens, recenters the body and waits again.
 */
using UnityEngine;

public class TrainScript : MonoBehaviour
{
    [SerializeField, Header("電車のオブジェクト")]
    private GameObject trainObj;

    [SerializeField, Header("電車メッシュ")]
    private MeshRenderer[] trainMesh;

    [SerializeField, Header("電車マテリアル")]
    private Material[] trainMaterial;

    private bool isMoveTrain;
    private Vector3 trainPos = Vector3.zero;

    private float intervalCount;
    private int intervalTime;
    private readonly float TRAIN_SPEED = 5f;

    private float[] initPos = new float[2];

    /// <summary>
    /// 電車が走る方向
    /// </summary>
    private Dir dirType;

    private bool isChangeColor;

    private enum Dir
    {
        LEFT,
        RIGHT,
    }

    private void Start()
    {
        initPos[0] = -30f;
        initPos[1] = 30f;

        // Dir.LEFT is 0 and starts at -30 heading to +30; RIGHT is 1 and starts at 30 heading to
        // -30, so one index picks both.
        int randDir = UnityEngine.Random.Range(0, 2);
        transform.SetLocalPositionZ(initPos[randDir]);

        trainPos = transform.localPosition;

        // Int bounds exclude the max: the first wait is 5 to 10 seconds, later waits 10 to 20.
        intervalTime = UnityEngine.Random.Range(5, 11);

        dirType = (Dir)randDir;
    }

    private void Update()
    {
        //移動中は移動処理
        if (isMoveTrain)
        {
            trainPos = transform.localPosition;

            if (dirType == Dir.LEFT)
            {
                trainPos.z += TRAIN_SPEED * Time.deltaTime;
            }
            else
            {
                trainPos.z -= TRAIN_SPEED * Time.deltaTime;
            }

            transform.localPosition = trainPos;

            //画面の外に行ったらリセットされる
            if ((transform.localPosition.z >= initPos[1] && dirType == Dir.LEFT) ||
                (transform.localPosition.z <= initPos[0] && dirType == Dir.RIGHT))
            {
                dirType = (Dir)UnityEngine.Random.Range(0, 2);
                isMoveTrain = false;
                transform.SetLocalPositionZ(initPos[(int)dirType]);
                intervalTime = UnityEngine.Random.Range(10, 21);

                // Stopping the tweens and zeroing X and Y clears the bob and sway offsets before
                // the next trip.
                iTween.Stop(trainObj);
                trainObj.transform.SetLocalPositionY(0);
                trainObj.transform.SetLocalPositionX(0);
            }
        }
        //移動してないときはインターバルをカウント
        else
        {
            intervalCount += Time.deltaTime;

            if (intervalCount >= intervalTime)
            {
                isMoveTrain = true;
                intervalCount = 0f;
                Invoke(nameof(DelaySE), 2.0f);

                iTween.MoveTo(trainObj, iTween.Hash("y", 0.02f, "time", 0.1f, "islocal", true,
                    "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));

                iTween.MoveAdd(trainObj, iTween.Hash("x", 0.03f, "time", 0.12f, "islocal", true,
                    "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));

                int matNum = UnityEngine.Random.Range(0, 100);
                // Values 0 to 9 out of 0 to 99 give material 1, a 10 percent chance; the rest give
                // material 0.
                matNum = matNum >= 10 ? 0 : 1;

                // A trip right after a material 1 trip is forced back to material 0.
                if (isChangeColor && matNum == 1)
                {
                    matNum = 0;
                }

                //もし色が変わってたらまただそう
                for (int i = 0; i < trainMesh.Length; i++)
                {
                    trainMesh[i].material = trainMaterial[matNum];
                }

                isChangeColor = matNum == 0 ? false : true;
            }
        }
    }

    private void DelaySE()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TRAIN, false, 0f, 1f, 1f, 0f);
    }
}
