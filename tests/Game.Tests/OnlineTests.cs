using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The online battle (全国遠征): Scene_Main's managers with NiftyNetwork on the boot object, the
// ONLINE_BATTLE layer built from its prefab on every entry, and the NCMB stand-in as the server.
[Collection("Engine")]
public class OnlineTests : IDisposable
{
    public OnlineTests()
    {
        EngineHost.Reset();
        NCMBServer.Reset();
        // The fixed clock's day is Seed's default dailyDate, so seeded records count as today's.
        NCMBServer.Clock = () => new DateTime(2024, 5, 1, 12, 0, 0);
        // The pause level is static. It is cleared so a pause left by another test does not hold
        // the scene's states.
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    // The server is not the engine's: leave it as other tests expect it.
    public void Dispose()
    {
        NCMBServer.Reset();
    }

    [Fact]
    public void SigningUpGivesAUserIdAndSavesTheRandomProfileOnTheServer()
    {
        var scene = OnlineScene.Open();
        // First visit: the profile with a random one, under the help.
        Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, scene.Online.StateType);
        scene.Get<OnlineHelpDialog>().ClickHide();

        // The handler is invoked by name with non-public binding, so a private handler works too.
        OnlineScene.Click(scene.Get<OnlineProfile>(), "ClickEntry");
        scene.Get<OnlineEditableDialog>().ClickYes();
        // This gives the sign-up a second to reach the server and come back.
        EngineHost.Run(1f);

        string id = NiftyNetwork.Instance.GetUserId();
        Assert.False(string.IsNullOrEmpty(id));
        Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_SIGN_UP"));
        OnlineUserData data = scene.Online.myData;
        NCMBObject record = OnlineScene.Fetch(id);
        Assert.Equal(data.name, record["userName"]);
        // A new player has no wins yet, so battleWin must be 0.
        Assert.Equal(new long[] { data.gender, data.age, data.club, data.address, data.achieve1, 0 },
            new[] { "gender", "age", "club", "address", "achieve1", "battleWin" }.Select(k => (long)record[k]));
        Assert.Equal(data.name, PlayerPrefs.GetString("PREF_MY_NAME"));
        Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.Online.StateType);
        OnlineScene.NoExceptions();
    }

    [Fact]
    public void ABattleFindsARivalAndPlaysItInNetworkModeWithTheCpuAtTheRivalsStrength()
    {
        // The rival is seeded first and is the only other player, so the search has no one else to
        // find.
        OnlineScene.Seed("ライバル", 9, 1, 0, _tactics: 2, _pen: 5, _color: 1);
        OnlineScene.SignedIn(OnlineScene.Seed("わたし", 0, 0, 0, _pen: 2));
        var scene = OnlineScene.Open();
        Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.Online.StateType);

        var main = scene.Get<OnlineMain>();
        main.ClickBattle();
        Assert.Equal(4, main.GetDayBattleNum());
        Assert.Equal("ライバル", PlayerPrefs.GetString("PREF_RIVAL_NAME"));
        Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME)));

        Assert.Equal(1, PlayerPrefs.GetInt("DEFINE_BATTLE"));
        Assert.True(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK));
        // There are two members and only one of them is human: the rival is played by the CPU.
        Assert.Equal(new[] { 2, 1 }, new[] { GameSaveData.GetMemberNum(), GameSaveData.GetPlayerNum(false) });
        // Slot 0 holds my pen, slot 1 the rival's.
        Assert.Equal(new[] { 2, 5 }, new[] { GameSaveData.GetSelectBallNo(0), GameSaveData.GetSelectBallNo(1) });
        Assert.Equal(GameSaveData.RACKET_COLOR_TYPE.COLOR_1, GameSaveData.GetSelectBallColor(1));
        // The match's CPU (MainGameManager.Init): the rival's tactics, strong for 9 wins in 10.
        var cpu = new GameObject("CpuAi").AddComponent<CpuArtificialIntelligence>();
        cpu.Init();
        // The rival's tactics value 2 must read as PRUDENCE.
        Assert.Equal(GameDataParams.AiTacticsType.PRUDENCE, EngineHost.GetField<GameDataParams.AiTacticsType>(cpu, "aiTacticsType"));
        // Either of the two top strengths passes.
        Assert.Contains(EngineHost.GetField<GameDataParams.AiStrength>(cpu, "aiStrength"),
            new[] { GameDataParams.AiStrength.STRONG, GameDataParams.AiStrength.VERY_STRONG });
        OnlineScene.NoExceptions();
    }

    [Fact]
    public void AWinGrantsItsPointsAndTheBowForTheFifthBattleAndAwayWinsComeOnTheNextVisit()
    {
        string rival = OnlineScene.Seed("ライバル", 0, 0, 0);
        string me = OnlineScene.Seed("わたし", 2, 0, 0);     // two games others lost to me
        OnlineScene.SignedIn(me);
        // Four battles are done, so the win counted on entry is the fifth, the one that unlocks
        // bow 28.
        OnlineUserData.SetAchieveInt(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 4);
        var scene = OnlineScene.Main();
        // The rival OnlineMain found, and the win ResultManager left.
        NiftyNetwork.Instance.CallFindRival(_data => { });
        PlayerPrefs.SetInt("DEFINE_BATTLE", 1);
        // Result 0 here is the win.
        PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 0);

        scene.Enter();
        var dialog = scene.Get<OnlineBattleDialog>();
        Assert.Equal(OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN, dialog.dialogType);
        // The win gives 150 points, starting from none.
        Assert.Equal(150, GameSaveData.GetHavePoint());
        // battleWin goes from 2 to 3 and dailyWin from 0 to 1.
        Assert.Equal(new long[] { 3, 1 }, new[] { "battleWin", "dailyWin" }.Select(k => (long)OnlineScene.Fetch(me)[k]));
        Assert.Equal(1L, OnlineScene.Fetch(rival)["battleLose"]);
        // The flag is cleared so a later entry does not count the same battle again.
        Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_BATTLE"));

        // The reward comes once the result dialog is closed.
        Assert.False(GameSaveData.IsUnlockBall(28, GameSaveData.RACKET_COLOR_TYPE.COLOR_0));
        dialog.ClickHide();
        EngineHost.Run(0.5f);
        Assert.True(GameSaveData.IsUnlockBall(28, GameSaveData.RACKET_COLOR_TYPE.COLOR_0));
        Assert.Contains("遠征の弓 1", OnlineScene.DialogText());

        // My own game is not an away game: the next visit pays the two away wins, 50 each.
        scene.Enter();
        Assert.Equal(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT, scene.Get<OnlineBattleDialog>().dialogType);
        // 150 from the win plus 2 x 50 gives 250.
        Assert.Equal(250, GameSaveData.GetHavePoint());
        // battleWin is 3 on the server and one of those is my own game, so 2 are paid. The 3 is
        // kept as the mark to count from next time.
        Assert.Equal(3, PlayerPrefs.GetInt("DEFINE_BEFORE_WIN"));
        OnlineScene.NoExceptions();
    }

    [Fact]
    public void TheRankingListsTodaysPlayersByWinsWithMyRowMarked()
    {
        OnlineScene.Seed("あ", 5, 0, 0, _dailyWin: 5);
        OnlineScene.Seed("い", 9, 0, 0, _dailyWin: 9);
        // This record is a day behind the fixed clock, so its 20 wins are left out of today's
        // list.
        OnlineScene.Seed("きのう", 20, 0, 0, _dailyWin: 20, _dailyDate: "20240430");
        OnlineScene.SignedIn(OnlineScene.Seed("わたし", 0, 0, 0, _dailyWin: 7));
        var scene = OnlineScene.Open();

        scene.Get<OnlineMain>().ClickRanking();
        EngineHost.Run(1f);

        Assert.Equal(Scene_Online.STATE_TYPE.RANKING, scene.Online.StateType);
        // FindObjectsOfType gives no set order. Sorting the text orders the rows by their rank
        // prefix.
        var rows = UnityEngine.Object.FindObjectsOfType<OnlineRankBase>()
            .Select(r => EngineHost.GetField<Text>(r, "rankText").text + EngineHost.GetField<Text>(r, "nameText").text
                + (EngineHost.GetField<GameObject>(r, "myMark").activeSelf ? "*" : ""))
            .OrderBy(r => r)
            .ToArray();
        Assert.Equal(new[] { "1位い", "2位わたし*", "3位あ" }, rows);
        OnlineScene.NoExceptions();
    }

    [Fact]
    public void AServerErrorAnswersErrorWithTheFailedDialogAndTheServerDialogRetriesTheSignIn()
    {
        var scene = OnlineScene.Open();
        scene.Get<OnlineHelpDialog>().ClickHide();
        // The server goes down after the scene is up, so only the sign-up fails.
        NCMBServer.Offline = true;

        OnlineScene.Click(scene.Get<OnlineProfile>(), "ClickEntry");
        scene.Get<OnlineEditableDialog>().ClickYes();
        EngineHost.Run(0.5f);

        var failed = scene.Get<OnlineAccessFailedDialog>();
        Assert.Equal(OnlineAccessFailedDialog.FAILED_TYPE.NONE, failed.FailedType);
        Assert.True(EngineHost.GetField<GameObject>(failed, "dialog").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_SIGN_UP"));
        Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, scene.Online.StateType);
        // It starts as SUCCESS so the check shows that the callback set ERROR.
        NiftyNetwork.RESULT result = NiftyNetwork.RESULT.SUCCESS;
        NiftyNetwork.Instance.CallFindRival(_data => result = _data.result);
        Assert.Equal(NiftyNetwork.RESULT.ERROR, result);
        Assert.False(NiftyNetwork.Instance.GetAccessFlg());

        // A signed-up player comes in while the server is down: the server error, then a retry.
        NCMBServer.Offline = false;
        OnlineScene.SignedIn(OnlineScene.Seed("わたし", 0, 0, 0));
        // The server goes down again before entry, so the sign-in on entry fails.
        NCMBServer.Offline = true;
        scene.Enter();
        var server = scene.Get<OnlineServerDialog>();
        Assert.Equal(OnlineServerDialog.DIALOG_TYPE.SERVER_ERROR, server.dialogType);
        Assert.True(EngineHost.GetField<GameObject[]>(server, "dialog")[2].activeSelf);
        // It is back up before the retry.
        NCMBServer.Offline = false;
        server.ToStart();
        EngineHost.Run(0.5f);
        Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.Online.StateType);
        OnlineScene.NoExceptions();
    }
}

