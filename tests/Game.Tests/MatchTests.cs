using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The match: the main game's managers in the MAIN_GAME layer, SceneManager opening
// MAIN_GAME, and every shot flown by BowAndArrowScript in the engine stand-in's physics.
[Collection("Engine")]
public class MatchTests
{
    public MatchTests()
    {
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    [Fact]
    public void SoloPracticeScoresEachRingAndPaysTheRecordAndHalfTheTotal()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.SINGLE, 1, 1);

        scene.ShootWhenAiming(Vector2.zero);
        scene.ShootWhenAiming(new Vector2(0.1f, 0f));
        scene.RunToResult();

        Assert.Equal(10, scene.Score(0, 0));
        Assert.Equal(7, scene.Score(0, 1));
        Assert.Equal(17, GameSaveData.GetRecordScore(GameDataParams.DistanceType.FAR, 2));
        Assert.Equal(8, GameSaveData.GetHavePoint());
        // The last arrow sticks where it hit; the first one was left in the target as a copy.
        var bow = scene.Balls.GetNowTurnBowAndArrow();
        Vector3 head = bow.GetArrowPos() + bow.ArrowCenter;
        Assert.Equal(0.1f, head.x, 2);
        Assert.Equal(MatchScene.TARGET_Z, head.z, 2);
        Assert.Equal(Vector3.zero, bow.ArrowRigid.velocity);
        Assert.Equal(1, scene.Target.transform.childCount);
    }

    [Fact]
    public void TheCpuShootsOnItsTurnAndBeatingItPaysTheWinRewardForTheShotCount()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.SINGLE, 2, 1);

        scene.ShootWhenAiming(Vector2.zero);
        Assert.True(EngineHost.RunUntil(() => scene.Players.NowMemberNo == 1));
        // Nobody aims for the CPU: it draws and releases by itself and its shot is scored.
        Assert.True(EngineHost.RunUntil(() => scene.Score(1, 0) >= 0, 10f));
        scene.ShootWhenAiming(Vector2.zero);
        scene.RunToResult();

        Assert.InRange(scene.Score(1, 1), 0, 9);
        Assert.Equal(20, SingletonCustom<ScoreManager>.Instance.GetTotalScore(0));
        Assert.Equal(30, GameSaveData.GetHavePoint());
    }

    [Fact]
    public void LocalPlayersTakeTurnsInOrderAndTheResultRanksThemWithTiesSharingARank()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.MULTI, 3, 3);
        var offsets = new[] { new Vector2(0f, 0.1f), Vector2.zero, new Vector2(-0.1f, 0f) };
        var order = new List<int>();

        for (int shot = 0; shot < 6; shot++)
        {
            scene.WaitForAim();
            order.Add(scene.Players.NowMemberNo);
            scene.ShootWhenAiming(offsets[scene.Players.NowMemberNo]);
        }
        scene.RunToResult();

        Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, order);
        // 14, 20 and 14 points: 2P first, 1P and 3P share second place.
        var rows = UnityEngine.Object.FindObjectsOfType<ResultPlayerRank>()
            .Select(r => EngineHost.GetField<TextMesh>(r, "playerNoText").text + ":" + EngineHost.GetField<tk2dSpriteController>(r, "rank").TextureName)
            .OrderBy(r => r)
            .ToArray();
        Assert.Equal(new[] { "1P:rank_1", "2P:rank_0", "3P:rank_1" }, rows);
        Assert.Equal(0, GameSaveData.GetHavePoint());
    }

    [Fact]
    public void RingsGoByDistanceTheWindIsTheCpusMissesScoreZeroThreeFoulsDisqualifyAndTheGameEndsAfterTheLastRound()
    {
        var rings = new GameObject("Rings").AddComponent<MainTarget>();
        rings.targetList = new[] { MatchScene.Ring(0.1f, 10), MatchScene.Ring(0.3f, 5), MatchScene.Ring(0.6f, 1) };
        Assert.Equal(0, rings.CalcScoreIdx(0.05f));
        Assert.Equal(1, rings.CalcScoreIdx(0.2f));
        Assert.Equal(2, rings.CalcScoreIdx(0.9f));

        var scene = MatchScene.Open(GameSaveData.MainGameMode.MULTI, 2, 2);
        var game = SingletonCustom<MainGameManager>.Instance;
        var scores = SingletonCustom<ScoreManager>.Instance;

        // Aimed as the CPU aims, off the wind drift MainGameManager.GetWindDistance expects: a
        // strong side wind carries the arrow onto the centre (uncorrected it would drift 0.02).
        scene.WaitForAim();
        SingletonCustom<MainStageManager>.Instance.SetWindSpeed(8f);
        SingletonCustom<MainStageManager>.Instance.SetWindDir(Vector3.right);
        var bow = scene.Balls.GetNowTurnBowAndArrow();
        var data = bow.GetBestThrowData(false);
        float hitTime = (MatchScene.TARGET_Z - bow.GetArrowPos().z) / data.velocity.z;
        data.velocity -= Vector3.right * game.GetWindDistance(bow, data) / hitTime;
        bow.Throw(data);
        game.BallThrow();
        Assert.True(EngineHost.RunUntil(() => scene.Score(0, 0) >= 0, 5f));
        Assert.Equal(10, scene.Score(0, 0));

        // Wide of the target: the arrow falls past the lane end.
        scene.ShootWhenAiming(new Vector2(1.5f, 0f));
        Assert.True(EngineHost.RunUntil(() => scene.Balls.CheckBallState(MainBallManager.BallState.HOLE) && scene.Score(1, 0) == 0, 5f));

        scores.AddFoulCnt(1);
        scores.AddFoulCnt(1);
        Assert.False(scores.IsDisqualification(1));
        scores.AddFoulCnt(1);
        Assert.True(scores.IsDisqualification(1));
        Assert.False(game.CheckGameEnd());

        // Low: the arrow stops in the desk. Player 2 is out, so this last-round shot ends the game.
        scene.ShootWhenAiming(new Vector2(0f, -0.8f));
        Assert.True(EngineHost.RunUntil(() => scene.Balls.CheckBallState(MainBallManager.BallState.STOP) && scene.Score(0, 1) == 0, 5f));
        scene.RunToResult();
        Assert.Equal(1, game.PlayShotNo);
        Assert.Equal(-1, scene.Score(1, 1));
        Assert.True(game.CheckGameEnd());
    }

}

