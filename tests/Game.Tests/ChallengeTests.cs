using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The challenge: Scene_Challenge's layer as SceneManager builds it on NextScene(CHALLENGE),
// with the stage prefab ChallengeStageData loads and every arrow flown in the engine stand-in.
[Collection("Engine")]
public class ChallengeTests
{
    /// <summary>
    /// Statics such as the pause level and isGameRetry outlive a test instance, so each test sets
    /// them back before building its scene.
    /// </summary>
    public ChallengeTests()
    {
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
        Scene_Challenge.isGameRetry = false;
    }

    [Fact]
    public void ClearingTheLastStageOfAnAreaSavesItPaysTheAreaRewardAndOffersTheNextStageWhereMissingEveryArrowFails()
    {
        // Stage 0: two arrows, one hit on each board ("ChallengeTarget" and "Target"); stage 1 the same.
        var stage = ChallengeScene.StagePrefab(ChallengeData.ClearType.CONTACT_CHECK, 2, 2);
        ChallengeScene.Board(stage, "ChallengeTarget", new Vector3(-0.6f, 1f, 10f));
        ChallengeScene.Board(stage, "Target", new Vector3(0.6f, 1f, 10f));
        // With every other stage of area 0 already cleared, clearing stage 0 completes the area,
        // which is what pays the area reward checked below.
        for (int n = 1; n < ChallengeData.STAGE_ONESET_NUM; n++)
        {
            GameSaveData.SetChallengeClearData(0, n);
        }
        // Stage 0 and stage 1 both use this prefab; Open reuses the last prefab for every stage
        // after the ones given.
        var scene = ChallengeScene.Open(stage, stage);

        // The goal is shown first; a tap closes it and play starts after the start effect.
        Assert.Equal("clear", EngineHost.GetField<TextMesh>(scene.Scene, "descDialogText").text);
        scene.CloseDescription();
        scene.Shoot(new Vector3(-0.6f, 1f, 10f));
        scene.Shoot(new Vector3(0.6f, 1f, 10f));
        var result = scene.WaitForResult();

        Assert.Equal(2, scene.Stage.GetNowClearNum());
        Assert.True(GameSaveData.IsChallengeClear(0, 0));
        // The balance starts at 0 after the reset, so 1000 is the area reward alone.
        Assert.Equal(1000, GameSaveData.GetHavePoint());
        Assert.True(GameSaveData.IsChallengeGotAreaClearReward(0));
        // Next waits for the reward dialog; once it is closed it opens stage 1.
        result.ClickNextBtn();
        // The first Next only leads to the reward dialog: two seconds later the selected stage is
        // still 0.
        EngineHost.Run(2f);
        Assert.Equal(0, GameSaveData.GetSelectChallengeStageNo());
        ChallengeScene.Press(0);
        result.ClickNextBtn();
        scene.WaitForEntry(1);

        scene.CloseDescription();
        // x = 3 misses both boards, which span -1.1 to -0.1 and 0.1 to 1.1, so both arrows are
        // spent without a hit.
        scene.Shoot(new Vector3(3f, 1f, 10f));
        scene.Shoot(new Vector3(3f, 1f, 10f));
        result = scene.WaitForResult();
        Assert.True(EngineHost.GetField<GameObject>(result, "retryBtn").activeSelf);
        // Open sets the prefab's mark to "result_0", so "result_1" shows the failure result was
        // drawn.
        Assert.Equal("result_1", EngineHost.GetField<tk2dSpriteController>(result, "resultMark").TextureName);
        // A failed stage pays nothing: the balance stays at the 1000 from stage 0.
        Assert.Equal(1000, GameSaveData.GetHavePoint());
        ChallengeScene.NoExceptions();
    }

    [Fact]
    public void TheResultsScreenshotHidesTheScenesListedObjectsForTheCaptureThenShowsTheShot()
    {
        var stage = ChallengeScene.StagePrefab(ChallengeData.ClearType.CONTACT_CHECK, 1, 1);
        ChallengeScene.Board(stage, "ChallengeTarget", new Vector3(0f, 1f, 10f));
        var scene = ChallengeScene.Open(stage);
        var shots = MatchScene.Wired<ScreenShotManager>(new GameObject("Scene_Main2"), "ScreenShotManager");
        var hud = new GameObject("Hud");
        // Only the objects listed here are hidden for the capture.
        EngineHost.SetField(scene.Scene, "invisibleScreenShotObj", new[] { hud });
        scene.CloseDescription();
        scene.Shoot(new Vector3(3f, 1f, 10f));
        var result = scene.WaitForResult();

        result.ClickScreenShotBtn();
        // The listed object is hidden as soon as the button is clicked and is shown again once the
        // capture has run.
        Assert.False(hud.activeSelf);
        EngineHost.Run(0.5f);
        Assert.True(hud.activeSelf);
        Assert.True(EngineHost.GetField<GameObject>(shots, "showRoot").activeSelf);
        ChallengeScene.NoExceptions();
    }

