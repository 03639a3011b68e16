using System;
using System.Collections.Generic;
using NCMB;
using UnityEngine;

/// <summary>
/// The game's wrapper of the mobile backend (NCMB): one "UserData" record per player holds the
/// profile and the battle record. It sits on a boot object and outlives the scene changes, so
/// myData and rivalData are still there in the match and back on the online screen. Every call
/// answers through its CallBackData; GetAccessFlg is true while one is running.
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
    public enum RESULT
    {
        SUCCESS,
        ERROR,
    }

    public class ReturnData
    {
        public RESULT result;
        public UserData[] userList;     // ランキング
    }

    public delegate void CallBackData(ReturnData _data);

    /// <summary>One player's record as the server holds it.</summary>
    public class UserData
    {
        public string userId;
        public string userName;
        public int kindPen;
        public int color;
        public int gender;
        public int age;
        public int subject;
        public int club;
        public int address;
        public int tactics;
        public int achieve1;
        public int achieve2;
        public int achieveLink;
        public int noBattle;
        public DateTime editableTime;   // 名前などを再び変更できる日
        public int battleWin;
        public int battleLose;
        public int battleDraw;
        public int dailyWin;            // 今日の勝ち数(ランキング)
    }

    /// <summary>The player found to battle: the CPU plays with its tactics and record.</summary>
    public class RivalData : UserData
    {
    }

    private const string CLASS_USER = "UserData";
    private const string PREF_USER_ID = "DEFINE_USER_ID";

    // Name, gender, age, subject, club and prefecture can be changed again this many days later.
    private const int EDIT_INTERVAL_DAY = 7;

    // DEFINE_BATTLE_RESULT (0 win, 1 lose, 2 draw): the record key and the rival's result.
    private static readonly string[] RESULT_KEY = { "battleWin", "battleLose", "battleDraw" };
    private static readonly int[] RIVAL_RESULT = { 1, 0, 2 };

    public UserData myData = new UserData();
    public RivalData rivalData = new RivalData();

    [Header("通信中にネイティブ広告を出す")]
    public bool popNaiveAd;

    private bool accessFlg;

    // The server's clock minus this device's, from the last record the server stamped.
    private TimeSpan clockOffset;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public bool GetAccessFlg()
    {
        return accessFlg;
    }

    public string GetUserId()
    {
        return PlayerPrefs.GetString(PREF_USER_ID, string.Empty);
    }

    /// <summary>The server's clock (this device's until the server has answered once).</summary>
    public DateTime GetClock()
    {
        return DateTime.Now + clockOffset;
    }

    /// <summary>Creates my record; on success the id is kept and DEFINE_SIGN_UP set.</summary>
    public void CallSignUp(string _name, int _kindPen, int _penColor, int _gender, int _age, int _subject, int _club, int _address,
        int _tactics, int _achieve1, int _achieve2, int _achieveLink, int _noBattle, CallBackData _callBack)
    {
        UserData data = new UserData
        {
            userName = _name, kindPen = _kindPen, color = _penColor, gender = _gender, age = _age, subject = _subject, club = _club,
            address = _address, tactics = _tactics, achieve1 = _achieve1, achieve2 = _achieve2, achieveLink = _achieveLink,
            noBattle = _noBattle, editableTime = GetClock(),
        };
        NCMBObject obj = ToObject(data, data.editableTime);
        foreach (string key in RESULT_KEY)
        {
            obj[key] = 0;
        }
        obj["dailyWin"] = 0;
        obj["dailyDate"] = string.Empty;

        accessFlg = true;
        obj.SaveAsync((NCMBException _e) =>
        {
            if (_e == null)
            {
                PlayerPrefs.SetString(PREF_USER_ID, obj.ObjectId);
                PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
                PlayerPrefs.Save();
                data.userId = obj.ObjectId;
                myData = data;
                SetClock(obj);
            }
            Answer(_e, _callBack);
        });
    }

    /// <summary>
    /// Sends myData's profile. When restricted fields changed, they are locked again for
    /// EDIT_INTERVAL_DAY days.
    /// </summary>
    public void CallUpdateUserData(bool _restrictedChanged, CallBackData _callBack)
    {
        DateTime editableTime = _restrictedChanged ? GetClock().AddDays(EDIT_INTERVAL_DAY) : myData.editableTime;
        NCMBObject obj = ToObject(myData, editableTime);

        accessFlg = true;
        obj.SaveAsync((NCMBException _e) =>
        {
            if (_e == null)
            {
                myData.editableTime = editableTime;
                SetClock(obj);
            }
            Answer(_e, _callBack);
        });
    }

    /// <summary>Reads my record (profile and battle totals) into myData.</summary>
    public void CallLogin(CallBackData _callBack)
    {
        NCMBObject obj = new NCMBObject(CLASS_USER) { ObjectId = GetUserId() };

        accessFlg = true;
        // The empty save stamps the record with the server's clock.
        obj.SaveAsync((NCMBException _e) =>
        {
            if (_e != null)
            {
                Answer(_e, _callBack);
                return;
            }
            obj.FetchAsync((NCMBException _e2) =>
            {
                if (_e2 == null)
                {
                    FromObject(obj, myData);
                    SetClock(obj);
                }
                Answer(_e2, _callBack);
            });
        });
    }

    /// <summary>Picks another player at random into rivalData; no other player answers ERROR.</summary>
    public void CallFindRival(CallBackData _callBack)
    {
        accessFlg = true;
        NCMBQuery<NCMBObject>.GetQuery(CLASS_USER).FindAsync((List<NCMBObject> _list, NCMBException _e) =>
        {
            if (_e == null)
            {
                _list.RemoveAll(_obj => _obj.ObjectId == GetUserId());
            }
            if (_e == null && _list.Count > 0)
            {
                rivalData = new RivalData();
                FromObject(_list[UnityEngine.Random.Range(0, _list.Count)], rivalData);
                PlayerPrefs.SetString("PREF_RIVAL_NAME", rivalData.userName);
                PlayerPrefs.SetString("PREF_RIVAL_ACHIEVE", OnlineUserData.AchiveList[rivalData.achieve1, 0]
                    + OnlineUserData.AchiveLinkList[rivalData.achieveLink] + OnlineUserData.AchiveList[rivalData.achieve2, 0]);
            }
            Answer(_e == null && _list.Count == 0 ? new NCMBException("", "No rival.") : _e, _callBack);
        });
    }

    /// <summary>
    /// Adds a battle against rivalData (0 win, 1 lose, 2 draw) to my record, with my totals read
    /// back into myData, and the opposite result to the rival's record.
    /// </summary>
    public void CallBattleResult(int _result, CallBackData _callBack)
    {
        accessFlg = true;
        AddResult(GetUserId(), _result, (NCMBObject _mine, NCMBException _e) =>
        {
            if (_e != null)
            {
                Answer(_e, _callBack);
                return;
            }
            FromObject(_mine, myData);
            SetClock(_mine);
            AddResult(rivalData.userId, RIVAL_RESULT[_result], (NCMBObject _rival, NCMBException _e2) => Answer(_e2, _callBack));
        });
    }

    /// <summary>Today's players by wins, most first, at most _max of them (ReturnData.userList).</summary>
    public void CallGetRanking(int _max, CallBackData _callBack)
    {
        NCMBQuery<NCMBObject> query = NCMBQuery<NCMBObject>.GetQuery(CLASS_USER);
        query.WhereEqualTo("dailyDate", GetToday());
        query.OrderByDescending("dailyWin");
        query.Limit = _max;

        accessFlg = true;
        query.FindAsync((List<NCMBObject> _list, NCMBException _e) =>
        {
            UserData[] users = null;
            if (_e == null)
            {
                users = new UserData[_list.Count];
                for (int i = 0; i < users.Length; i++)
                {
                    users[i] = new UserData();
                    FromObject(_list[i], users[i]);
                }
            }
            Answer(_e, _callBack, users);
        });
    }

    // Fetches a record, counts one result on it (and on today's wins) and saves it.
    private void AddResult(string _userId, int _result, Action<NCMBObject, NCMBException> _done)
    {
        NCMBObject obj = new NCMBObject(CLASS_USER) { ObjectId = _userId };
        obj.FetchAsync((NCMBException _e) =>
        {
            if (_e != null)
            {
                _done(obj, _e);
                return;
            }
            obj[RESULT_KEY[_result]] = GetInt(obj, RESULT_KEY[_result]) + 1;
            if (!obj.ContainsKey("dailyDate") || (string)obj["dailyDate"] != GetToday())
            {
                obj["dailyDate"] = GetToday();
                obj["dailyWin"] = 0;
            }
            if (_result == 0)
            {
                obj["dailyWin"] = GetInt(obj, "dailyWin") + 1;
            }
            obj.SaveAsync((NCMBException _e2) => _done(obj, _e2));
        });
    }

    private void Answer(NCMBException _e, CallBackData _callBack, UserData[] _userList = null)
    {
        accessFlg = false;
        if (_e != null)
        {
            Debug.LogWarning("NiftyNetwork: " + _e.ErrorCode + " " + _e.ErrorMessage);
        }
        _callBack(new ReturnData { result = _e == null ? RESULT.SUCCESS : RESULT.ERROR, userList = _userList });
    }

    private void SetClock(NCMBObject _obj)
    {
        clockOffset = _obj.UpdateDate.Value - DateTime.Now;
    }

    private string GetToday()
    {
        return GetClock().ToString("yyyyMMdd");
    }

    // The profile fields of a record.
    private static NCMBObject ToObject(UserData _data, DateTime _editableTime)
    {
        NCMBObject obj = new NCMBObject(CLASS_USER) { ObjectId = _data.userId };
        obj["userName"] = _data.userName;
        obj["kindPen"] = _data.kindPen;
        obj["color"] = _data.color;
        obj["gender"] = _data.gender;
        obj["age"] = _data.age;
        obj["subject"] = _data.subject;
        obj["club"] = _data.club;
        obj["address"] = _data.address;
        obj["tactics"] = _data.tactics;
        obj["achieve1"] = _data.achieve1;
        obj["achieve2"] = _data.achieve2;
        obj["achieveLink"] = _data.achieveLink;
        obj["noBattle"] = _data.noBattle;
        obj["editableTime"] = _editableTime;
        return obj;
    }

    private static void FromObject(NCMBObject _obj, UserData _data)
    {
        _data.userId = _obj.ObjectId;
        _data.userName = _obj.ContainsKey("userName") ? (string)_obj["userName"] : string.Empty;
        _data.kindPen = GetInt(_obj, "kindPen");
        _data.color = GetInt(_obj, "color");
        _data.gender = GetInt(_obj, "gender");
        _data.age = GetInt(_obj, "age");
        _data.subject = GetInt(_obj, "subject");
        _data.club = GetInt(_obj, "club");
        _data.address = GetInt(_obj, "address");
        _data.tactics = GetInt(_obj, "tactics");
        _data.achieve1 = GetInt(_obj, "achieve1");
        _data.achieve2 = GetInt(_obj, "achieve2");
        _data.achieveLink = GetInt(_obj, "achieveLink");
        _data.noBattle = GetInt(_obj, "noBattle");
        _data.editableTime = _obj.ContainsKey("editableTime") ? (DateTime)_obj["editableTime"] : DateTime.MinValue;
        _data.battleWin = GetInt(_obj, "battleWin");
        _data.battleLose = GetInt(_obj, "battleLose");
        _data.battleDraw = GetInt(_obj, "battleDraw");
        _data.dailyWin = GetInt(_obj, "dailyWin");
    }

    // Numbers come back from the server as long.
    private static int GetInt(NCMBObject _obj, string _key)
    {
        return _obj.ContainsKey(_key) ? Convert.ToInt32(_obj[_key]) : 0;
    }
}
