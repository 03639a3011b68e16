using System.Collections;
using UnityEngine;

/// <summary>
/// The ONLINE_BATTLE (全国遠征) layer: signs in (or opens the profile for the first sign-up),
/// settles the battle just played and the ones played against me while away, and switches its
/// panels: main, profile, pen select and ranking.
/// </summary>
public class Scene_Online : MonoBehaviour
{
    public enum STATE_TYPE
    {
        NONE,
        MAIN,
        PROFILE,
        SELECT,
        RANKING,
    }

    public STATE_TYPE StateType = STATE_TYPE.NONE;
    public STATE_TYPE StateTypeBefore = STATE_TYPE.NONE;

    [Header("自分のデータ")]
    public OnlineUserData myData;

    [Header("ダイアログ")]
    public OnlineHelpDialog helpDialog;
    public OnlineEditableDialog editableDialog;
    public OnlineAccessDialog accessDialog;
    public OnlineAccessFailedDialog accessFailedDialog;

    [SerializeField, Header("サーバーダイアログ")]
    private OnlineServerDialog serverDialog = null;

    [SerializeField, Header("対戦結果ダイアログ")]
    private OnlineBattleDialog battleDialog = null;

    [SerializeField, Header("メイン")]
    private OnlineMain onlineMain = null;

    [SerializeField, Header("プロフィール")]
    private OnlineProfile profile = null;

    [SerializeField, Header("弓矢選択")]
    private OnlineSelect select = null;

    [SerializeField, Header("ランキング")]
    private OnlineRanking ranking = null;

    void OnEnable()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);

        if (SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.CHALLENGE) == false)
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.CHALLENGE, true, 0.0f, GameDataParams.BGM_VOLUME, 1, 0.0f);
        }

        OnlineUserData.LoadNewAchieve();
        ToStart();
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The back key: from the main panel to the title, from the ranking back to the main.
        if (_closeType != SceneManager.LayerCloseType.NORMAL || SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }
        if (StateType == STATE_TYPE.MAIN && onlineMain.StateType == OnlineMain.STATE_TYPE.NONE)
        {
            ToTitle();
        }
        else if (StateType == STATE_TYPE.RANKING)
        {
            ToMain(0.5f);
        }
    }

    /// <summary>
    /// Signs in: a first visit goes to the profile to sign up; otherwise my record is read, the
    /// battle just played is sent, and the main panel opens. A failure shows the server error
    /// dialog, whose buttons retry (ToStart) or go to the title.
    /// </summary>
    public void ToStart()
    {
        accessDialog.Show();

        if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
        {
            ToProfile(0.0f);
            return;
        }

        SingletonCustom<NiftyNetwork>.Instance.CallLogin((NiftyNetwork.ReturnData _data) =>
        {
            if (_data.result == NiftyNetwork.RESULT.ERROR)
            {
                ShowServerError();
                return;
            }
            SetMyData();

            if (PlayerPrefs.GetInt("DEFINE_BATTLE", 0) == 1)
            {
                SendBattleResult();
                return;
            }

            accessDialog.Hide();
            // Games other players played against me since the last visit.
            battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT);
            SaveBeforeRecord(0);
            ToMain(0.0f);
        });
    }

    // The battle result ResultManager left (0 win, 1 lose, 2 draw) goes to both records.
    private void SendBattleResult()
    {
        int result = PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT", 0);
        SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(result, (NiftyNetwork.ReturnData _data) =>
        {
            if (_data.result == NiftyNetwork.RESULT.ERROR)
            {
                ShowServerError();
                return;
            }
            PlayerPrefs.SetInt("DEFINE_BATTLE", 0);
            OnlineUserData.PlusAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM);
            SetMyData();

            accessDialog.Hide();
            battleDialog.Show((OnlineBattleDialog.DIALOG_TYPE)result);
            // My own game is not one played while away; those are shown on the next visit.
            SaveBeforeRecord(result + 1);
            ToMain(0.0f);
        });
    }

    // Keeps the totals the away games are counted from: all of them (0), or only my game's
    // result (1 win, 2 lose, 3 draw) added.
    private void SaveBeforeRecord(int _battle)
    {
        if (_battle == 0)
        {
            PlayerPrefs.SetInt("DEFINE_BEFORE_WIN", myData.win);
            PlayerPrefs.SetInt("DEFINE_BEFORE_LOSE", myData.lose);
            PlayerPrefs.SetInt("DEFINE_BEFORE_DRAW", myData.draw);
        }
        else
        {
            string key = new string[] { "DEFINE_BEFORE_WIN", "DEFINE_BEFORE_LOSE", "DEFINE_BEFORE_DRAW" }[_battle - 1];
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        }
        PlayerPrefs.Save();
    }

    private void ShowServerError()
    {
        accessDialog.Hide();
        serverDialog.Show(OnlineServerDialog.DIALOG_TYPE.SERVER_ERROR, "サーバーに接続できませんでした");
    }

    // The server's copy of my record into the screens' data.
    private void SetMyData()
    {
        NiftyNetwork.UserData data = SingletonCustom<NiftyNetwork>.Instance.myData;
        myData.name = data.userName;
        myData.kindPen = data.kindPen;
        myData.penColor = data.color;
        myData.gender = data.gender;
        myData.age = data.age;
        myData.subject = data.subject;
        myData.club = data.club;
        myData.address = data.address;
        myData.tactics = data.tactics;
        myData.achieve1 = data.achieve1;
        myData.achieve2 = data.achieve2;
        myData.achieveLink = data.achieveLink;
        myData.noBattle = data.noBattle;
        myData.win = data.battleWin;
        myData.lose = data.battleLose;
        myData.draw = data.battleDraw;
    }

    public void ToTitle()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
    }

    public void ToMain(float _delay)
    {
        StartCoroutine(_ChangePanel(STATE_TYPE.MAIN, _delay));
    }

    public void ToProfile(float _delay)
    {
        StartCoroutine(_ChangePanel(STATE_TYPE.PROFILE, _delay));
    }

    public void ToSelect(float _delay)
    {
        StartCoroutine(_ChangePanel(STATE_TYPE.SELECT, _delay));
    }

    public void ToRanking(float _delay)
    {
        StartCoroutine(_ChangePanel(STATE_TYPE.RANKING, _delay));
    }

    // Hides the panel shown now and, after _delay, shows the next one (its Show sets StateType).
    private IEnumerator _ChangePanel(STATE_TYPE _next, float _delay)
    {
        switch (StateType)
        {
            case STATE_TYPE.MAIN:
                onlineMain.Hide(_delay);
                break;
            case STATE_TYPE.PROFILE:
                profile.Hide(_delay);
                break;
            case STATE_TYPE.SELECT:
                select.Hide(_delay);
                break;
            case STATE_TYPE.RANKING:
                ranking.Hide(_delay);
                break;
        }

        yield return new WaitForSeconds(_delay);

        switch (_next)
        {
            case STATE_TYPE.MAIN:
                onlineMain.Show();
                break;
            case STATE_TYPE.PROFILE:
                profile.Show();
                break;
            case STATE_TYPE.SELECT:
                select.Show();
                break;
            case STATE_TYPE.RANKING:
                ranking.Show();
                break;
        }
    }
}
