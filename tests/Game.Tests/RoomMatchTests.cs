using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The real-time room match: ROOM_MATCH and REAL_TIME_GAME as SceneManager builds their layers,
// over the Photon stand-in: one client, the master (player ID 1). Another player's seat arrives as
// its client's AddPlayer RPC would; that player is not in the room when the match starts.
[Collection("Engine")]
public class RoomMatchTests
{
    public RoomMatchTests()
    {
        EngineHost.Reset();
        PhotonNetwork.Disconnect();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    [Fact]
    public void AFullRoomStartsTheMatchTheSeatWhosePlayerIsGoneIsSkippedAndBackLeaves()
    {
        var scenes = RoomScene.Open();
        var room = RoomScene.Enter();
        var rows = UnityEngine.Object.FindObjectOfType<PlayerList_RoomMatch>().playerList;
        Assert.Equal("Me", EngineHost.GetField<TextMesh>(rows[0], "nameText").text);
        Assert.True(EngineHost.GetField<GameObject>(rows[1], "emptyObj").activeSelf);
        Assert.False(rows[2].gameObject.activeSelf);

        room.photonView.RPC("AddPlayer", PhotonTargets.AllBuffered, 2, "Rival", "", 0);
        var game = RoomScene.WaitForMatch(null);
        Assert.Equal(2, SingletonCustom<MainPlayerManager>.Instance.MemberNum);
        Assert.Equal(1, Scene_RoomMatch.PlayerMax);
        Assert.False(Scene_RoomMatch.playerDataList[1].connect);
        Assert.False(PhotonNetwork.room.IsOpen);

        // Two arrows in the first round, one in the last: always this seat, never the rival's.
        // The first two are aimed at the centre, the last flies wide of the target.
        var balls = SingletonPhoton<MainBallManager>.Instance;
        for (int shot = 0; shot < 3; shot++)
        {
            Assert.True(EngineHost.RunUntil(() => game.CheckGameState(RealTimeGameManager.GameStateType.THROW_WAIT)
                                                 && balls.CheckBallState(MainBallManager.BallState.THROW_WAIT), 10f));
            Assert.Equal(0, SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);
            if (shot == 0)
            {
                // The A key is no way out of a match.
                EngineHost.SetKey(KeyCode.A, true);
                EngineHost.Frame();
                EngineHost.SetKey(KeyCode.A, false);
                Assert.True(PhotonNetwork.connected);
            }
            if (shot < 2)
            {
                MatchScene.Release(Vector2.zero);
            }
            else
            {
                balls.NowTurnBallThrow(new Vector3(0.2f, 0f, 1f), 0f, GameDataParams.ThrowType.STRAIGHT);
            }
            EngineHost.Run(0.5f);
        }
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<GameUiManager>.Instance.IsShowResult, 10f));
        var scores = SingletonCustom<ScoreManager>.Instance;
        Assert.InRange(scores.GetScoreData(0).frameList[0].GetScore(0), 1, 10);
        // Both arrows of the round count in its total.
        Assert.InRange(scores.GetScoreData(0).frameList[0].GetScore(1), 1, 10);
        Assert.Equal(scores.GetScoreData(0).frameList[0].GetScore(-1), scores.GetScoreData(0).frameList[0].GetTotalScore());
        Assert.Equal(0, scores.GetScoreData(0).frameList[1].GetScore(0));
        Assert.Equal(-1, scores.GetScoreData(1).frameList[0].GetScore(0));

        EngineHost.Run(1f);
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Escape, false);
        Assert.True(EngineHost.RunUntil(() => scenes.CheckNowScene(SceneManager.SceneType.TITLE)));
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void TurnsThatRunOutOfTimeAreFoulsThreeDisqualifyAndARematchStartsTheNextMatch()
    {
        RoomScene.Open();
        var room = RoomScene.Enter();
        // The host starts before the second seat is taken.
        room.ClickStart();
        var game = RoomScene.WaitForMatch(null);
        Assert.Equal(1, SingletonCustom<MainPlayerManager>.Instance.MemberNum);

        var scores = SingletonCustom<ScoreManager>.Instance;
        // The turn's 7.5 s start once, when the match starts: the countdown is sent only once.
        EngineHost.Run(7.6f);
        Assert.Equal(1, scores.GetFoulCnt(0));
        for (int foul = 2; foul <= 3; foul++)
        {
            Assert.True(EngineHost.RunUntil(() => scores.GetFoulCnt(0) == foul, 10f));
            Assert.Equal(foul == 3, scores.IsDisqualification(0));
        }
        Assert.True(EngineHost.RunUntil(() => SingletonCustom<GameUiManager>.Instance.IsShowResult, 10f));

        EngineHost.Run(1f);
        UnityEngine.Object.FindObjectOfType<RealTimeResultManager>().ClickRetryButton();
        EngineHost.Frame();
        Assert.True(Scene_RoomMatch.playerDataList[0].rematch);
        // After the countdown the players who asked for it play again.
        RoomScene.WaitForMatch(game);
        Assert.Equal(0, SingletonCustom<ScoreManager>.Instance.GetFoulCnt(0));
        Assert.False(Scene_RoomMatch.playerDataList[0].rematch);
        Assert.Equal(1, Scene_RoomMatch.PlayerMax);
    }
}

