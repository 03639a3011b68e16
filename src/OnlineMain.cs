using UnityEngine;

/// <summary>
/// The online main panel: my card, today's free battles, the battle button (rival search, then the
/// match in NETWORK mode against the CPU playing the rival), and the way to profile and ranking.
/// </summary>
public class OnlineMain : MonoBehaviour
{
    public enum STATE_TYPE
    {
        NONE,
        POINT,  // 追加対戦ダイアログ
        FIND,   // 対戦相手検索
    }

    public STATE_TYPE StateType = STATE_TYPE.NONE;

    /// <summary>False makes the next Show check the titles again (after a profile change).</summary>
    public bool checkAchieveFlg = false;

    [SerializeField, Header("シーン")]
    private Scene_Online sceneOnline = null;

    [SerializeField, Header("フレーム")]
    private GameObject Frame = null;

    [SerializeField, Header("自分")]
    private OnlineUser myUser = null;

    [SerializeField, Header("対戦相手")]
    private OnlineUser rivalUser = null;

    [SerializeField, Header("追加対戦ダイアログ")]
    private OnlinePointDialog pointDialog = null;

    [SerializeField, Header("今日の残り対戦数")]
    private TextMesh dayBattleText = null;

    // Free battles a day (the server's day); more cost 100 points in OnlinePointDialog.
    private const int DAY_BATTLE_NUM = 5;
    private const string PREF_DAY_BATTLE_NUM = "PREF_DAY_BATTLE_NUM";
    private const string PREF_DAY_BATTLE_DATE = "PREF_DAY_BATTLE_DATE";

    // Seconds the rival's card is shown before the match.
    private const float VS_TIME = 2.0f;

    // AchiveList rows: prefecture i is row 92 + i, subject i row 195 + i.
    private const int ADDRESS_ROW = 92;
    private const int SUBJECT_ROW = 195;

    // The counts of each title tier, as the AchiveList texts ask.
    private static readonly int[] OPEN_BALL_NUM = { 5, 10, 15, 20, 30 };
    private static readonly int[] BATTLE_NUM = { 10, 50, 100, 200, 500, 1000, 3000, 5000, 10000 };
    private static readonly int[] WIN_NUM = { 10, 30, 60, 100, 300, 600, 777, 1000, 3000, 5000, 10000 };
    private static readonly int[] LOSE_NUM = { 10, 30, 60, 100, 300, 600, 1000 };
    private const int CHALLENGE_AREA_NUM = 3;

    public void Show()
    {
        Frame.SetActive(true);
        sceneOnline.StateTypeBefore = sceneOnline.StateType;
        sceneOnline.StateType = Scene_Online.STATE_TYPE.MAIN;
        StateType = STATE_TYPE.NONE;

        if (!checkAchieveFlg)
        {
            CheckAchieve(false);
        }

        SetUser(myUser, SingletonCustom<NiftyNetwork>.Instance.myData);
        dayBattleText.text = GetDayBattleNum().ToString();

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
    }

    public void Hide(float _time)
    {
        Invoke("HideInvoke", _time);
    }

    void HideInvoke()
    {
        Frame.SetActive(false);
    }

    private bool IsActive()
    {
        return StateType == STATE_TYPE.NONE && sceneOnline.StateType == Scene_Online.STATE_TYPE.MAIN
            && !SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() && !SingletonCustom<SceneManager>.Instance.GetFadeFlg();
    }