/// <summary>
/// Scene_Main with the boot NiftyNetwork, and the ONLINE_BATTLE layer prefab: Scene_Online and its
/// panels and dialogs (no pen select), each game reference set to the one part of its type, every
/// other empty serialized object field a child object (plain GameObjects hidden).
/// </summary>
sealed class OnlineScene
{
    static readonly Assembly GAME = typeof(Scene_Online).Assembly;
    /// <summary>
    /// These are game-assembly types that Wire still creates as children. Every other game type is
    /// left to the made parts.
    /// </summary>
    static readonly Type[] PARTS = { typeof(AccessAnimation), typeof(tk2dSpriteController) };

    public Scene_Online Online => UnityEngine.Object.FindObjectOfType<Scene_Online>();

    public T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static OnlineScene Open()
    {
        var scene = Main();
        scene.Enter();
        return scene;
    }

    public static OnlineScene Main()
    {
        var boot = new GameObject("Boot");
        boot.AddComponent<NiftyNetwork>();
        var main = new GameObject("Scene_Main");
        // The object is inactive while parts are added, so Awake waits until SetActive(true), when
        // every reference is set.
        main.SetActive(false);
        var list = Add<BowAndArrowListManager>(main);
        // There is one null sprite per ball, so any ball number indexes within range.
        list.thumbnailList = new List<Sprite>(new Sprite[GameDataParams.GetBallNum()]);
        // The array is indexed by SceneType, and only ONLINE_BATTLE has a prefab.
        var layers = new GameObject[Enum.GetValues(typeof(SceneManager.SceneType)).Length];
        layers[(int)SceneManager.SceneType.ONLINE_BATTLE] = Layer(list);
        EngineHost.SetField(Add<SceneManager>(main), "layerPrefab", layers);
        foreach (var type in new[] { typeof(AudioManager), typeof(AdManager), typeof(HouseAdManager), typeof(DM), typeof(TouchManager) })
        {
            Child(main, type.Name).AddComponent(type);
        }
        Wire(Add<CharacterManager>(main), new List<Component>());
        main.SetActive(true);
        // The opening fade is waited out before the scene is used.
        EngineHost.RunUntil(() => !SceneManager.Instance.GetFadeFlg());
        return new OnlineScene();
    }