/// <summary>
/// Scene_Main with the ROOM_MATCH layer (two seats, the seat rows, the room ID field) and the
/// REAL_TIME_GAME layer (its managers, a lane 10.5 long and ten pins), and what they load from
/// Resources (the bow "BowlingBall_RT", the throw UI, score boards, the result screen).
/// </summary>
static class RoomScene
{
    public static SceneManager Open()
    {
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.REAL_TIME);
        GameSaveData.SetPlayShotNum(0);
        GameSaveData.SetSelectStageNo(0);
        PlayerPrefs.SetString("PREF_MY_NAME", "Me");
        RegisterPrefabs();

        var main = new GameObject("Scene_Main");
        main.SetActive(false);
        var scenes = MatchScene.Add<SceneManager>(main, "SceneManager");
        var layers = new GameObject[Enum.GetValues(typeof(SceneManager.SceneType)).Length];
        layers[(int)SceneManager.SceneType.ROOM_MATCH] = RoomLayer();
        layers[(int)SceneManager.SceneType.REAL_TIME_GAME] = GameLayer();
        EngineHost.SetField(scenes, "layerPrefab", layers);
        MatchScene.Add<AudioManager>(main, "AudioManager");
        MatchScene.Add<AdManager>(main, "AdManager");
        MatchScene.Wired<DM>(main, "DM");
        MatchScene.Add<TouchManager>(main, "TouchManager");
        MatchScene.Add<StageListManager>(main, "StageListManager").objNameList = new List<string> { "弓道場A" };
        MatchScene.BowList(main);

