/*
 * Shows the player's point balance in a pop-up that scales in and out with iTween, and spends or
 * grants points in blocks of 100. Show turns on the backing frame at once and scales the dialog in
 * 0.1 seconds later. Hide scales it out, turns the frame off at once and resets OnlineMain's state
 * to NONE. Spending 100 points lowers OnlineMain's day battle count and starts a new rival search,
 * and too small a balance leads to an offer to earn points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlinePointDialog : MonoBehaviour
{
    [SerializeField]
    OnlineMain onlineMain;
    [SerializeField]
    GameObject dialog;
    [SerializeField]
    Text pointText;

    [SerializeField]
    GameObject Frame;

    // Use this for initialization
    void Start()
    {
        // Both start hidden, so Show is the only way in.
        dialog.SetActive(false);
        Frame.SetActive(false);
    }

    public void Show()
    {
        Frame.SetActive(true);
        // Invoke looks the method up by its name string, so renaming ShowInvoke breaks this
        // silently.
        Invoke("ShowInvoke", 0.1f);

        pointText.text = "" + GameSaveData.GetHavePoint();
    }

    public void ShowInvoke()
    {
        // The dialog is collapsed before it is activated, so the tween always grows it from zero
        // while keeping its z scale.
        dialog.transform.localScale = new Vector3(0, 0, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        dialog.SetActive(true);
    }

    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        Hide();
    }

    public void Hide()
    {
        iTween.ScaleTo(dialog, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        Frame.SetActive(false);        
        // The dialog is deactivated 0.3 seconds later, once the 0.2 second shrink has finished.
        Invoke("HideInvoke", 0.3f);
        onlineMain.StateType = OnlineMain.STATE_TYPE.NONE;
    }

    public void HideInvoke()
    {
        dialog.SetActive(false);
    }

    void ClickPoint()
    {
        // A balance under 100 closes this dialog first, then passes ClickPoingGet as the callback
        // in the call below.
        if (GameSaveData.GetHavePoint() < 100)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            Hide();
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？",
               DM.PARAM_LIST.CALL_BACK, DM.List(ClickPoingGet, null));
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            // The 100 deducted here matches the threshold checked above, so the balance never goes
            // below zero on this path.
            GameSaveData.ReduceHavePoint(100, true);    //一回戦ポイント消費
            pointText.text = "" + GameSaveData.GetHavePoint();

            onlineMain.MinusDayBattleNum();             //対戦回数を更新
            onlineMain.FindRival();                     //再対戦相手探し
            Hide();
        }
    }

    public void ClickPoingGet()
    {
        // Presses are ignored while a scene fade is running.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<PointGetManager>.Instance.OpenDialog();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    void PlayVideoAd()
    {
        AdManager.Instance.PlayVideoAds(this.CompleteVideoAd);
    }

    // 動画再生終了後の処理
    void CompleteVideoAd(bool _success)
    {

        //再生成功
        if (_success)
        {

            GameSaveData.AddHavePoint(100, true);   //ポイントを渡す
            pointText.text = "" + GameSaveData.GetHavePoint();
            // The added 100 is shown both in the text and by the PointGetProduction effect.
            SingletonCustom<PointGetProduction>.Instance.Play(100,false);
        }

        //音有りに設定
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            //BGMを再生する
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, GameDataParams.BGM_VOLUME, 1, 0.0f);
        }

    }

    private void ClickDebug()
    {

    }

}