    [Fact]
    public void TheClearCountsKnockedOffTargetsOrTheWeightOfFallenOnesAndAJustCountMustBeExact()
    {
        // Stage 0: two targets and an object to knock off the desk, two targets needed.
        var drop = ChallengeScene.StagePrefab(ChallengeData.ClearType.TARGET_DROP, 3, 2);
        ChallengeScene.Floor(drop);
        ChallengeScene.Block(drop, "Object", new Vector3(0f, 1f, 10f));
        ChallengeScene.Block(drop, "ChallengeTarget", new Vector3(-0.6f, 1f, 10f));
        ChallengeScene.Block(drop, "ChallengeTarget", new Vector3(0.6f, 1f, 10f));
        // Stage 1: fallen targets weigh 2, 2 and 1; exactly 3 needed.
        var fall = ChallengeScene.StagePrefab(ChallengeData.ClearType.TARGET_FALL, 3, 3);
        fall.isJustSameClearNum = true;
        ChallengeScene.Block(fall, "ChallengeTarget", new Vector3(-0.6f, 1f, 10f), 2);
        ChallengeScene.Block(fall, "ChallengeTarget", new Vector3(0f, 1f, 10f), 2);
        ChallengeScene.Block(fall, "ChallengeTarget", new Vector3(0.6f, 1f, 10f), 1);
        var scene = ChallengeScene.Open(drop, fall);
        scene.CloseDescription();

        // The "Object" block is knocked off first and must not count: only "ChallengeTarget"
        // blocks add to the clear count.
        scene.Shoot(new Vector3(0f, 1f, 10f));
        scene.Shoot(new Vector3(-0.6f, 1f, 10f));
        // One target off against two needed leaves the stage running.
        Assert.True(EngineHost.RunUntil(() => scene.Stage.GetNowClearNum() == 1, 2f));
        Assert.False(Scene_Challenge.isStageClear);
        scene.Shoot(new Vector3(0.6f, 1f, 10f));
        scene.WaitForResult().ClickNextBtn();
        scene.WaitForEntry(1);
        Assert.True(GameSaveData.IsChallengeClear(0, 0));

        scene.CloseDescription();
        // objList keeps the order the blocks were added in, so a, b and c weigh 2, 2 and 1.
        Transform a = scene.Stage.objList[0].transform, b = scene.Stage.objList[1].transform, c = scene.Stage.objList[2].transform;
        // The statues are tipped directly rather than by arrows, so the counts below follow from
        // rotation alone.
        a.rotation = Quaternion.Euler(0f, 0f, 90f);
        b.rotation = Quaternion.Euler(80f, 0f, 0f);
        EngineHost.Frame();
        Assert.Equal(4, scene.Stage.GetNowClearNum());
        // With isJustSameClearNum, 4 fallen against 3 needed overshoots: 3 - 4 = -1, and no clear.
        Assert.Equal(-1, scene.Stage.GetClearNeedRestNum());
        Assert.False(Scene_Challenge.isStageClear);
        b.rotation = Quaternion.identity;
        // Now a (2) plus c (1) makes exactly 3, and a tilt of 60 degrees already counts as fallen.
        c.rotation = Quaternion.Euler(0f, 0f, -60f);
        EngineHost.Frame();
        Assert.True(Scene_Challenge.isStageClear);
        ChallengeScene.NoExceptions();
    }