        main.SetActive(true);
        EngineHost.RunUntil(() => !scenes.GetFadeFlg());
        scenes.NextScene(SceneManager.SceneType.ROOM_MATCH);
        EngineHost.RunUntil(() => scenes.CheckNowScene(SceneManager.SceneType.ROOM_MATCH) && !scenes.GetFadeFlg());
        return scenes;
    }

    /// <summary>Presses "enter" with no room ID (a new room) and waits until this seat is taken.</summary>
    public static Scene_RoomMatch Enter()
    {
        var room = UnityEngine.Object.FindObjectOfType<Scene_RoomMatch>();
        room.ClickEnterRoom();
        Assert.True(EngineHost.RunUntil(() => Scene_RoomMatch.playerDataList.Count == 1, 2f));
        EngineHost.Frame();
        return room;
    }

    /// <summary>Waits for a match other than _previous to reach this seat's first aim.</summary>
    public static RealTimeGameManager WaitForMatch(RealTimeGameManager _previous)
    {
        Assert.True(EngineHost.RunUntil(() =>
        {
            var game = SingletonPhoton<RealTimeGameManager>.Instance;
            return game != null && game != _previous && game.CheckGameState(RealTimeGameManager.GameStateType.THROW_WAIT);
        }, 45f));
        return SingletonPhoton<RealTimeGameManager>.Instance;
    }

    static GameObject RoomLayer()
    {
        var layer = EngineHost.CreatePrefab("Scene_RoomMatch");
        layer.AddComponent<PhotonView>();
        var room = layer.AddComponent<Scene_RoomMatch>();
        MatchScene.Wire(room);
        EngineHost.SetField(room, "roomSize", 2);
        var list = MatchScene.Add<PlayerList_RoomMatch>(layer, "PlayerList");
        list.playerList = new PlayerListData_RoomMatch[4];
        for (int i = 0; i < list.playerList.Length; i++)
        {
            list.playerList[i] = MatchScene.Wired<PlayerListData_RoomMatch>(list.gameObject, "Seat" + i);
        }
        EngineHost.SetField(room, "playerList", list);
        return layer;
    }

    static GameObject GameLayer()
    {
        var layer = EngineHost.CreatePrefab("Scene_RealTimeGame");
        layer.AddComponent<Scene_RealTimeGame>();
        MatchScene.Add<RealTimeGameManager>(layer, "RealTimeGameManager").gameObject.AddComponent<PhotonView>();

        MatchScene.StageManager(layer, new Vector3(0f, 0.5f, -1f), new Vector3(-0.5f, 0.5f, -1f));

        // The target the camera work follows: MainGameManager holds it, as in the main game.
        var target = MatchScene.AddTarget(layer);
        EngineHost.SetField(MatchScene.Add<MainGameManager>(layer, "MainGameManager"), "target", target);

        MatchScene.Add<MainPlayerManager>(layer, "MainPlayerManager");
        var balls = MatchScene.Add<MainBallManager>(layer, "MainBallManager");
        var anchor = MatchScene.Child(layer, "BallAnchor").transform;
        anchor.position = new Vector3(0f, 1f, 0f);
        EngineHost.SetField(balls, "createAnchor", anchor);
        MatchScene.Wire(balls);

        var ui = MatchScene.Add<GameUiManager>(layer, "GameUiManager");
        var turn = MatchScene.Wired<TurnProduction>(layer, "TurnProduction");
        EngineHost.SetField(turn, "userDataFrame", MatchScene.Wired<UserDataFrame>(turn.gameObject, "UserDataFrame"));
        EngineHost.SetField(ui, "turnProduction", turn);
        EngineHost.SetField(ui, "timeOverProduction", MatchScene.Wired<TimeOverProduction>(layer, "TimeOverProduction"));
        EngineHost.SetField(ui, "helpBalloon", MatchScene.Wired<HelpBalloon>(layer, "HelpBalloon"));
        MatchScene.Wire(ui);
        MatchScene.Wired<ScoreManager>(layer, "ScoreManager");
        MatchScene.Wired<TimeManager>(layer, "TimeManager");
        MatchScene.Wired<IconMessageManager>(layer, "IconMessageManager");

        // The pins the match waits for: ten per player in the room.
        for (int i = 0; i < 10; i++)
        {
            var pin = MatchScene.Add<BowlingPinScript>(layer, "Pin" + i);
            pin.gameObject.AddComponent<PhotonView>();
            pin.gameObject.AddComponent<MeshRenderer>();
            EngineHost.SetField(pin, "obj", MatchScene.Child(pin.gameObject, "Obj"));
        }
        return layer;
    }

    static void RegisterPrefabs()
    {
        var stage = EngineHost.CreatePrefab("Stage");
        EngineHost.SetField(stage.AddComponent<StageData>(), "nameText", "弓道場A");
        EngineHost.RegisterResource("Stage/弓道場A", stage);

        var ball = MatchScene.BowAndArrowPrefab();
        ball.AddComponent<PhotonView>();
        EngineHost.RegisterResource("BowlingBall_RT", ball);
        EngineHost.RegisterResource("UI/BallThrowUI", MatchScene.WiredPrefab<BallThrowUI>("BallThrowUI"));
        EngineHost.RegisterResource("UI/ScoreBoard/ScoreBoard", MatchScene.WiredPrefab<ScoreBoard>("ScoreBoard"));
        EngineHost.RegisterResource("UI/ScoreBoard/ScoreFrame", MatchScene.WiredPrefab<ScoreFrame>("ScoreFrame"));
        MatchScene.RegisterShotEffects();

        var result = MatchScene.WiredPrefab<RealTimeResultManager>("RealTimeResultManager");
        result.AddComponent<PhotonView>();
        EngineHost.RegisterResource("RealTimeResultManager", result);
        var rank = MatchScene.WiredPrefab<RealTimeResultPlayerRank>("RealTimeResultPlayerRank");
        var row = rank.GetComponent<RealTimeResultPlayerRank>();
        EngineHost.GetField<tk2dSpriteController>(row, "rank").TextureName = "rank_0";
        EngineHost.SetField(row, "UserDataFrame", MatchScene.Wired<UserDataFrame>(rank, "UserDataFrame"));
        EngineHost.RegisterResource("RealTimeResultPlayerRank", rank);
    }
}
