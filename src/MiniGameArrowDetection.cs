/*
 * A ball touching this object, by collision or by trigger, stops the roulette and sets the
 * manager's point value to 50. It then starts a countdown. Once waitTime seconds have passed,
 * Update asks MiniGameManager to show the result and tells the roulette that showing the result
 * has ended.
 */
using UnityEngine;

public class MiniGameArrowDetection : MonoBehaviour
{
    [SerializeField, Header("リザルトが表示されるまでの待ち時間")]
    private float waitTime = 0f;

	[SerializeField, Header("ルーレット")] 
	private MiniGameTarget roulette = null;

	private bool isShowResult = false;
	/// <summary>
	/// Only ever increased, so it also records whether the countdown has started.
	/// </summary>
	private float countWaitTime = 0;

    private void Start()
    {
        isShowResult = false;
    }

    private void Update()
    {
        //リザルト表示処理
        if (isShowResult == true)
        {
            countWaitTime += Time.deltaTime;
            // With the default waitTime of 0, this fires on the first Update after the hit.
            if(countWaitTime >= waitTime)
            {
                SingletonCustom<MiniGameManager>.Instance.ShowResult();

                // Cleared here so ShowResult and ShowResultEnd run once per countdown.
                isShowResult = false;

				roulette.ShowResultEnd();
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        //ボールのタグ接触した場合
        if (other.gameObject.tag == "Ball")
        {
            NotHitRoulette();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        //ボールのタグ接触した場合
        if (other.gameObject.tag == "Ball")
        {
            NotHitRoulette();
        }
    }

    private void NotHitRoulette()
    {
        //ルーレットを停止させるためのフラグをfalseにし
        roulette.IsRotate = false;

        SingletonCustom<MiniGameManager>.Instance.GetPointValue = 50;
        // After counting has begun, later hits still stop the roulette and set 50 points, but they
        // do not schedule the result again.
        if(countWaitTime <= 0)
        {
            isShowResult = true;
        }
    }
}
