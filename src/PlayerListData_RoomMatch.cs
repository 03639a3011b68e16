using UnityEngine;

/// <summary>
/// One seat of the room's player list: the player's title, name and pen, or the empty-seat cover.
/// </summary>
public class PlayerListData_RoomMatch : UserDataFrame
{
    [SerializeField, Header("空席表示")]
    GameObject emptyObj;

    //プレイヤーがいる席.
    public void SwitchOn()
    {
        emptyObj.SetActive(false);
    }

    //空席: 文字を消し、ペンも描かない.
    public void SwitchOff()
    {
        emptyObj.SetActive(true);
        SetData("", "", -1);
    }
}
