using System.Linq;
using UnityEngine;
using Xunit;

// The flows around the match: the main game as MatchScene builds it,
// driven by touches, the back key, leaving the app and the screens' buttons.
[Collection("Engine")]
public class FlowTests
{
    public FlowTests()
    {
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    [Fact]
    public void DraggingDownFromTheBowIconPastTheBorderShootsWhereTheMarkerShowsAndAShortDragCancels()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.SINGLE, 1, 1);
        scene.WaitForAim();
        // The UI camera and the bow icon's collider the touch is mapped through.
        var ui = SingletonCustom<BallThrowUI>.Instance;
        GameObject icon = EngineHost.GetField<BallThrowUI.ThrowUiObj>(ui, "throwUiObj").typeObj;
        icon.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
        var cameraObj = new GameObject("UICamera") { tag = "MainCamera" };
        cameraObj.transform.position = new Vector3(0f, 0f, -100f);
        var uiCamera = cameraObj.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 375f;
        Vector3 press = uiCamera.WorldToScreenPoint(icon.transform.position);
        EngineHost.Run(1f);

        Drag(press, 0f);
        Assert.True(ui.IsTouchPitcherArrow());
        Drag(press, 60f);
        EngineHost.SetMouse(press + Vector3.down * 60f, false);
        EngineHost.Run(1f);
        Assert.True(SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameStateType.THROW_WAIT));
        Assert.Equal(-1, scene.Score(0, 0));

        // Drawn further until the landing marker reaches the target's centre height, then let go.
        var marker = EngineHost.GetField<GameObject>(scene.Balls.GetNowTurnBowAndArrow(), "landingObj").transform;
        float pull = 100f;
        Drag(press, 0f);
        do
        {
            pull += 5f;
            Drag(press, pull);
        } while (marker.position.y < scene.Target.transform.position.y && pull < 350f);
        Assert.True(marker.gameObject.activeSelf);
        EngineHost.SetMouse(press + Vector3.down * pull, false);
        Assert.True(EngineHost.RunUntil(() => scene.Score(0, 0) >= 0, 5f));
        // On target (the hand shake may move it off the centre ring).
        Assert.InRange(scene.Score(0, 0), 3, 10);
        NoExceptions();
    }

    [Fact]
    public void WinningTheUnlockBattleStartedFromStageSelectOpensTheRangeAndPays1000()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.SINGLE, 2, 1);
        // The unlock battle is 8 shots, the full score board's count.
        EngineHost.RegisterResource("UI/ScoreBoard/ScoreBoardFull", MatchScene.WiredPrefab<ScoreBoard>("ScoreBoardFull"));
        var scenes = SingletonCustom<SceneManager>.Instance;
        EngineHost.GetField<GameObject[]>(scenes, "layerPrefab")[(int)SceneManager.SceneType.STAGE_SELECT] = StageSelectLayer();
        // A fresh save: no range won yet, the first is the one to fight for.
        GameSaveData.SetStageUnlock(0, false, true);
        Enter(SceneManager.SceneType.STAGE_SELECT);
        UnityEngine.Object.FindObjectOfType<Scene_StageSelect>().ClickDecision();
        Assert.True(EngineHost.RunUntil(() => scenes.CheckNowScene(SceneManager.SceneType.BALL_SELECT)));
        // Bow select's start (MenuTests) leads on to the match.
        Enter(SceneManager.SceneType.MAIN_GAME);
        Assert.Equal(8, SingletonCustom<MainGameManager>.Instance.ShotNum);

        for (int shot = 0; shot < 8; shot++)
        {
            scene.ShootWhenAiming(Vector2.zero);
        }
        scene.RunToResult();

        Assert.True(GameSaveData.IsStageUnlock(0));
        Assert.Equal(1, GameSaveData.GetStageClearNum());
        Assert.Equal(1000, GameSaveData.GetHavePoint());
        Assert.StartsWith("弓道場「弓道場A」が", DialogText());
        var result = UnityEngine.Object.FindObjectOfType<ResultManager>();
        Assert.False(EngineHost.GetField<GameObject>(result, "retryButton").activeSelf);
        // The dialog blocks the result's buttons until it is closed; then on to the next range.
        result.ClickLaneSelectButton();
        Assert.False(scenes.GetFadeFlg());
        Press(0);
        result.ClickLaneSelectButton();
        Assert.True(EngineHost.RunUntil(() => scenes.CheckNowScene(SceneManager.SceneType.STAGE_SELECT) && !scenes.GetFadeFlg()));
        Assert.Equal(1, GameSaveData.GetSelectStageNo());
        NoExceptions();
    }

    [Fact]
    public void ResultButtonsWaitHalfASecondRetryPlaysTheMatchAgainAndTitleLeaves()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.SINGLE, 1, 1);
        var scenes = SingletonCustom<SceneManager>.Instance;
        scene.ShootWhenAiming(Vector2.zero);
        scene.ShootWhenAiming(Vector2.zero);
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<GameUiManager>.Instance.IsShowResult, 30f));

        // The tap that ended the match is too early for the buttons.
        var result = UnityEngine.Object.FindObjectOfType<ResultManager>();
        result.ClickRetryButton();
        Assert.False(scenes.GetFadeFlg());
        EngineHost.Run(0.6f);
        result.ClickRetryButton();
        Assert.True(EngineHost.RunUntil(() => scenes.CheckNowScene(SceneManager.SceneType.MAIN_GAME) && !scenes.GetFadeFlg()));

        // A new match: no result, empty score card, the same settings.
        Assert.False(SingletonCustom<GameUiManager>.Instance.IsShowResult);
        Assert.Equal(-1, scene.Score(0, 0));
        scene.ShootWhenAiming(new Vector2(0.1f, 0f));
        scene.ShootWhenAiming(new Vector2(0.1f, 0f));
        scene.RunToResult();
        Assert.Equal(14, SingletonCustom<ScoreManager>.Instance.GetTotalScore(0));
        Assert.Equal(20, GameSaveData.GetRecordScore(GameDataParams.DistanceType.FAR, 2));
        Assert.Equal(17, GameSaveData.GetHavePoint());

        UnityEngine.Object.FindObjectOfType<ResultManager>().ClickTitleButton();
        Assert.True(EngineHost.RunUntil(() => scenes.CheckNowScene(SceneManager.SceneType.TITLE)));
        NoExceptions();
    }

    [Fact]
    public void TheBackKeyPausesTheMatchWhichHoldsUntilClosedAndRestartAsksThenStartsAgain()
    {
        var scene = MatchScene.Open(GameSaveData.MainGameMode.MULTI, 2, 2);
        var game = SingletonCustom<MainGameManager>.Instance;
        var ui = SingletonCustom<GameUiManager>.Instance;
        var scenes = SingletonCustom<SceneManager>.Instance;
        Assert.True(EngineHost.RunUntil(() => !scenes.GetFadeFlg()));

        // Paused with the arrow in the air: it lands and scores, but the turn does not move on.
        scene.ShootWhenAiming(Vector2.zero);
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Escape, false);
        Assert.True(ui.IsShowPause);
        EngineHost.Run(5f);
        Assert.Equal(10, scene.Score(0, 0));
        Assert.True(game.CheckGameState(MainGameManager.GameStateType.OBJ_STOP_WAIT));
        Assert.Equal(0, scene.Players.NowMemberNo);

        var pause = UnityEngine.Object.FindObjectOfType<PauseManager>();
        pause.ClickCloseButton();
        Assert.False(ui.IsShowPause);
        Assert.True(EngineHost.RunUntil(() => scene.Players.NowMemberNo == 1));

        // Restart: "no" keeps the pause, "yes" builds the match again from its first shot.
        UnityEngine.Object.FindObjectOfType<Scene_MainGame>().ClickPauseButton();
        pause.ClickRetryButton();
        Press(1);
        Assert.True(ui.IsShowPause);
        pause.ClickRetryButton();
        Press(0);
        Assert.True(scenes.GetFadeFlg());
        Assert.True(EngineHost.RunUntil(() => !scenes.GetFadeFlg()));
        Assert.True(scenes.CheckNowScene(SceneManager.SceneType.MAIN_GAME));
        Assert.False(SingletonCustom<GameUiManager>.Instance.IsShowPause);
        Assert.Equal(-1, scene.Score(0, 0));
        scene.WaitForAim();
        Assert.Equal(0, scene.Players.NowMemberNo);
        NoExceptions();
    }

    [Fact]
    public void InANetworkMatchAShortTimeAwayPlaysOnAndALaterMinuteAwayEndsItWithTheDialog()
    {
        // The network score boards show each player's profile.
        EngineHost.RegisterResource("UI/ScoreBoard/UserDataFrame", MatchScene.WiredPrefab<UserDataFrame>("UserDataFrame"));
        new GameObject("NiftyNetwork").AddComponent<NiftyNetwork>();
        MatchScene.Open(GameSaveData.MainGameMode.NETWORK, 2, 1);
        var match = UnityEngine.Object.FindObjectOfType<Scene_MainGame>();
        EngineHost.ApplicationPause(true);
        EngineHost.ApplicationPause(false);
        Assert.False(SingletonCustom<DM>.Instance.IsOpen());

        EngineHost.ApplicationPause(true);
        EngineHost.SetField(match, "saveTime", System.DateTime.Now.AddSeconds(-61));
        EngineHost.ApplicationPause(false);
        Assert.StartsWith("通信が切断されました", DialogText());
        NoExceptions();
    }

    [Fact]
    public void TheResultSharesToLineAndTwitterAndTheThirdResultAsksForAReviewUntilRated()
    {
        // Two results seen before this one.
        PlayerPrefs.SetInt("SAVE_REVIEW_COUNT2", 2);
        var scene = MatchScene.Open(GameSaveData.MainGameMode.SINGLE, 1, 1);
        scene.ShootWhenAiming(Vector2.zero);
        scene.ShootWhenAiming(Vector2.zero);
        scene.RunToResult();

        var result = UnityEngine.Object.FindObjectOfType<ResultManager>();
        Assert.True(ReviewDialog.IsOpen());
        Assert.StartsWith("If you enjoy playing", DialogText());
        // The review dialog is over the result: its buttons wait.
        result.ClickLineButton();
        Assert.Empty(EngineHost.OpenedUrls);
        Press(1);
        result.ClickLineButton();
        result.ClickTwitterButton();
        // With nothing given, the share carries the store page of the platform it runs on.
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        result.ClickTwitterButton();
        EngineHost.Platform = RuntimePlatform.Android;
        string android = System.Uri.EscapeDataString(Define.URL_ANDROID_STORE);
        Assert.Equal(new[] { "https://line.me/R/msg/text/?" + android, "https://twitter.com/intent/tweet?text=&url=" + android,
                             "https://twitter.com/intent/tweet?text=&url=" + System.Uri.EscapeDataString(Define.URL_IOS_STORE) }, EngineHost.OpenedUrls);

        // Asked again on the 10th count; rating opens the store and ends the asking.
        for (int count = 4; count < 10; count++)
        {
            ReviewDialog.Show();
            Assert.False(ReviewDialog.IsOpen());
        }
        ReviewDialog.Show();
        Assert.True(ReviewDialog.IsOpen());
        Press(0);
        Assert.Equal(Define.URL_ANDROID_STORE, EngineHost.OpenedUrls.Last());
        PlayerPrefs.SetInt("SAVE_REVIEW_COUNT2", 19);
        ReviewDialog.Show();
        Assert.False(SingletonCustom<DM>.Instance.IsOpen());
        NoExceptions();
    }

    // Touch 0 held _pull pixels below _press (one frame).
    static void Drag(Vector3 _press, float _pull)
    {
        EngineHost.SetMouse(_press + Vector3.down * _pull, true);
        EngineHost.Frame();
    }

    static void Enter(SceneManager.SceneType _scene)
    {
        var scenes = SingletonCustom<SceneManager>.Instance;
        Assert.True(EngineHost.RunUntil(() => !scenes.GetFadeFlg()));
        scenes.NextScene(_scene);
        Assert.True(EngineHost.RunUntil(() => scenes.CheckNowScene(_scene) && !scenes.GetFadeFlg()));
    }

    // The stage select layer for the one range of MatchScene: its button and the random one.
    static GameObject StageSelectLayer()
    {
        var layer = EngineHost.CreatePrefab("Scene_StageSelect");
        var select = layer.AddComponent<Scene_StageSelect>();
        EngineHost.SetField(select, "btnList", new[] { MatchScene.Wired<StageSelectButton>(layer, "Stage0"), MatchScene.Wired<StageSelectButton>(layer, "Random") });
        EngineHost.SetField(select, "scrollManager", MatchScene.Wired<ScrollManager>(layer, "Scroll"));
        EngineHost.SetField(select, "debugWindow", MatchScene.Wired<DebugWindow>(layer, "Debug"));
        MatchScene.Wire(select);
        return layer;
    }

    static string DialogText()
    {
        return EngineHost.GetField<TMPro.TextMeshPro>(SingletonCustom<DM>.Instance, "dialogText").text;
    }

    // Presses button _no of the open dialog.
    static void Press(int _no)
    {
        UnityEngine.Object.FindObjectsOfType<DMButton>().First(b => b.name == DM.BUTTON_BASE_NAME + _no).ClickButton();
        EngineHost.Frame();
    }

    static void NoExceptions()
    {
        string fault = EngineHost.Log.FirstOrDefault(line => line.Contains("Exception: "));
        Assert.True(fault == null, fault);
    }
}
