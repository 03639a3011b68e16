using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The title (称号) picker: one tab per AchiveTag table, a row per title (open, locked, chosen,
/// New); a tap on an open row sets the first or second word of the profile's title.
/// </summary>
public class OnlineAchieveList : MonoBehaviour
{
    public enum ACHIEVE_TYPE
    {
        ACHIEVE1,
        ACHIEVE2,
    }

    public OnlineProfileUser onlineProfileUser;

    [Header("行の色 0:選択中 1:開放 2:未開放")]
    public Color[] ProfileColor;

    [SerializeField, Header("フレーム")]
    private GameObject Frame = null;

    [SerializeField, Header("行プレハブ")]
    private OnlineAchieveBase rowPrefab = null;

    [SerializeField, Header("行アンカー")]
    private Transform rowAnchor = null;

    [SerializeField, Header("行の間隔")]
    private float ROW_GAP = 90.0f;

    // Each AchiveTag table is a slice of AchiveList, in this order.
    private static readonly string[][,] TAG_LIST = { OnlineUserData.AchiveTag0, OnlineUserData.AchiveTag1, OnlineUserData.AchiveTag2,
        OnlineUserData.AchiveTag3, OnlineUserData.AchiveTag4, OnlineUserData.AchiveTag5 };

    private ACHIEVE_TYPE type;
    private List<OnlineAchieveBase> rowList = new List<OnlineAchieveBase>();

    public void Show(ACHIEVE_TYPE _type)
    {
        type = _type;
        Frame.SetActive(true);
        ClickTab(0);
    }

    public void Hide()
    {
        Frame.SetActive(false);
    }

    /// <summary>Lists the titles of tab _tab.</summary>
    public void ClickTab(int _tab)
    {
        foreach (OnlineAchieveBase row in rowList)
        {
            Destroy(row.gameObject);
        }
        rowList.Clear();

        // The tab's first global row: the lengths of the tables before it.
        int offset = 0;
        for (int i = 0; i < _tab; i++)
        {
            offset += TAG_LIST[i].GetLength(0);
        }
        int now = type == ACHIEVE_TYPE.ACHIEVE1 ? onlineProfileUser.achieve1 : onlineProfileUser.achieve2;

        string[,] tag = TAG_LIST[_tab];
        for (int i = 0; i < tag.GetLength(0); i++)
        {
            OnlineAchieveBase row = Instantiate(rowPrefab, rowAnchor);
            row.transform.localPosition = new Vector3(0.0f, -i * ROW_GAP, 0.0f);
            row.gameObject.SetActive(true);
            int index = offset + i;
            row.SetData(type, index, tag[i, 0], tag[i, 1], index == now, OnlineUserData.newAchieveList.Contains(index));
            rowList.Add(row);
        }
    }

    /// <summary>A tap on an open row: index is the global AchiveList row.</summary>
    public void ClickList(int index)
    {
        if (type == ACHIEVE_TYPE.ACHIEVE1)
        {
            onlineProfileUser.SetAchieve1(index);
        }
        else
        {
            onlineProfileUser.SetAchieve2(index);
        }
        OnlineUserData.newAchieveList.Remove(index);
        OnlineUserData.SaveNewAchieve();
        Hide();
    }
}
