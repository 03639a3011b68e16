using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The challenge (J14): Scene_Challenge's layer as SceneManager builds it on NextScene(CHALLENGE),
// with the stage prefab ChallengeStageData loads and every arrow flown in the engine stand-in.
[Collection("Engine")]
public class ChallengeTests
{
    public ChallengeTests()
    {
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
        Scene_Challenge.isGameRetry = false;
    }

    [Fact]
    public void ClearingTheLastStageOfAnAreaSavesItPaysTheAreaRewardOnceAndOffersTheNextStageWhereMissingEveryArrowFails()
    {
        // Stage 0: two arrows, one hit on each board ("ChallengeTarget" and "Target"); stage 1 the same.
        var stage = ChallengeScene.Stage(ChallengeData.ClearType.CONTACT_CHECK, 2, 2);
        ChallengeScene.Board(stage, "ChallengeTarget", new Vector3(-0.6f, 1f, 10f));
        ChallengeScene.Board(stage, "Target", new Vector3(0.6f, 1f, 10f));
        for (int n = 1; n < ChallengeData.STAGE_ONESET_NUM; n++)
        {
            GameSaveData.SetChallengeClearData(0, n);
        }
        var scene = ChallengeScene.Open(stage, stage);

        // The goal is shown first; a tap closes it and play starts after the start effect.
        Assert.Equal("clear", EngineHost.GetField<TextMesh>(scene.Scene, "descDialogText").text);
        scene.CloseDescription();
        scene.Shoot(new Vector3(-0.6f, 1f, 10f));
        scene.Shoot(new Vector3(0.6f, 1f, 10f));
        var result = scene.WaitForResult();

        Assert.Equal(2, SingletonCustom<ChallengeStageManager>.Instance.GetStage().GetNowClearNum());
        Assert.True(GameSaveData.IsChallengeClear(0, 0));
        Assert.Equal(1000, GameSaveData.GetHavePoint());
        Assert.True(GameSaveData.IsChallengeGotAreaClearReward(0));
        // Next waits for the reward dialog; once it is closed it opens stage 1.
        result.ClickNextBtn();
        EngineHost.Run(2f);
        Assert.Equal(0, GameSaveData.GetSelectChallengeStageNo());
        ChallengeScene.Press(0);
        result.ClickNextBtn();
        scene.WaitForEntry(1);

        scene.CloseDescription();
        scene.Shoot(new Vector3(3f, 1f, 10f));
        scene.Shoot(new Vector3(3f, 1f, 10f));
        result = scene.WaitForResult();
        Assert.True(EngineHost.GetField<GameObject>(result, "retryBtn").activeSelf);
        Assert.Equal("result_1", EngineHost.GetField<tk2dSpriteController>(result, "resultMark").TextureName);
        Assert.Equal(1000, GameSaveData.GetHavePoint());
        ChallengeScene.NoExceptions();
    }
}

/// <summary>
/// Scene_Main (managers that stay) and the challenge layer: Scene_Challenge, the challenge and match
/// managers, a desk lane 10.5 long and the bow 1 above it; stages are prefabs under "Stage/Area{a}/S{n}".
/// </summary>
sealed class ChallengeScene
{
    public Scene_Challenge Scene { get { return UnityEngine.Object.FindObjectOfType<Scene_Challenge>(); } }
    public MainBallManager Balls { get { return SingletonPhoton<MainBallManager>.Instance; } }
    public ChallengeGameManager Game { get { return SingletonCustom<ChallengeGameManager>.Instance; } }

    /// <summary>Opens stage 0 of area 0; _stages are stages 0, 1 … of area 0 (2 areas of 6 stages).</summary>
    public static ChallengeScene Open(params ChallengeStage[] _stages)
    {
        GameSaveData.SetMemberNum(1);
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.CHALLENGE);
        for (int n = 0; n < _stages.Length; n++)
        {
            EngineHost.RegisterResource("Stage/Area0/S" + n, _stages[n].gameObject);
        }
        EngineHost.RegisterResource("Object/BowAndArrow", MatchScene.BowAndArrowPrefab());
        EngineHost.RegisterResource("UI/BallThrowUI", MatchScene.WiredPrefab<BallThrowUI>("BallThrowUI"));
        EngineHost.RegisterResource("Effect/StartEffect", MatchScene.WiredPrefab<StartEffect>("StartEffect"));
        var result = MatchScene.WiredPrefab<ChallengeResult>("ChallengeResult");
        EngineHost.GetField<tk2dSpriteController>(result.GetComponent<ChallengeResult>(), "resultMark").TextureName = "result_0";
        EngineHost.RegisterResource("UI/ChallengeResult", result);