/// <summary>
/// The main-game scene: managers, a desk lane 10.5 long, the target with its rings at z 10, the
/// bow-and-arrow prefab and the UI prefabs the managers load. Fields that only need an object are
/// filled by Wire; the ones the match reads (lane, target, camera, arrow) are set here.
/// </summary>
sealed class MatchScene
{
    public MainPlayerManager Players { get { return SingletonCustom<MainPlayerManager>.Instance; } }
    public MainBallManager Balls { get { return SingletonPhoton<MainBallManager>.Instance; } }
    public GameObject Target { get { return SingletonCustom<MainGameManager>.Instance.Target; } }

    public const float TARGET_Z = 10f;

    public static MatchScene Open(GameSaveData.MainGameMode _mode, int _members, int _players)
    {
        GameSaveData.SetSelectGameMode(_mode);
        GameSaveData.SetMemberNum(_members);
        GameSaveData.SetPlayerNum(_players);
        GameSaveData.SetPlayShotNum(0);
        GameSaveData.SetPlayDistanceNum(1);
        GameSaveData.SetSelectStageNo(0);
        GameSaveData.SetStageUnlock(0, true, true);

        var scene = new MatchScene();
        RegisterPrefabs();

        var main = new GameObject("Scene_Main");
        main.SetActive(false);
        // The match is the MAIN_GAME layer: SceneManager builds it afresh on each entry (retry, restart).
        var layer = EngineHost.CreatePrefab("Scene_MainGame");
        layer.AddComponent<Scene_MainGame>();
        var sceneManager = Add<SceneManager>(main, "SceneManager");
        EngineHost.SetField(sceneManager, "layerPrefab", LayerPrefabs(layer));
        Add<AudioManager>(main, "AudioManager");
        Add<AdManager>(main, "AdManager");
        Wired<DM>(main, "DM");
        Wired<HouseAdManager>(main, "HouseAdManager");
        Wired<PointGetProduction>(main, "PointGetProduction");
        Add<TouchManager>(main, "TouchManager");
        var stageList = Add<StageListManager>(main, "StageListManager");
        stageList.objNameList = new List<string> { "弓道場A" };

        BowList(main);

        var targetObj = AddTarget(layer);

        StageManager(layer, new Vector3(0f, 0.5f, -1f), new Vector3(-0.5f, 0.5f, -1f));

        Add<MainPlayerManager>(layer, "MainPlayerManager");
        var balls = Add<MainBallManager>(layer, "MainBallManager");
        var anchor = Child(layer, "BallAnchor").transform;
        anchor.position = new Vector3(0f, 1f, 0f);
        EngineHost.SetField(balls, "createAnchor", anchor);
        Wire(balls);

        var game = Add<MainGameManager>(layer, "MainGameManager");
        EngineHost.SetField(game, "cpuAi", Add<CpuArtificialIntelligence>(layer, "CpuAi"));
        EngineHost.SetField(game, "target", targetObj);
        EngineHost.SetField(game, "controlHintManager", Wired<ControlHintManager>(layer, "ControlHint"));
        Wire(game);

        var ui = Add<GameUiManager>(layer, "GameUiManager");
        EngineHost.SetField(ui, "turnProduction", Wired<TurnProduction>(layer, "TurnProduction"));
        Wire(ui);
        var scores = Add<ScoreManager>(layer, "ScoreManager");
        Wire(scores);

        main.SetActive(true);
        // SceneManager opens the title first; from there the match is entered as from a menu.
        EngineHost.RunUntil(() => !sceneManager.GetFadeFlg());
        sceneManager.NextScene(SceneManager.SceneType.MAIN_GAME);
        EngineHost.RunUntil(() => sceneManager.CheckNowScene(SceneManager.SceneType.MAIN_GAME));
        return scene;
    }