    public void ClickBattle()
    {
        if (!IsActive())
        {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        if (GetDayBattleNum() > 0)
        {
            MinusDayBattleNum();
            FindRival();
        }
        else
        {
            StateType = STATE_TYPE.POINT;
            pointDialog.Show();
        }
    }

    public void ClickProfile()
    {
        if (!IsActive())
        {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        sceneOnline.ToProfile(0.5f);
    }

    public void ClickRanking()
    {
        if (!IsActive())
        {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        sceneOnline.ToRanking(0.5f);
    }

    public void ClickReturn()
    {
        if (!IsActive())
        {
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        sceneOnline.ToTitle();
    }

    /// <summary>Free battles left today.</summary>
    public int GetDayBattleNum()
    {
        string today = SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(PREF_DAY_BATTLE_DATE, string.Empty) != today)
        {
            PlayerPrefs.SetString(PREF_DAY_BATTLE_DATE, today);
            PlayerPrefs.SetInt(PREF_DAY_BATTLE_NUM, DAY_BATTLE_NUM);
        }
        return PlayerPrefs.GetInt(PREF_DAY_BATTLE_NUM, DAY_BATTLE_NUM);
    }

    public void MinusDayBattleNum()
    {
        PlayerPrefs.SetInt(PREF_DAY_BATTLE_NUM, Mathf.Max(GetDayBattleNum() - 1, 0));
        PlayerPrefs.Save();
        dayBattleText.text = GetDayBattleNum().ToString();
    }

    /// <summary>
    /// Finds a rival, shows its card and starts the match: NETWORK mode, me in slot 0 and the
    /// rival's pen in slot 1, where the CPU plays with the rival's tactics and record.
    /// </summary>
    public void FindRival()
    {
        StateType = STATE_TYPE.FIND;
        sceneOnline.accessDialog.Show();

        SingletonCustom<NiftyNetwork>.Instance.CallFindRival((NiftyNetwork.ReturnData _data) =>
        {
            if (_data.result == NiftyNetwork.RESULT.ERROR)
            {
                sceneOnline.accessDialog.Hide();
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
                StateType = STATE_TYPE.NONE;
                return;
            }

            NiftyNetwork.RivalData rival = SingletonCustom<NiftyNetwork>.Instance.rivalData;
            sceneOnline.accessDialog.Show(true);
            SetUser(rivalUser, rival);
            rivalUser.SetVSLocalData();

            PlayerPrefs.SetInt("DEFINE_BATTLE", 1);
            GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.NETWORK);
            GameSaveData.SetMemberNum(2);
            GameSaveData.SetPlayerNum(1);
            GameSaveData.SetSelectBallNo(sceneOnline.myData.kindPen, (GameSaveData.RACKET_COLOR_TYPE)sceneOnline.myData.penColor, 0);
            GameSaveData.SetSelectBallNo(rival.kindPen, (GameSaveData.RACKET_COLOR_TYPE)rival.color, 1, true);

            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false, VS_TIME);
        });
    }

    /// <summary>
    /// Opens the titles earned: the defaults, and unless _first (a first sign-up, whose profile is
    /// not made yet) the ones of my profile and of the counts their texts ask for.
    /// </summary>
    public void CheckAchieve(bool _first)
    {
        OnlineUserData.DefaultOpenAchieve();

        if (!_first)
        {
            OnlineUserData data = sceneOnline.myData;
            OnlineUserData.OpenAchieve(ADDRESS_ROW + data.address);
            OnlineUserData.OpenAchieve(SUBJECT_ROW + data.subject);
            // Clubs have no fixed row: every row asking for the club.
            for (int i = 0; i < OnlineUserData.AchiveList.GetLength(0); i++)
            {
                if (OnlineUserData.AchiveList[i, 1].Contains(OnlineUserData.ClubList[data.club] + "に所属"))
                {
                    OnlineUserData.OpenAchieve(i);
                }
            }

            int ballNum = 0;
            for (int i = 0; i < GameDataParams.GetBallNum(); i++)
            {
                ballNum += GameSaveData.IsUnlockBall(i, GameSaveData.RACKET_COLOR_TYPE.COLOR_0) ? 1 : 0;
            }
            OpenTier(OnlineUserData.ACHIEVE_TYPE.OPEN_BALL, ballNum, OPEN_BALL_NUM);
            OpenTier(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, OnlineUserData.GetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM), BATTLE_NUM);
            OpenTier(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, data.win, WIN_NUM);
            OpenTier(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, data.lose, LOSE_NUM);
            for (int i = 0; i < CHALLENGE_AREA_NUM; i++)
            {
                if (GameSaveData.CheckChallengeClear(i))
                {
                    OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.CHALLENGE_AREA_CLEAR, i);
                }
            }
            checkAchieveFlg = true;
        }

        OnlineUserData.SaveNewAchieve();
    }

    private static void OpenTier(OnlineUserData.ACHIEVE_TYPE _type, int _count, int[] _need)
    {
        for (int i = 0; i < _need.Length && _count >= _need[i]; i++)
        {
            OnlineUserData.OpenAchieveType(_type, i);
        }
    }

    private static void SetUser(OnlineUser _user, NiftyNetwork.UserData _data)
    {
        _user.SetName(_data.userName);
        _user.SetGender(_data.gender);
        _user.SetAge(_data.age);
        _user.SetSubject(_data.subject);
        _user.SetClub(_data.club);
        _user.SetAddrress(_data.address);
        _user.SetTactics(_data.tactics);
        // The record first: SetAchieve falls back to a title by wins.
        _user.SetBattle(_data.battleWin, _data.battleLose, _data.battleDraw);
        _user.SetAchieve(_data.achieve1, _data.achieve2, _data.achieveLink);
        _user.SetClubPen(_data.kindPen, _data.color);
        _user.Commit();
    }
}