    [Fact]
    public void WithTooFewArrowsLeftForTheClearTheStageFailsAtOnceAndARetrySkipsTheGoalAndPaysNoSecondAreaReward()
    {
        var stage = ChallengeScene.StagePrefab(ChallengeData.ClearType.CONTACT_CHECK, 3, 2);
        // With this flag, the stage fails as soon as the arrows left are fewer than the hits still
        // needed.
        stage.isFailureStockNotEnough = true;
        ChallengeScene.Board(stage, "ChallengeTarget", new Vector3(0f, 1f, 10f));
        for (int n = 1; n < ChallengeData.STAGE_ONESET_NUM; n++)
        {
            GameSaveData.SetChallengeClearData(0, n);
        }
        // The area reward counts as already paid, so clearing the area again must leave the
        // balance at 0.
        GameSaveData.SetChallengeGotAreaClearReward(0, true);
        var scene = ChallengeScene.Open(stage);
        scene.CloseDescription();

        // Two hits needed: after one miss two arrows are left, after the second only one.
        scene.Shoot(new Vector3(3f, 1f, 10f));
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<MainPlayerManager>.Instance.NowThrowNo == 1, 5f));
        Assert.True(Scene_Challenge.IsDuringGame());
        scene.Shoot(new Vector3(3f, 1f, 10f));
        var result = scene.WaitForResult();
        Assert.True(Scene_Challenge.isStageOnceFailed);
        // The failure comes before the throw number advances, so no third arrow is offered.
        Assert.Equal(1, SingletonCustom<MainPlayerManager>.Instance.NowThrowNo);

        result.ClickRetryBtn();
        scene.WaitForEntry(0);
        // On a retry the game starts without the goal dialog and without a tap.
        Assert.True(EngineHost.RunUntil(() => Scene_Challenge.IsDuringGame(), 1f));
        Assert.False(EngineHost.GetField<SimpleDialogBase>(scene.Scene, "descDialog").IsOpen());
        scene.Shoot(new Vector3(0f, 1f, 10f));
        scene.Shoot(new Vector3(0f, 1f, 10f));
        scene.WaitForResult();
        Assert.True(GameSaveData.IsChallengeClear(0, 0));
        Assert.Equal(0, GameSaveData.GetHavePoint());
        ChallengeScene.NoExceptions();
    }

    [Fact]
    public void TheStatueStageSurvivesAMissAndClearsOnceEveryStatueIsTurnedToTheFront()
    {
        // Three statues needing three quarter turns in all, five arrows; a button turns its statue.
        var stage = ChallengeScene.StagePrefab(ChallengeData.ClearType.CONTACT_CHECK, 5, 99);
        var puzzle = stage.gameObject.AddComponent<Stage_ArrangeStatues>();
        var statues = new GameObject[3];
        var buttons = new Stage_ArrangeStatues.StatueButton[3];
        for (int i = 0; i < 3; i++)
        {
            statues[i] = MatchScene.Child(stage.gameObject, "Statue");
            // The statues stand at x = 5, 10 and 15, well off the lane, so no arrow touches them.
            statues[i].transform.position = new Vector3(5f * (i + 1), 5f, 0f);
            var button = MatchScene.Child(stage.gameObject, "Button");
            button.tag = "Target";
            // The buttons sit at x = -1.2, 0 and 1.2, matching the aim used below for index i.
            button.transform.position = new Vector3(1.2f * (i - 1), 1f, 10f);
            button.AddComponent<BoxCollider>();
            buttons[i]._challengeHitCheck = button.AddComponent<ChallengeHitCheck>();
            EngineHost.SetField(buttons[i]._challengeHitCheck, "IS_MOMENT", true);
            EngineHost.SetField(buttons[i]._challengeHitCheck, "IS_BALL_CHECK", true);
            buttons[i]._meshRenderer = button.AddComponent<MeshRenderer>();
            buttons[i]._meshRenderer.material = new Material(Shader.Find("Standard"));
            buttons[i]._switchEffect = button.AddComponent<ParticleSystem>();
        }
        EngineHost.SetField(puzzle, "_statues", statues);
        EngineHost.SetField(puzzle, "_statueButton", buttons);
        EngineHost.SetField(puzzle, "_stocks", 3);
        var scene = ChallengeScene.Open(stage);
        scene.CloseDescription();

        scene.Shoot(new Vector3(3f, 1f, 10f));
        for (int turn = 0; turn < 3; turn++)
        {
            // The stage in play is an instance of the prefab, so its statues are looked up each
            // turn instead of using the prefab's array.
            var placed = UnityEngine.Object.FindObjectOfType<Stage_ArrangeStatues>();
            var onStage = EngineHost.GetField<GameObject[]>(placed, "_statues");
            // The yaw is rounded before the modulo, so a yaw just under 360 rounds to 360 and
            // still counts as facing front.
            int i = Array.FindIndex(onStage, statue => Mathf.RoundToInt(statue.transform.eulerAngles.y) % 360 != 0);
            scene.Shoot(new Vector3(1.2f * (i - 1), 1f, 10f));
            Assert.False(Scene_Challenge.isStageOnceFailed);
            // The turn needs time to finish before the next statue is picked.
            EngineHost.Run(1.5f);
        }
        scene.WaitForResult();
        Assert.True(Scene_Challenge.isStageClear);
        Assert.False(Scene_Challenge.isStageOnceFailed);
        ChallengeScene.NoExceptions();
    }

    [Fact]
    public void NextGoesToTheFollowingStageThenToTheNextAreaOnceFourAreClearedElseBackToTheSelect()
    {
        // The scene is opened only so the scene switcher and save data are live; the stage itself
        // plays no part.
        ChallengeScene.Open(ChallengeScene.StagePrefab(ChallengeData.ClearType.SPLIT, 1, 1));

        Assert.Equal((0, 3, SceneManager.SceneType.CHALLENGE), Next(0, 2, 0));
        Assert.Equal((0, 5, SceneManager.SceneType.CHALLENGE_SELECT), Next(0, 5, 3));
        // With four stages cleared, Next from the last stage of area 0 moves on to stage 0 of area
        // 1.
        Assert.Equal((1, 0, SceneManager.SceneType.CHALLENGE), Next(0, 5, 4));
        // Area 1 is the last of the two, so even with all cleared Next goes back to the select.
        Assert.Equal((1, 5, SceneManager.SceneType.CHALLENGE_SELECT), Next(1, 5, 6));
        ChallengeScene.NoExceptions();
    }

    // Next on a result over stage _stage of area _area with _cleared of its stages cleared: the
    // stage selected then and the scene opened.
    static (int, int, SceneManager.SceneType) Next(int _area, int _stage, int _cleared)
    {
        for (int n = 0; n < ChallengeData.STAGE_ONESET_NUM; n++)
        {
            // Stages from _cleared on are set explicitly as not cleared, so earlier calls leave
            // nothing behind.
            GameSaveData.SetChallengeClearData(_area, n, n < _cleared);
        }
        GameSaveData.SetSelectChallengeAreaNo(_area);
        GameSaveData.SetSelectChallengeStageNo(_stage);
        var result = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/ChallengeResult"));
        result.GetComponent<ChallengeResult>().ClickNextBtn();
        // The selection and scene are read only after the fade, once the scene has actually
        // changed.
        Assert.True(EngineHost.RunUntil(() => !SceneManager.Instance.GetFadeFlg()));
        return (GameSaveData.GetSelectChallengeAreaNo(), GameSaveData.GetSelectChallengeStageNo(), SceneManager.Instance.GetNowScene());
    }
}

