/*
 * Once per scene, spawns exactly one objTarget and objOther instances at the remaining shoot
 * points, each launched along its point's up axis with shootPower. Update waits for the
 * ObjCountDown to finish when isCountDown is set, or for Scene_Challenge.isGameStart otherwise,
 * and then calls Matching a single time. Matching walks the points in order and places the target
 * by chance. If no earlier point received it, the target goes to the last point.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjRandomSetting : MonoBehaviour
{
    // 地点
    [SerializeField]
    [Header("射出地点（真上に射出）")]
    private List<Transform> traShootPoint;

    // 射出パワー
    [SerializeField]
    [Header("射出パワー")]
    private float shootPower = 1;
    private Vector3 shootUpPower;

    [Space(20)]
    [SerializeField]
    [Header("オブジェクト")]
    private GameObject objTarget;

    [SerializeField]
    [Header("その他オブジェクト")]
    private GameObject objOther;

    // 射出地点数
    private int numShootPoint;

    // ターゲットを射出する確率
    private int caluclateRange = 100;

    // マッチング判定
    private bool isMatching;


    // カウントダウンで判定 ObjCountDown型
    [SerializeField]
    [Header("ObjCountDownで判定を行う")]
    private bool isCountDown;

    [Header("")]
    [SerializeField]
    private ObjCountDown objCountDown;


    /// <summary>
    /// caluclateRange uses integer division, for example 3 points give 100 / 3 = 33.
    /// </summary>
    void Start()
    {
        // 空中に撃ち放つベクトル
        shootUpPower = Vector3.up * shootPower;

        // 射出地点数を取得
        numShootPoint = traShootPoint.Count;

        // 射出地点数から確率を計算
        caluclateRange = 100 / numShootPoint;

        // マッチング判定
        isMatching = false;

    }

    // Update is called once per frame
    void Update()
    {
        // マッチング可能な場合
        if (isMatching == false)
        {
            // カウントダウンで判定
            if ( isCountDown == true)
            {
                // カウントダウン終わったか
                if (objCountDown.ISCountEnd == true)
                {
                    // マッチング
                    Matching();

                    // ２回目はマッチングしない
                    isMatching = true;
                }
            }
            // カウントダウンなし
            else
            {
                // ゲーム開始したらマッチングを行う
                if (Scene_Challenge.isGameStart == true)
                {
                    // マッチング
                    Matching();

                    // ２回目はマッチングしない
                    isMatching = true;
                }

            }
        }
    }

    /// <summary>
    /// Example with 3 points and caluclateRange 33: Random.Range(0, 100) returns 0 to 99, so a roll
    /// of 0 to 33 (34 of 100) puts the target on point 0. Otherwise point 1 rolls the same way, and
    /// point 2 gets the target if neither did. Every point after the target gets objOther.
    /// </summary>
    private void Matching()
    {
        // ターゲットが配置された判定
        bool isSetArrow = false;

        // 射出地点の数だけ
        for (int i = 0; i < numShootPoint; i++)
        {
            // 最後の地点でまだターゲットが配置されていない場合
            if (i == numShootPoint-1 && isSetArrow == false)
            {
                // ターゲットオブジェクトを生成
                GameObject createTarget = Instantiate(objTarget, traShootPoint[i].position, Quaternion.identity, transform);

                // Rigidに真上のパワーを乗せる
                Rigidbody rigid = createTarget.GetComponent<Rigidbody>();
                // Each spawned object is parented to this transform and given an initial velocity,
                // so both prefabs need a Rigidbody.
                rigid.velocity = traShootPoint[i].up * shootPower;

                // This branch can only run on the last index, so break simply ends the loop there.
                break;
            }

            // 乱数が確率を超えたか配置済みならターゲット以外を射出
            if (Random.Range(0, 100) > caluclateRange || isSetArrow == true)
            {           
                // オブジェクトを生成しオブジェクトを格納
                GameObject createObj = Instantiate(objOther, traShootPoint[i].position, Quaternion.identity, transform);

                // Rigidに真上のパワーを乗せる
                Rigidbody rigid = createObj.GetComponent<Rigidbody>();
                rigid.velocity = traShootPoint[i].up * shootPower;
            }
            else
            {
                // ターゲット配置済み
                isSetArrow = true;

                // ターゲットオブジェクトを生成
                GameObject createTarget = Instantiate(objTarget, traShootPoint[i].position, Quaternion.identity, transform);

                // Rigidに真上のパワーを乗せる
                Rigidbody rigid = createTarget.GetComponent<Rigidbody>();
                rigid.velocity = traShootPoint[i].up * shootPower;
            }
        }
    }

}