        var main = new GameObject("Scene_Main");
        main.SetActive(false);
        var layers = new GameObject[Enum.GetValues(typeof(SceneManager.SceneType)).Length];
        layers[(int)SceneManager.SceneType.CHALLENGE] = Layer();
        layers[(int)SceneManager.SceneType.CHALLENGE_SELECT] = EngineHost.CreatePrefab("Scene_ChallengeSelect");
        EngineHost.SetField(MatchScene.Add<SceneManager>(main, "SceneManager"), "layerPrefab", layers);
        MatchScene.Add<AudioManager>(main, "AudioManager");
        MatchScene.Add<AdManager>(main, "AdManager");
        MatchScene.Add<DM>(main, "DM");
        MatchScene.Wired<HouseAdManager>(main, "HouseAdManager");
        MatchScene.Wired<CharacterManager>(main, "CharacterManager");
        MatchScene.Add<TouchManager>(main, "TouchManager");
        var list = MatchScene.Add<BowAndArrowListManager>(main, "BowAndArrowListManager");
        list.bowMeshList = new System.Collections.Generic.List<Mesh> { new Mesh() };
        list.stringMeshList = new System.Collections.Generic.List<Mesh> { new Mesh() };
        list.arrowMeshList = new System.Collections.Generic.List<Mesh> { new Mesh() };
        list.materialList_Color0 = new System.Collections.Generic.List<Material> { new Material((Shader)null) };
        list.materialList_Color1 = new System.Collections.Generic.List<Material> { new Material((Shader)null) };
        var areas = new ChallengeStageData.AreaList[2];
        for (int a = 0; a < areas.Length; a++)
        {
            areas[a].stagePrefabName = Enumerable.Range(0, ChallengeData.STAGE_ONESET_NUM).Select(n => "S" + n).ToArray();
        }
        MatchScene.Add<ChallengeStageData>(main, "ChallengeStageData").stageList = areas;
        main.SetActive(true);