/// <summary>
/// Scene_Main (managers that stay) and the challenge layer: Scene_Challenge, the challenge and match
/// managers, a desk lane 10.5 long and the bow 1 above it; stages are prefabs under "Stage/Area{a}/S{n}".
/// </summary>
sealed class ChallengeScene
{
    /// <summary>
    /// These are looked up on every access because a scene change or retry destroys and rebuilds
    /// the layer.
    /// </summary>
    public Scene_Challenge Scene { get { return UnityEngine.Object.FindObjectOfType<Scene_Challenge>(); } }
    public MainBallManager Balls { get { return SingletonPhoton<MainBallManager>.Instance; } }
    public ChallengeGameManager Game { get { return SingletonCustom<ChallengeGameManager>.Instance; } }
    public ChallengeStage Stage { get { return SingletonCustom<ChallengeStageManager>.Instance.GetStage(); } }

    /// <summary>Opens stage 0 of area 0; _stages are stages 0, 1 … of area 0, the last one also every
    /// other stage of the 2 areas of 6.</summary>
    public static ChallengeScene Open(params ChallengeStage[] _stages)
    {
        GameSaveData.SetMemberNum(1);
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.CHALLENGE);
        for (int n = 0; n < 2 * ChallengeData.STAGE_ONESET_NUM; n++)
        {
            // Resource n is area n / N, stage n % N; with 6 stages an area, n = 7 gives
            // "Stage/Area1/S1". Stages past the ones given reuse the last prefab.
            EngineHost.RegisterResource("Stage/Area" + n / ChallengeData.STAGE_ONESET_NUM + "/S" + n % ChallengeData.STAGE_ONESET_NUM, _stages[Math.Min(n, _stages.Length - 1)].gameObject);
        }
        EngineHost.RegisterResource("Object/BowAndArrow", MatchScene.BowAndArrowPrefab());
        EngineHost.RegisterResource("UI/BallThrowUI", MatchScene.WiredPrefab<BallThrowUI>("BallThrowUI"));
        EngineHost.RegisterResource("Effect/StartEffect", MatchScene.WiredPrefab<StartEffect>("StartEffect"));
        var result = MatchScene.WiredPrefab<ChallengeResult>("ChallengeResult");
        EngineHost.GetField<tk2dSpriteController>(result.GetComponent<ChallengeResult>(), "resultMark").TextureName = "result_0";
        EngineHost.RegisterResource("UI/ChallengeResult", result);

