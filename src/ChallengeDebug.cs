/*
 * Debug controls for the challenge scene: one handler flips each listed debug button, one sets the
 * stage clear flag, and one saves a full-screen JPEG named after the current stage with "(Clone)"
 * removed. The screenshot manager is handed ScreenShotBeforeAfter, which hides the listed objects
 * and the throw UI when passed true and shows them again when passed false.
 */
using UnityEngine;

public class ChallengeDebug : MonoBehaviour
{
    public GameObject[] invisibleScreenShotObj;//撮影時、非表示にするオブジェクト
    public GameObject[] debugBtnList;//デバッグ用のボタンリスト

    //触ったらデバッグ用のボタンを表示するボタン
    public void ClickDebugBtn()
    {
        for(int i = 0;i < debugBtnList.Length;i++)
        {
            // Each entry toggles from its own current state, so buttons that start out of step
            // stay out of step.
            debugBtnList[i].SetActive(!debugBtnList[i].activeSelf);
        }
    }
    //スクリーンショットを撮るボタン
    public void ClickScreenShotBtn()
    {
        //ゲーム画面のスクリーンショットを撮る
        SingletonCustom<ScreenShotManager>.Instance.ScreenShot(//スクリーンショットのマネージャーから撮ってこさせる
                 ScreenShotBeforeAfter,//引数一個目は撮影前と撮影後に呼び出したい関数
                 null,//引数二個目は撮影後に呼び出す関数。必要なければnullで大丈夫
                 0, 0, Screen.width, Screen.height,
                 SingletonCustom<ChallengeStageManager>.Instance.GetStage().name.Replace("(Clone)", string.Empty),//画像の名前
                 ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);//画像の拡張子
    }
    //チャレンジステージクリアにするボタン
    public void ClickChallengeClear()
    {
        // Sets the static clear flag directly, without playing the stage.
        Scene_Challenge.isStageClear = true;
    }
    //スクリーンショットを撮る際に呼び出すメソッド
    public void ScreenShotBeforeAfter(bool _before)
    {
        //スクリーンショットを撮影する前に呼び出される関数 trueのときは撮影前に非表示にしておく
        if (_before == true)
        {
            Debug.Log("撮影前");
            for (int i = 0; i < invisibleScreenShotObj.Length; i++)
            {
                invisibleScreenShotObj[i].SetActive(false);
            }
            SingletonCustom<BallThrowUI>.Instance.gameObject.SetActive(false);
        }
        else //撮影後のとき
        {
            //撮影後に呼び出される関数 撮影後に呼び出されるため今までのものをもう一度見えるように元に戻しておく
            Debug.Log("撮影後");
            for (int i = 0; i < invisibleScreenShotObj.Length; i++)
            {
                // Every listed object ends up active afterwards, even one that was already hidden
                // before the capture.
                invisibleScreenShotObj[i].SetActive(true);
            }
            SingletonCustom<BallThrowUI>.Instance.gameObject.SetActive(true);
        }
    }
}