    /// <summary>Enters ONLINE_BATTLE (a fresh layer) and waits for its first panel.</summary>
    public void Enter()
    {
        SceneManager.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
        Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CheckNowScene(SceneManager.SceneType.ONLINE_BATTLE) && !SceneManager.Instance.GetFadeFlg()));
        EngineHost.Run(0.5f);
    }

    static GameObject Layer(BowAndArrowListManager _list)
    {
        var root = EngineHost.CreatePrefab("Scene_Online");
        // The list manager is in the made list so that layer fields of its type resolve to
        // Scene_Main's copy.
        var made = new List<Component> { _list, root.AddComponent<Scene_Online>(), root.AddComponent<OnlineUserData>() };
        foreach (var type in new[] { typeof(OnlineMain), typeof(OnlineProfile), typeof(OnlineProfileUser), typeof(OnlineAchieveList), typeof(OnlineRanking),
            typeof(OnlinePieChart), typeof(OnlineAccessDialog), typeof(OnlineAccessFailedDialog), typeof(OnlineServerDialog), typeof(OnlineBattleDialog),
            typeof(OnlineRewardManager), typeof(OnlineEditableDialog), typeof(OnlineHelpDialog), typeof(OnlinePointDialog) })
        {
            made.Add(Child(root, type.Name).AddComponent(type));
        }
        var main = made.OfType<OnlineMain>().Single();
        EngineHost.SetField(main, "myUser", Child(main.gameObject, "MyUser").AddComponent<OnlineUser>());
        EngineHost.SetField(main, "rivalUser", Child(main.gameObject, "RivalUser").AddComponent<OnlineUser>());
        // These are added after being set, so their own fields get wired and later OnlineUser
        // fields resolve to myUser.
        made.Add(EngineHost.GetField<OnlineUser>(main, "myUser"));
        made.Add(EngineHost.GetField<OnlineUser>(main, "rivalUser"));

        // The title list's row template, and the ranking list: rows made when it starts, so hidden.
        var achieve = made.OfType<OnlineAchieveList>().Single();
        achieve.ProfileColor = new[] { Color.yellow, Color.white, Color.black };
        made.Add(Child(achieve.gameObject, "Row").AddComponent<OnlineAchieveBase>());
        made.Last().gameObject.SetActive(false);
        var ranking = made.OfType<OnlineRanking>().Single();
        ranking.RankingColor = new[] { Color.red, Color.blue, Color.green };
        var list = Child(ranking.gameObject, "List");
        list.SetActive(false);
        list.AddComponent<RectTransform>();
        var row = Child(list, "Row");
        row.AddComponent<RectTransform>();
        made.Add(row.AddComponent<OnlineRankBase>());
        EngineHost.SetField(list.AddComponent<InfiniteScroll>(), "itemBase", row.GetComponent<RectTransform>());
        made.Add(list.AddComponent<OnlineSetRanking>());
        var pie = made.OfType<OnlinePieChart>().Single();
        pie.plate = Child(pie.gameObject, "Plate");
        pie.plate.AddComponent<Image>();

        // The list manager is left as Main filled it.
        foreach (var c in made.Where(c => c.gameObject != _list.gameObject))
        {
            Wire(c, made);
        }
        return root;
    }

    /// <summary>
    /// Game references go to the made part of their type; other empty serialized object fields get
    /// a child (5 for arrays): engine components, PARTS (wired too), and hidden plain GameObjects.
    /// </summary>
    static void Wire(Component _c, List<Component> _made)
    {
        // This walks up through base types while they are the game's; engine base classes are not
        // touched.
        for (var t = _c.GetType(); t.Assembly == GAME; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Skipped are readonly fields, private fields without SerializeField, non-empty
                // arrays and objects already set. Unity's comparison counts a destroyed object as
                // unset.
                if (f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(_c) is Array a && a.Length > 0
                    || f.GetValue(_c) as UnityEngine.Object != null)
                {
                    continue;
                }
                var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                var part = _made.FirstOrDefault(m => type.IsInstanceOfType(m));
                // Arrays never share a made part; they always get fresh children.
                if (part != null && !f.FieldType.IsArray)
                {
                    f.SetValue(_c, part);
                    continue;
                }
                // Only GameObject, engine components and PARTS are created, and abstract types
                // can't be added.
                if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.Assembly == GAME && !PARTS.Contains(type)))
                {
                    continue;
                }
                // An array gets five children, a single field one.
                var items = Array.CreateInstance(type, f.FieldType.IsArray ? 5 : 1);
                for (int i = 0; i < items.Length; i++)
                {
                    // Children are named after the field and index, as "dialog0".
                    items.SetValue(Make(type, _c.gameObject, f.Name + i, _made), i);
                }
                f.SetValue(_c, f.FieldType.IsArray ? items : items.GetValue(0));
            }
        }
    }

    static object Make(Type _type, GameObject _parent, string _name, List<Component> _made)
    {
        var go = Child(_parent, _name);
        if (_type == typeof(GameObject))
        {
            go.SetActive(false);
            return go;
        }
        if (_type == typeof(Transform))
        {
            // A Transform can't be added, so the child's own is used.
            return go.transform;
        }
        if (_type == typeof(tk2dSpriteController))
        {
            go.AddComponent<tk2dSprite>();
        }
        var c = go.AddComponent(_type);
        if (_type.Assembly == GAME)
        {
            // Game parts are wired in turn, so their own references are filled too.
            Wire(c, _made);
        }
        return c;
    }

    static T Add<T>(GameObject _parent) where T : Component
    {
        return Child(_parent, typeof(T).Name).AddComponent<T>();
    }

    static GameObject Child(GameObject _parent, string _name)
    {
        var go = new GameObject(_name);
        // Passing false keeps the child's local position at zero under the parent.
        go.transform.SetParent(_parent.transform, false);
        return go;
    }

    /// <summary>Another player's record on the server (dated today unless said); returns its id.</summary>
    public static string Seed(string _name, int _win, int _lose, int _draw, int _tactics = 0, int _pen = 0, int _color = 0,
        int _dailyWin = 0, string _dailyDate = "20240501")
    {
        var obj = new NCMBObject("UserData");
        // The array holds pairs of field name and value, and editableTime uses the fixed clock.
        var values = new object[] { "userName", _name, "kindPen", _pen, "color", _color, "gender", 0, "age", 12, "subject", 0, "club", 0, "address", 0,
            "tactics", _tactics, "achieve1", 1, "achieve2", 0, "achieveLink", 0, "noBattle", 0, "editableTime", NCMBServer.Clock(),
            "battleWin", _win, "battleLose", _lose, "battleDraw", _draw, "dailyWin", _dailyWin, "dailyDate", _dailyDate };
        // The loop steps by two over the pairs, so the array must have an even length.
        for (int i = 0; i < values.Length; i += 2)
        {
            obj[(string)values[i]] = values[i + 1];
        }
        obj.SaveAsync();
        return obj.ObjectId;
    }

    /// <summary>This device as the one that signed up with that id.</summary>
    public static void SignedIn(string _id)
    {
        // These are the keys the game reads to treat this device as signed up.
        PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
        PlayerPrefs.SetString("DEFINE_USER_ID", _id);
    }

    public static NCMBObject Fetch(string _id)
    {
        var obj = new NCMBObject("UserData") { ObjectId = _id };
        obj.FetchAsync();
        return obj;
    }

    /// <summary>A button's handler, as its OnClick calls it.</summary>
    public static void Click(object _target, string _method)
    {
        _target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(_target, null);
    }

    public static string DialogText()
    {
        return EngineHost.GetField<TMPro.TextMeshPro>(DM.Instance, "dialogText").text;
    }

    // A fault in a message handler is logged and the loop goes on: none may have happened.
    public static void NoExceptions()
    {
        Assert.DoesNotContain(EngineHost.Log, line => line.Contains("Exception: "));
    }
}
