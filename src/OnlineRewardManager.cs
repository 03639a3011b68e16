using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reward after the battle result dialogs: the bows of GameDataParams.BALL_UNLOCK_NEED_NUM
/// whose number of 全国遠征 battles has been reached are unlocked and announced.
/// </summary>
public class OnlineRewardManager : MonoBehaviour
{
    public void ShowRewardDialog()
    {
        int battleNum = OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM);
        List<string> nameList = new List<string>();
        foreach (KeyValuePair<int, int> need in GameDataParams.BALL_UNLOCK_NEED_NUM)
        {
            if (battleNum >= need.Value && !GameSaveData.IsUnlockBall(need.Key, GameSaveData.RACKET_COLOR_TYPE.COLOR_0))
            {
                GameSaveData.SetUnlockBall(need.Key, true, true);
                nameList.Add("「" + GameDataParams.GetBallData(need.Key).ballName + "」");
            }
        }

        // Nothing new: no dialog.
        if (nameList.Count == 0)
        {
            return;
        }
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT,
            string.Join(System.Environment.NewLine, nameList.ToArray()) + System.Environment.NewLine + "を獲得しました");
    }
}