    /// <summary>The target at z 10 with its rings, as the MAIN_GAME and REAL_TIME_GAME layers hold it.</summary>
    public static GameObject AddTarget(GameObject _layer)
    {
        var targetObj = Child(_layer, "Target");
        targetObj.tag = "Target";
        targetObj.transform.position = new Vector3(0f, 1f, TARGET_Z);
        // Deeper than an arrow moves in one fixed step (0.6), so no shot passes through it.
        var targetBox = targetObj.AddComponent<BoxCollider>();
        targetBox.size = new Vector3(1f, 1f, 1f);
        var target = targetObj.AddComponent<MainTarget>();
        // The centre ring is narrower than the CPU's smallest offset (0.01), so only an aimed shot gets 10.
        target.targetList = new[] { Ring(0.008f, 10), Ring(0.06f, 9), Ring(0.12f, 7), Ring(0.18f, 5), Ring(0.3f, 3) };
        return targetObj;
    }

    /// <summary>Score of one throw (-1 while not thrown).</summary>
    public int Score(int _member, int _round)
    {
        return SingletonCustom<ScoreManager>.Instance.GetScoreData(_member).frameList[_round].GetScore(0);
    }

    public void WaitForAim()
    {
        Assert.True(EngineHost.RunUntil(() =>
            SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameStateType.THROW_WAIT)
            && Players.IsPlayer(Players.NowMemberNo)
            && Balls.CheckBallState(MainBallManager.BallState.THROW_WAIT), 20f));
    }

    public void ShootWhenAiming(Vector2 _offset)
    {
        WaitForAim();
        Release(_offset);
    }

    /// <summary>
    /// Releases as BallThrowUI does, aimed to land _offset from the target centre on its face:
    /// the bow's own best shot (wind included) with the offset spread over the flight.
    /// </summary>
    public static void Release(Vector2 _offset)
    {
        var bow = SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrow();
        var data = bow.GetBestThrowData(true);
        float time = (TARGET_Z - (bow.GetArrowPos() + bow.ArrowCenter).z) / data.velocity.z;
        data.velocity += (Vector3)_offset / time;
        float speed = bow.CalcThrowData(Vector3.forward, 0f, GameDataParams.ThrowType.STRAIGHT).velocity.z;
        SingletonPhoton<MainBallManager>.Instance.NowTurnBallThrow(data.velocity / speed, 0f, GameDataParams.ThrowType.STRAIGHT);
    }

    public void RunToResult()
    {
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<GameUiManager>.Instance.IsShowResult, 30f));
        EngineHost.Run(2f);
    }

    internal static MainTarget.TargetInfo Ring(float _dis, int _score)
    {
        return new MainTarget.TargetInfo { dis = _dis, score = _score };
    }

    static GameObject[] LayerPrefabs(GameObject _layer)
    {
        var layers = new GameObject[Enum.GetValues(typeof(SceneManager.SceneType)).Length];
        layers[(int)SceneManager.SceneType.MAIN_GAME] = _layer;
        return layers;
    }

    /// <summary>The effects GameUiManager shows for a shot's score.</summary>
    internal static void RegisterShotEffects()
    {
        foreach (var name in new[] { "PerfectEffect", "PointTenEffect", "PointNineEffect", "PointSevenEffect", "PointFiveEffect", "PointThreeEffect", "MissEffect" })
        {
            var effect = EngineHost.CreatePrefab(name);
            EngineHost.SetField(effect.AddComponent<ThrowResultEffect>(), "EFFECT_TIME", 0.2f);
            EngineHost.RegisterResource(name, effect);
        }
    }

    static void RegisterPrefabs()
    {
        var stage = EngineHost.CreatePrefab("Stage");
        EngineHost.SetField(stage.AddComponent<StageData>(), "nameText", "弓道場A");
        EngineHost.RegisterResource("Stage/弓道場A", stage);

        EngineHost.RegisterResource("Object/BowAndArrow", BowAndArrowPrefab());
        EngineHost.RegisterResource("UI/BallThrowUI", WiredPrefab<BallThrowUI>("BallThrowUI"));
        EngineHost.RegisterResource("UI/ScoreBoard/ScoreBoard", WiredPrefab<ScoreBoard>("ScoreBoard"));
        EngineHost.RegisterResource("UI/ScoreBoard/ScoreFrame", WiredPrefab<ScoreFrame>("ScoreFrame"));
        RegisterShotEffects();
        foreach (var name in new[] { "WinEffect", "DrawEffect", "LoseEffect" })
        {
            EngineHost.RegisterResource("Effect/Result/" + name, EngineHost.CreatePrefab(name));
        }
        var gameSet = EngineHost.CreatePrefab("GameSetEffect");
        EngineHost.SetField(gameSet.AddComponent<GameSetEffect>(), "text", new GameObject[0]);
        EngineHost.RegisterResource("Effect/GameSetEffect", gameSet);
        EngineHost.RegisterResource("UI/Result/ResultManager", WiredPrefab<ResultManager>("ResultManager"));
        var rank = WiredPrefab<ResultPlayerRank>("ResultPlayerRank");
        EngineHost.GetField<tk2dSpriteController>(rank.GetComponent<ResultPlayerRank>(), "rank").TextureName = "rank_0";
        EngineHost.RegisterResource("UI/Result/ResultPlayerRank", rank);
        // Opened by the back key, and by the layer's close when the match is left.
        EngineHost.RegisterResource("UI/PauseManager", WiredPrefab<PauseManager>("PauseManager"));
    }

    /// <summary>
    /// The bow and arrow: the bow with its string, the arrow (body, head collider 0.05 ahead on its
    /// +x, mesh on a child), landing marker, gauge and effect.
    /// </summary>
    internal static GameObject BowAndArrowPrefab()
    {
        var root = EngineHost.CreatePrefab("BowAndArrow");
        var script = root.AddComponent<BowAndArrowScript>();
        var bow = Child(root, "Bow");
        bow.AddComponent<MeshFilter>();
        bow.AddComponent<MeshRenderer>();
        var bowString = Child(bow, "String");
        bowString.AddComponent<MeshFilter>();
        bowString.AddComponent<MeshRenderer>();
        var bowScript = bow.AddComponent<BowScript>();
        EngineHost.SetField(bowScript, "bowAndArrowScript", script);
        EngineHost.SetField(bowScript, "bowObj", bow);
        EngineHost.SetField(bowScript, "stringObj", bowString);
        EngineHost.SetField(bowScript, "bowMeshRenderer", bow.GetComponent<MeshRenderer>());
        EngineHost.SetField(bowScript, "stringMeshRenderer", bowString.GetComponent<MeshRenderer>());

        var arrow = Child(root, "Arrow");
        arrow.tag = "Ball";
        var rigid = arrow.AddComponent<Rigidbody>();
        var head = arrow.AddComponent<SphereCollider>();
        head.center = new Vector3(0.05f, 0f, 0f);
        head.radius = 0.01f;
        EngineHost.SetField(arrow.AddComponent<ArrowScript>(), "bowAndArrowScript", script);
        var mesh = Child(arrow, "ArrowMesh");
        mesh.AddComponent<MeshFilter>();

        EngineHost.SetField(script, "bowScript", bowScript);
        EngineHost.SetField(script, "arrowObj", arrow);
        script.arrowRigid = rigid;
        EngineHost.SetField(script, "arrowCollider", head);
        EngineHost.SetField(script, "arrowRenderer", mesh.AddComponent<MeshRenderer>());
        EngineHost.SetField(script, "trailRenderer", arrow.AddComponent<TrailRenderer>());
        EngineHost.SetField(script, "shotSpeed", 30f);
        EngineHost.SetField(script, "windMagnification", 0.05f);
        Wire(script);
        return root;
    }

    /// <summary>The bow list with one mesh and material of each kind, as the scene holds it.</summary>
    internal static void BowList(GameObject _main)
    {
        var list = Add<BowAndArrowListManager>(_main, "BowAndArrowListManager");
        list.bowMeshList = new List<Mesh> { new Mesh() };
        list.stringMeshList = new List<Mesh> { new Mesh() };
        list.arrowMeshList = new List<Mesh> { new Mesh() };
        list.materialList_Color0 = new List<Material> { new Material((Shader)null) };
        list.materialList_Color1 = new List<Material> { new Material((Shader)null) };
    }

    /// <summary>The stage manager with a desk lane to z 10.5, its camera and the camera angles.</summary>
    internal static MainStageManager StageManager(GameObject _layer, params Vector3[] _angles)
    {
        var stage = Add<MainStageManager>(_layer, "MainStageManager");
        var lane = Child(_layer, "Lane").AddComponent<BoxCollider>();
        lane.transform.position = new Vector3(0f, 0.25f, 5.25f);
        lane.size = new Vector3(2f, 0.5f, 10.5f);
        var approach = Child(_layer, "Approach").AddComponent<BoxCollider>();
        approach.enabled = false;
        EngineHost.SetField(stage, "laneCollider", new MainStageManager.LaneCollider { center = lane, approach = approach });
        var cameraRoot = Child(_layer, "CameraRoot").transform;
        cameraRoot.position = new Vector3(0f, 2f, -3f);
        EngineHost.SetField(stage, "stageCameraRoot", cameraRoot);
        EngineHost.SetField(stage, "stageCamera", Child(cameraRoot.gameObject, "Camera").AddComponent<Camera>());
        stage.typeAAngleVec = _angles;
        Wire(stage);
        return stage;
    }

    internal static T Add<T>(GameObject _parent, string _name) where T : Component
    {
        return Child(_parent, _name).AddComponent<T>();
    }

    internal static GameObject Child(GameObject _parent, string _name)
    {
        var go = new GameObject(_name);
        go.transform.SetParent(_parent.transform, false);
        return go;
    }

    internal static T Wired<T>(GameObject _parent, string _name) where T : Component
    {
        var c = Add<T>(_parent, _name);
        Wire(c);
        return c;
    }

    internal static GameObject WiredPrefab<T>(string _name) where T : Component
    {
        var prefab = EngineHost.CreatePrefab(_name);
        Wire(prefab.AddComponent<T>());
        return prefab;
    }

    // Display parts Wire may build; other game components are set by hand, so no second manager appears.
    static readonly Type[] WIRED_GAME_TYPES = { typeof(tk2dSpriteController), typeof(tk2dSlicedController), typeof(tk2dButtonController), typeof(NumberSpriteManager), typeof(ScoreFrame) };

    /// <summary>
    /// What the editor's scene data holds: every empty serialized object field gets a child object
    /// (with the component), arrays get four, strings are empty, materials and meshes plain ones.
    /// </summary>
    internal static void Wire(Component _c, int _depth = 2)
    {
        for (var t = _c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                object value = Fill(f.FieldType, f.GetValue(_c), _c.transform, f.Name, _depth);
                if (value != null)
                {
                    f.SetValue(_c, value);
                }
            }
        }
    }

    static object Fill(Type _type, object _value, Transform _parent, string _name, int _depth)
    {
        if (_type == typeof(string))
        {
            return _value ?? "";
        }
        if (_type.IsArray)
        {
            var element = _type.GetElementType();
            var array = _value as Array;
            if (array == null || array.Length == 0)
            {
                array = Array.CreateInstance(element, 4);
            }
            for (int i = 0; i < array.Length; i++)
            {
                object item = Fill(element, array.GetValue(i), _parent, _name + i, _depth);
                if (item != null)
                {
                    array.SetValue(item, i);
                }
            }
            return array;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(_type))
        {
            return _value as UnityEngine.Object != null ? null : Make(_type, _parent, _name, _depth);
        }
        if (_type.Assembly == typeof(MainGameManager).Assembly && _type.IsValueType && !_type.IsEnum)
        {
            // A serializable struct of the game (e.g. BallThrowUI.ThrowUiObj): its fields too.
            object boxed = _value;
            foreach (var f in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object item = Fill(f.FieldType, f.GetValue(boxed), _parent, f.Name, _depth);
                if (item != null)
                {
                    f.SetValue(boxed, item);
                }
            }
            return boxed;
        }
        return null;
    }

    static UnityEngine.Object Make(Type _type, Transform _parent, string _name, int _depth)
    {
        if (_type == typeof(Material))
        {
            return new Material((Shader)null);
        }
        if (_type == typeof(Mesh))
        {
            return new Mesh();
        }
        if (_type == typeof(GameObject) || _type == typeof(Transform))
        {
            var go = Child(_parent.gameObject, _name);
            return _type == typeof(GameObject) ? (UnityEngine.Object)go : go.transform;
        }
        bool engine = _type.Assembly == typeof(MonoBehaviour).Assembly || _type.Assembly == typeof(tk2dBaseSprite).Assembly;
        if (!typeof(Component).IsAssignableFrom(_type) || _type.IsAbstract || !engine && !WIRED_GAME_TYPES.Contains(_type))
        {
            return null;
        }
        var child = Child(_parent.gameObject, _name);
        if (_type == typeof(tk2dSpriteController) || _type == typeof(tk2dButtonController))
        {
            child.AddComponent<tk2dSprite>();
        }
        if (_type == typeof(tk2dSlicedController))
        {
            child.AddComponent<tk2dSlicedSprite>();
        }
        var c = child.AddComponent(_type);
        if (!engine && _depth > 0)
        {
            Wire(c, _depth - 1);
        }
        return c;
    }
}
