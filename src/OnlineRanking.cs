using UnityEngine;

/// <summary>
/// The ranking panel: today's players by wins (my row marked), read once per visit, and a pie of
/// the wins of the top players (one RankingColor each) against all of today's wins in the list.
/// </summary>
public class OnlineRanking : MonoBehaviour
{
    [Header("円グラフの色(順位順)")]
    public Color[] RankingColor;

    [SerializeField, Header("シーン")]
    private Scene_Online sceneOnline = null;

    [SerializeField, Header("フレーム")]
    private GameObject Frame = null;

    [SerializeField, Header("ランキングリスト")]
    private OnlineSetRanking setRanking = null;

    [SerializeField, Header("円グラフ")]
    private OnlinePieChart pieChart = null;

    private NiftyNetwork.UserData[] userList;

    public void Show()
    {
        Frame.SetActive(true);
        sceneOnline.StateTypeBefore = sceneOnline.StateType;
        sceneOnline.StateType = Scene_Online.STATE_TYPE.RANKING;

        if (userList != null)
        {
            ShowPie();
            return;
        }

        sceneOnline.accessDialog.Show();
        SingletonCustom<NiftyNetwork>.Instance.CallGetRanking(setRanking.max, (NiftyNetwork.ReturnData _data) =>
        {
            sceneOnline.accessDialog.Hide();
            if (_data.result == NiftyNetwork.RESULT.ERROR)
            {
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
                sceneOnline.ToMain(0.5f);
                return;
            }
            userList = _data.userList;
            // The list shows as many rows as it has players; its rows are made when it starts.
            setRanking.max = Mathf.Min(setRanking.max, userList.Length);
            setRanking.SetData(userList);
            setRanking.gameObject.SetActive(true);
            ShowPie();
        });
    }

    private void ShowPie()
    {
        int num = Mathf.Min(RankingColor.Length, userList.Length);
        float[] sizeList = new float[num];
        int total = 0;
        for (int i = 0; i < userList.Length; i++)
        {
            if (i < num)
            {
                sizeList[i] = userList[i].dailyWin;
            }
            total += userList[i].dailyWin;
        }
        pieChart.Init(sizeList, total);
    }

    public void Hide(float _time)
    {
        pieChart.Delete();
        Invoke("HideInvoke", _time);
    }

    void HideInvoke()
    {
        Frame.SetActive(false);
    }

    public void ClickReturn()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() || sceneOnline.StateType != Scene_Online.STATE_TYPE.RANKING)
        {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        sceneOnline.ToMain(0.5f);
    }
}
