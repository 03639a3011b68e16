/*
 * Shows a countdown number in a TextMeshPro and plays a tick sound at each step, then shows
 * endText and plays the final sound. Start sets the timer to numTime, which is one higher on a
 * retry. From the first FixedUpdate that sees Scene_Challenge.isGameStart, time is subtracted, and
 * each time the timer drops to the shown number, the number is decremented and redrawn. ISCountEnd
 * reports whether the end text is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//カウントダウンを行うスクリプト
public class ObjCountDown : MonoBehaviour
{
    //秒数
    [SerializeField, Header("何秒から始まるか"),Range(1,9)] private int numTime;
    //描画用TextMesh
    [SerializeField, Header("描画用TextMesh")] private TextMeshPro tmPro;
    //数字の０を描画するかどうか
    [SerializeField, Header("０を描画するか")] private bool isDrawZero;
    //カウントダウン終了後の文字列
    [SerializeField, Header("最後に出力する文字")] private string endText;

    [SerializeField, Header("カウントダウン時再生効果音")] private AudioManager.SE_INDEX seCountDown;        // SE.カウントダウン
    [SerializeField, Header("最終時再生効果音")] private AudioManager.SE_INDEX seEnd;                          // SE.最終

    private float timer;
    private bool isCountStart;
    private bool isCountEnd;
    public bool ISCountEnd { get { return isCountEnd; } }

    // Start is called before the first frame update
    private void Start()
    {
        isCountStart = false;
        isCountEnd = false;
        if (Scene_Challenge.isGameRetry)
        {
            // On a retry the count starts one higher, so 3 becomes 4. The Range attribute limits
            // only the inspector value.
            numTime++;
        }
        timer = numTime;
        tmPro.text = numTime.ToString();
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        if (Scene_Challenge.isGameStart)
        {
            // isCountStart stays true once set, so the count continues even if isGameStart later
            // turns false.
            isCountStart = true;
        }

        if (isCountStart && isCountEnd == false)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            timer -= Time.deltaTime;;
            // The timer starts equal to numTime, so the first step happens at once. With numTime 3
            // and isDrawZero false, the display goes 3 to 2 immediately, to 1 a second later, and
            // to endText a second after that. With isDrawZero true, 0 is shown for one more second
            // first.
            if(timer <= numTime)
            {
                numTime--;
                tmPro.text = numTime.ToString();
                //カウントダウンが０以降になったら何もしないようにする。
                if (isDrawZero == true && numTime == (-1))
                {
                    SingletonCustom<AudioManager>.Instance.SePlay(seEnd);
                    isCountEnd = true;
                    tmPro.text = endText;

                }
                //カウントダウンが０以降になったら何もしないようにする。
                else if (isDrawZero == false && numTime == 0)
                {
                    SingletonCustom<AudioManager>.Instance.SePlay(seEnd);
                    isCountEnd = true;
                    tmPro.text = endText;
                }
                else
                {
                    SingletonCustom<AudioManager>.Instance.SePlay(seCountDown);
                }
            }
        }
    }
}
