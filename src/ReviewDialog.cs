/*
 * Counts calls to Show in PlayerPrefs and opens a two-button rating prompt on the third call and
 * on every tenth one, unless the ad manager check or the DM dialog blocks it. The first button
 * opens the store page and saves a flag that stops all later prompts; the second button only
 * closes, so counting goes on. isOpen tracks whether the prompt is up.
 */
using System;
using UnityEngine;

public class ReviewDialog : MonoBehaviour
{
    private static bool isOpen = false;
    private const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";
    private const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";
    private const string APPLI_NAME_JP = "机で弓道";
    private const string APPLI_NAME_EN = "Kyudo on Desk";
    private const int FIRST_INTERVAL = 3;
    private const int SECOND_INTERVAL = 10;

    public static void Show()
    {
        if (!SingletonCustom<HouseAdManager>.Instance.CheckShowLineFriendRegister() && !SingletonCustom<DM>.Instance.IsOpen() && PlayerPrefs.GetInt(SAVE_REVIEW_FLG + 2, 0) == 0)
        {
            // Keys get "2" appended by string concatenation, so stored names are the constant plus
            // that digit; the count is raised and saved before the check.
            PlayerPrefs.SetInt(SAVE_REVIEW_COUNT + 2, PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 2) + 1);
            PlayerPrefs.Save();

            // Example: counts 3, 10, 20 and 30 open the prompt; 4 to 9 do not.
            if (PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 2, 0) == FIRST_INTERVAL || PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 2, 0) % SECOND_INTERVAL == 0)
            {
                ShowDialog();
            }
        }
    }

    private static void ShowDialog()
    {
        string text;
        string btn1Text;
        string btn2Text;

        if (Define.IsEnglishLanguage())
        {
            text = "If you enjoy playing Kyudo on Desk," + Environment.NewLine +
                    "please take a moment" + Environment.NewLine +
                    "to rate the app." + Environment.NewLine +
                    "Thank you for your support!";

            btn1Text = "Rate now";
            btn2Text = "Not now";
        }
        else
        {
            text = "<color=#FFFF00FF>机で弓道を" + Environment.NewLine +
                    "プレイしていただき" + Environment.NewLine +
                    "ありがとうございます！</color>" + Environment.NewLine + Environment.NewLine +
                    "アプリを楽しいと思って" + Environment.NewLine +
                    "いただけましたら、" + Environment.NewLine +
                    "評価にて☆5を付けて" + Environment.NewLine +
                    "もらえると光栄です！";

            btn1Text = "今すぐ評価";
            btn2Text = "あとで";
        }

        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, text,
            DM.PARAM_LIST.CHAR_SIZE, 6.5f,
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(btn1Text, btn2Text),
            DM.PARAM_LIST.CALL_BACK, DM.List((Action)OpenStore, (Action)ReviewLater),
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_W, 630f,
            DM.PARAM_LIST.DIALOG_SIZE_H, 500f);

        isOpen = true;
    }

    private static void OpenStore()
    {
        // Saving flag 1 makes the Show condition false from now on.
        Application.OpenURL(Define.URL_ANDROID_STORE);

        PlayerPrefs.SetInt(SAVE_REVIEW_FLG + 2, 1);
        PlayerPrefs.Save();
        isOpen = false;
    }

    /// <summary>
    /// Leaves the flag at 0, so the next multiple of ten shows the prompt again.
    /// </summary>
    private static void ReviewLater()
    {
        isOpen = false;
    }

    public static bool IsOpen()
    {
        return isOpen;
    }
}