        // As the stage button of CHALLENGE_SELECT: the area and stage saved, then the scene.
        var scene = new ChallengeScene();
        Assert.True(EngineHost.RunUntil(() => !SceneManager.Instance.GetFadeFlg()));
        GameSaveData.SetSelectChallengeAreaNo(0);
        GameSaveData.SetSelectChallengeStageNo(0);
        SceneManager.Instance.NextScene(SceneManager.SceneType.CHALLENGE);
        scene.WaitForEntry(0);
        return scene;
    }

    public void WaitForEntry(int _stageNo)
    {
        Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE) && !SceneManager.Instance.GetFadeFlg()));
        Assert.Equal(_stageNo, GameSaveData.GetSelectChallengeStageNo());
    }

    public void CloseDescription()
    {
        EngineHost.Run(0.5f);
        EngineHost.SetMouse(Vector3.zero, true);
        EngineHost.Frame();
        EngineHost.SetMouse(Vector3.zero, false);
        Assert.True(EngineHost.RunUntil(() => Scene_Challenge.isGameStart, 5f));
    }

    /// <summary>Releases as BallThrowUI does, aimed so the arrow head meets _at (gravity included).</summary>
    public void Shoot(Vector3 _at)
    {
        Assert.True(EngineHost.RunUntil(() => Game.CheckGameState(ChallengeGameManager.GameStateType.THROW_WAIT)
            && Balls.CheckBallState(MainBallManager.BallState.THROW_WAIT), 10f));
        var bow = Balls.GetNowTurnBowAndArrow();
        float speed = bow.CalcThrowData(Vector3.forward, 0f, GameDataParams.ThrowType.STRAIGHT).velocity.z;
        Vector3 gap = _at - bow.GetArrowTipPos();
        float time = gap.z / speed;
        Vector3 velocity = (gap - Physics.gravity * (0.5f * time * (time + Time.fixedDeltaTime))) / time;
        Balls.NowTurnBallThrow(velocity / speed, 0f, GameDataParams.ThrowType.STRAIGHT);
        EngineHost.Frame();
    }

    public ChallengeResult WaitForResult()
    {
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<GameUiManager>.Instance.IsShowResult, 20f));
        return UnityEngine.Object.FindObjectOfType<ChallengeResult>();
    }

    /// <summary>A stage prefab: _stock arrows, _need for the clear, the target point 10 ahead of the bow.</summary>
    public static ChallengeStage Stage(ChallengeData.ClearType _type, int _stock, int _need)
    {
        var stage = EngineHost.CreatePrefab("Stage").AddComponent<ChallengeStage>();
        stage.clearType = _type;
        stage.stockNum = _stock;
        stage.clearNeedNum = _need;
        stage.clearConditions = "clear";
        stage.isDeskNear = true;
        stage.TargetPoint = MatchScene.Child(stage.gameObject, "TargetPoint").transform;
        stage.TargetPoint.position = new Vector3(0f, 1f, 10f);
        return stage;
    }

    /// <summary>A board 1 wide counting each arrow that hits it.</summary>
    public static ChallengeHitCheck Board(ChallengeStage _stage, string _tag, Vector3 _pos)
    {
        var board = MatchScene.Child(_stage.gameObject, "Board");
        board.tag = _tag;
        board.transform.position = _pos;
        board.AddComponent<BoxCollider>();
        var hit = board.AddComponent<ChallengeHitCheck>();
        EngineHost.SetField(hit, "IS_MOMENT", true);
        EngineHost.SetField(hit, "IS_BALL_CHECK", true);
        _stage.hitCheckList.Add(hit);
        return hit;
    }

    static GameObject Layer()
    {
        var layer = EngineHost.CreatePrefab("Scene_Challenge");
        var scene = MatchScene.Add<Scene_Challenge>(layer, "Scene_Challenge");
        var dialog = MatchScene.Wired<SimpleDialogBase>(layer, "DescDialog");
        EngineHost.GetField<GameObject>(dialog, "dialog").SetActive(false);
        EngineHost.SetField(scene, "descDialog", dialog);
        MatchScene.Wire(scene);
        MatchScene.Wired<ChallengeStageManager>(layer, "ChallengeStageManager");

        var stage = MatchScene.Add<MainStageManager>(layer, "MainStageManager");
        var lane = MatchScene.Child(layer, "Lane").AddComponent<BoxCollider>();
        lane.transform.position = new Vector3(0f, 0.25f, 5.25f);
        lane.size = new Vector3(2f, 0.5f, 10.5f);
        var approach = MatchScene.Child(layer, "Approach").AddComponent<BoxCollider>();
        approach.enabled = false;
        EngineHost.SetField(stage, "laneCollider", new MainStageManager.LaneCollider { center = lane, approach = approach });
        var cameraRoot = MatchScene.Child(layer, "CameraRoot").transform;
        cameraRoot.position = new Vector3(0f, 2f, -3f);
        EngineHost.SetField(stage, "stageCameraRoot", cameraRoot);
        EngineHost.SetField(stage, "stageCamera", MatchScene.Child(cameraRoot.gameObject, "Camera").AddComponent<Camera>());
        stage.typeAAngleVec = new[] { new Vector3(0f, 0.5f, -1f) };
        MatchScene.Wire(stage);

        MatchScene.Add<MainPlayerManager>(layer, "MainPlayerManager");
        var balls = MatchScene.Add<MainBallManager>(layer, "MainBallManager");
        var anchor = MatchScene.Child(layer, "BallAnchor").transform;
        anchor.position = new Vector3(0f, 1f, 0f);
        EngineHost.SetField(balls, "createAnchor", anchor);
        MatchScene.Wire(balls);

        var game = MatchScene.Add<ChallengeGameManager>(layer, "ChallengeGameManager");
        EngineHost.SetField(game, "cpuAi", MatchScene.Add<CpuArtificialIntelligence>(layer, "CpuAi"));
        EngineHost.SetField(game, "displayStockNum", MatchScene.Wired<DisplayStockNum>(layer, "DisplayStockNum"));
        EngineHost.SetField(game, "createBow", anchor.gameObject);
        MatchScene.Wire(game);
        MatchScene.Wired<GameUiManager>(layer, "GameUiManager");
        return layer;
    }

    /// <summary>Presses button _no of the open dialog.</summary>
    public static void Press(int _no)
    {
        UnityEngine.Object.FindObjectsOfType<DMButton>().First(b => b.name == DM.BUTTON_BASE_NAME + _no).ClickButton();
    }

    public static void NoExceptions()
    {
        System.IO.File.WriteAllLines("/tmp/chal-log.txt", EngineHost.Log);
        string fault = EngineHost.Log.FirstOrDefault(line => line.Contains("Exception"));
        Assert.True(fault == null, fault);
    }
}
