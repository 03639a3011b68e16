using UnityEngine;
using UnityEngine.UI;

/// <summary>One row of the ranking: rank and name, and a mark on my own row.</summary>
public class OnlineRankBase : MonoBehaviour
{
    [SerializeField, Header("順位")]
    private Text rankText = null;

    [SerializeField, Header("名前")]
    private Text nameText = null;

    [SerializeField, Header("自分の印")]
    private GameObject myMark = null;

    public void SetData(int _index, int _rank, string _userName, bool _isMe)
    {
        rankText.text = _rank + "位";
        nameText.text = _userName;
        myMark.SetActive(_isMe);
    }
}
