/*
 * Draws a pie chart from a list of values. Init turns the values into percentages of a total and
 * clones the plate template once per value under the roulette image. It turns each slice so that
 * it starts where the previous one ended. Show then animates the roulette's fill from empty to
 * full. Delete and Init both remove every child of the roulette except the one named Plate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlinePieChart : MonoBehaviour
{
    [SerializeField]
    OnlineRanking onlineRanking;
    public Image roulette;
    public GameObject plate;

    void Show()
    {
        StartCoroutine(this.ShowAnim());
    }

    IEnumerator ShowAnim()
    {
        bool flg = true;
        roulette.fillAmount = 0.0f;
        // The fill rises by 0.01 about every 0.01 seconds, so a full sweep takes roughly 100
        // steps, and the loop stops once the fill reaches 1.
        float speed = 0.01f;

        while (flg)
        {
            roulette.fillAmount += speed;
            if (roulette.fillAmount >= 1)
            {
                flg = false;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    public void Delete()
    {
        foreach (Transform t in roulette.transform)
        {
            if (t.name != "Plate")
            {
                Destroy(t.gameObject);
            }
        }
        roulette.fillAmount = 0.0f;
    }

    public void Init(float[] sizeList,int allData)
    {
        foreach (Transform t in roulette.transform)
        {
            if (t.name != "Plate")
            {
                Destroy(t.gameObject);
            }
        }

        int dataNum = sizeList.Length;

        // size starts as the 100 percent still unallocated and shrinks by each slice drawn.
        float size = 100;

        //ここから100パーのサイズになおす処理
        float workParsent = allData / size;
        // Values are scaled to percent in place, so the caller's array changes too. With allData
        // 200 and values {50, 150}, workParsent is 2 and the values become {25, 75}.
        for (int i = 0; i < sizeList.Length; i++)
        {
            sizeList[i] = sizeList[i] / workParsent;
        }

        if (allData != 0)
        {
            for (int i = 0; i < dataNum; i++)
            {
                if (size <= 0.0f)
                {
                    break;
                }
                GameObject obj = Instantiate<GameObject>(plate);
                obj.transform.SetParent(roulette.transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                //最後のデータは誤差修正をして100％になるようにする
                if (i == dataNum - 1)
                {
                    // The last slice takes whatever is left of size, so rounding leaves no gap. In
                    // the example it gets exactly 75.
                    sizeList[i] = size;
                }
                // Each slice is rotated by the share already used: the first by 0 degrees, the
                // second by (100 - 75) / 100 * -360 = -90 degrees.
                obj.transform.localEulerAngles = new Vector3(0, 0, (100.0f - size) / 100.0f * -360.0f);

                obj.GetComponent<Image>().fillAmount = (sizeList[i]) / 100.0f;
                // RankingColor needs at least as many entries as slices drawn.
                obj.GetComponent<Image>().color = onlineRanking.RankingColor[i];
                obj.SetActive(true);
                size -= sizeList[i];
            }

        }

        roulette.fillAmount = 1;
        Show();
    }

}