        var main = new GameObject("Scene_Main");
        // Kept inactive while components are added and wired, so their Awake runs only at
        // SetActive(true), with every field already set.
        main.SetActive(false);
        // Sized for every scene type, though only CHALLENGE and CHALLENGE_SELECT are filled.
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
        MatchScene.BowList(main);
        var areas = new ChallengeStageData.AreaList[2];
        for (int a = 0; a < areas.Length; a++)
        {
            // The names "S0", "S1"… match the resource paths registered above.
            areas[a].stagePrefabName = Enumerable.Range(0, ChallengeData.STAGE_ONESET_NUM).Select(n => "S" + n).ToArray();
        }
        MatchScene.Add<ChallengeStageData>(main, "ChallengeStageData").stageList = areas;
        main.SetActive(true);

        // As the stage button of CHALLENGE_SELECT: the area and stage saved, then the scene.
        var scene = new ChallengeScene();
        // NextScene is ignored while a fade runs, so the start-up fade must end first.
        Assert.True(EngineHost.RunUntil(() => !SceneManager.Instance.GetFadeFlg()));
        GameSaveData.SetSelectChallengeAreaNo(0);
        GameSaveData.SetSelectChallengeStageNo(0);
        SceneManager.Instance.NextScene(SceneManager.SceneType.CHALLENGE);
        scene.WaitForEntry(0);
        return scene;
    }

    public void WaitForEntry(int _stageNo)
    {
        // Entry counts as finished only once CHALLENGE is current and its fade has ended; the
        // stage number then shows which stage opened.
        Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE) && !SceneManager.Instance.GetFadeFlg()));
        Assert.Equal(_stageNo, GameSaveData.GetSelectChallengeStageNo());
    }

    public void CloseDescription()
    {
        // The dialog needs a moment to open; then a press and a release over two frames act as a
        // tap.
        EngineHost.Run(0.5f);
        EngineHost.SetMouse(Vector3.zero, true);
        EngineHost.Frame();
        EngineHost.SetMouse(Vector3.zero, false);
        Assert.True(EngineHost.RunUntil(() => Scene_Challenge.isGameStart, 5f));
    }

    /// <summary>Releases as BallThrowUI does, aimed so the arrow head meets _at (gravity included).</summary>
    public void Shoot(Vector3 _at)
    {
        // Both the game and the ball manager must be waiting for a throw, or the release would be
        // ignored.
        Assert.True(EngineHost.RunUntil(() => Game.CheckGameState(ChallengeGameManager.GameStateType.THROW_WAIT)
            && Balls.CheckBallState(MainBallManager.BallState.THROW_WAIT), 10f));
        var bow = Balls.GetNowTurnBowAndArrow();
        float speed = bow.CalcThrowData(Vector3.forward, 0f, GameDataParams.ThrowType.STRAIGHT).velocity.z;
        Vector3 gap = _at - bow.GetArrowTipPos();
        // The z speed is taken as constant, so the flight time is the z gap over it.
        float time = gap.z / speed;
        // Stepped gravity drops 0.5·g·t·(t + dt) rather than 0.5·g·t²: after n steps,
        // g·dt²·n(n+1)/2. With t = 0.5 and dt = 0.02 that is 1.275 instead of 1.226.
        Vector3 velocity = (gap - Physics.gravity * (0.5f * time * (time + Time.fixedDeltaTime))) / time;
        // Dividing by the speed makes the z part 1, matching the Vector3.forward the speed was
        // measured with.
        Balls.NowTurnBallThrow(velocity / speed, 0f, GameDataParams.ThrowType.STRAIGHT);
        EngineHost.Frame();
    }

    public ChallengeResult WaitForResult()
    {
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<GameUiManager>.Instance.IsShowResult, 20f));
        return UnityEngine.Object.FindObjectOfType<ChallengeResult>();
    }

    /// <summary>A stage prefab: _stock arrows, _need for the clear, the target point 10 ahead of the bow.</summary>
    public static ChallengeStage StagePrefab(ChallengeData.ClearType _type, int _stock, int _need)
    {
        var stage = EngineHost.CreatePrefab("Stage").AddComponent<ChallengeStage>();
        stage.clearType = _type;
        stage.stockNum = _stock;
        stage.clearNeedNum = _need;
        stage.clearConditions = "clear";
        stage.isDeskNear = true;
        stage.TargetPoint = MatchScene.Child(stage.gameObject, "TargetPoint").transform;
        // The bow's anchor is at (0, 1, 0), so this point lies 10 ahead of it.
        stage.TargetPoint.position = new Vector3(0f, 1f, 10f);
        return stage;
    }

    /// <summary>A board 1 wide counting each arrow that hits it.</summary>
    public static ChallengeHitCheck Board(ChallengeStage _stage, string _tag, Vector3 _pos)
    {
        var board = MatchScene.Child(_stage.gameObject, "Board");
        board.tag = _tag;
        board.transform.position = _pos;
        // A default box collider is 1 wide, hence the board width.
        board.AddComponent<BoxCollider>();
        var hit = board.AddComponent<ChallengeHitCheck>();
        EngineHost.SetField(hit, "IS_MOMENT", true);
        EngineHost.SetField(hit, "IS_BALL_CHECK", true);
        _stage.hitCheckList.Add(hit);
        return hit;
    }

    /// <summary>A target standing still on the desk that an arrow knocks on ahead of it.</summary>
    public static ChallengeObj Block(ChallengeStage _stage, string _tag, Vector3 _pos, int _value = 1)
    {
        var block = MatchScene.Child(_stage.gameObject, "Block");
        block.tag = _tag;
        block.transform.position = _pos;
        block.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        // Without gravity the block stays put until an arrow moves it.
        block.AddComponent<Rigidbody>().useGravity = false;
        var obj = block.AddComponent<ChallengeObj>();
        EngineHost.SetField(obj, "objCollisionType", ChallengeObj.OBJ_COLLISION_TYPE.TYPE_PENETRATION);
        EngineHost.SetField(obj, "ADD_VALUE", _value);
        _stage.objList.Add(obj);
        return obj;
    }

    /// <summary>The floor past the desk end, where knocked-off targets land.</summary>
    public static void Floor(ChallengeStage _stage)
    {
        var floor = MatchScene.Child(_stage.gameObject, "Floor");
        floor.tag = "Floor";
        floor.transform.position = new Vector3(0f, 1f, 14f);
        var box = floor.AddComponent<BoxCollider>();
        // As a trigger spanning z 12 to 16, it catches targets knocked past the desk end without
        // stopping them.
        box.size = new Vector3(10f, 10f, 4f);
        box.isTrigger = true;
    }

    static GameObject Layer()
    {
        var layer = EngineHost.CreatePrefab("Scene_Challenge");
        var scene = MatchScene.Add<Scene_Challenge>(layer, "Scene_Challenge");
        var dialog = MatchScene.Wired<SimpleDialogBase>(layer, "DescDialog");
        // The goal dialog starts hidden; the scene opens it itself.
        EngineHost.GetField<GameObject>(dialog, "dialog").SetActive(false);
        EngineHost.SetField(scene, "descDialog", dialog);
        MatchScene.Wire(scene);
        MatchScene.Wired<ChallengeStageManager>(layer, "ChallengeStageManager");

        MatchScene.StageManager(layer, new Vector3(0f, 0.5f, -1f));

        MatchScene.Add<MainPlayerManager>(layer, "MainPlayerManager");
        var balls = MatchScene.Add<MainBallManager>(layer, "MainBallManager");
        var anchor = MatchScene.Child(layer, "BallAnchor").transform;
        anchor.position = new Vector3(0f, 1f, 0f);
        EngineHost.SetField(balls, "createAnchor", anchor);
        MatchScene.Wire(balls);

        var game = MatchScene.Add<ChallengeGameManager>(layer, "ChallengeGameManager");
        EngineHost.SetField(game, "cpuAi", MatchScene.Add<CpuArtificialIntelligence>(layer, "CpuAi"));
        EngineHost.SetField(game, "displayStockNum", MatchScene.Wired<DisplayStockNum>(layer, "DisplayStockNum"));
        // The bow is created at the same anchor as the arrows.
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
        // The engine only logs an exception thrown in a message, so the log is the only place it
        // shows.
        string fault = EngineHost.Log.FirstOrDefault(line => line.Contains("Exception"));
        Assert.True(fault == null, fault);
    }
}
