/*
 * Fills one achievement list row with its name, requirement, a "New" marker and a frame colour,
 * and passes clicks to the owning OnlineAchieveList. SetData must run first, since it stores the
 * row index and decides whether Click forwards anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchieveBase : MonoBehaviour {

    [SerializeField]
    private OnlineAchieveList onlineAchieveList;

    [SerializeField]
    private Image imageFrame;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text requireText;

    [SerializeField]
    private Text newText;

    private int index;

    [SerializeField]
    private bool open = true;

    public void SetData(OnlineAchieveList.ACHIEVE_TYPE type, int ind, string name, string require, bool selectFlg, bool newFlg)
    {
        if (name == string.Empty)
        {
            name = "なし";
        }

        this.index = ind;

        nameText.text = name;

        requireText.text = require;

        //NEW付きの場合
        if (newFlg)
        {
            newText.text = "New";
        }
        else
        {
            newText.text = string.Empty;
        }

        // Frame colours: ProfileColor[2] means closed, [0] open and selected, [1] open. Index 0 is
        // closed in the type-0 list while achieve2 is 0, and in the ACHIEVE2 list while achieve1
        // is 0, whatever its saved unlock state.
        if (ind == 0 && type == 0 && onlineAchieveList.onlineProfileUser.achieve2 == 0)
        {
            imageFrame.color = onlineAchieveList.ProfileColor[2];
            open = false;
        }
        else if (ind == 0 && type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2 && onlineAchieveList.onlineProfileUser.achieve1 == 0)
        {
            imageFrame.color = onlineAchieveList.ProfileColor[2];
            open = false;
        }
        //開放されているかをチェック
        else if (OnlineUserData.CheckOpenAchieve(ind))
        {
            open = true;

            //選択しているかをチェック
            if (selectFlg)
            {
                imageFrame.color = onlineAchieveList.ProfileColor[0];
            }
            else
            {
                imageFrame.color = onlineAchieveList.ProfileColor[1];
            }
        }
        else
        {
            imageFrame.color = onlineAchieveList.ProfileColor[2];
            open = false;
        }
    }

    public void Click()
    {
        // The serialized default is true, so a row never passed through SetData still forwards
        // clicks.
        if (!open)
        {
            return;
        }

        onlineAchieveList.ClickList(index);
    }

}
