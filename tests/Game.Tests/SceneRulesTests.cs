/*
 * Checks that opening the single-player bow select screen picks the saved bow but shows it in its
 * first colour. The test fills the save data and preferences, then builds a main scene object
 * holding the managers and bow mesh lists the screen reads. Next it builds the select layer and
 * wires it to its managers. It runs frames to start the screen, then reads the chosen bow and
 * colour back from the save data and fails on any exception found in the engine log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Rules of the scene screens.
[Collection("Engine")]
public class SceneRulesTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test in the
    /// class.
    /// </summary>
    public SceneRulesTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void SingleBowSelectShowsTheSavedBowInItsFirstColourEvenWhenTheSecondIsOpen()
    {
        // As the title's single button leaves it; the last pick was bow 1, whose second colour is open.
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.SINGLE);
        GameSaveData.SetMemberNum(2);
        GameSaveData.SetPlayerNum(1);
        GameSaveData.SetUnlockBall(1, true, true, GameSaveData.RACKET_COLOR_TYPE.COLOR_1);
        PlayerPrefs.SetInt("PREF_SINGLE_BALL_NO", 1);

        var main = new GameObject("Scene_Main");
        // The object stays inactive while its components are added, so Unity runs none of their
        // Awake or OnEnable code until the lists below are filled.
        main.SetActive(false);
        MatchScene.Add<SceneManager>(main, "SceneManager");
        MatchScene.Add<AudioManager>(main, "AudioManager");
        MatchScene.Add<AdManager>(main, "AdManager");
        MatchScene.Add<TouchManager>(main, "TouchManager");
        MatchScene.Wired<DM>(main, "DM");
        // Each list gets one entry per bow, so any saved bow number below this count has a mesh, a
        // material and a thumbnail.
        int num = GameDataParams.GetBallNum();
        var list = MatchScene.Add<BowAndArrowListManager>(main, "BowAndArrowListManager");
        list.bowMeshList = Enumerable.Range(0, num).Select(n => new Mesh()).ToList();
        list.stringMeshList = Enumerable.Range(0, num).Select(n => new Mesh()).ToList();
        list.arrowMeshList = Enumerable.Range(0, num).Select(n => new Mesh()).ToList();
        list.materialList_Color0 = Enumerable.Range(0, num).Select(n => new Material((Shader)null)).ToList();
        list.materialList_Color1 = Enumerable.Range(0, num).Select(n => new Material((Shader)null)).ToList();
        EngineHost.SetField(list, "thumbnailList", Enumerable.Range(0, num).Select(n => (Sprite)null).ToList());
        EngineHost.RegisterResource("Object/BowAndArrow", MatchScene.BowAndArrowPrefab());
        main.SetActive(true);

        var layer = new GameObject("BallSelect");
        // Kept inactive until every field is set, then given a frame before and after it is
        // switched on.
        layer.SetActive(false);
        var select = MatchScene.Add<Scene_BallSelect>(layer, "Scene_BallSelect");
        var bows = MatchScene.Add<BallSelectManager>(layer, "BallSelectManager");
        EngineHost.SetField(bows, "speedGauge", MatchScene.Wired<ParamGauge>(layer, "SpeedGauge"));
        EngineHost.SetField(bows, "controlGauge", MatchScene.Wired<ParamGauge>(layer, "ControlGauge"));
        MatchScene.Wire(bows);
        EngineHost.SetField(select, "selectManager", bows);
        EngineHost.SetField(select, "scrollManager", MatchScene.Wired<ScrollManager>(layer, "ScrollManager"));
        EngineHost.SetField(select, "debugWindow", MatchScene.Wired<DebugWindow>(layer, "DebugWindow"));
        EngineHost.SetField(select, "decisionButtonStress", MatchScene.Add<ObjectStress>(layer, "ObjectStress"));
        EngineHost.SetField(select, "selectButtonPre", MatchScene.WiredPrefab<BallSelectButton>("BallSelectButton").GetComponent<BallSelectButton>());
        MatchScene.Wire(select);
        EngineHost.Frame();
        layer.SetActive(true);
        EngineHost.Frame();

        // Bow 1 stays selected for player 0.
        Assert.Equal(1, GameSaveData.GetSelectBallNo(0));
        // The selected colour is COLOR_0 even though COLOR_1 was unlocked for this bow above.
        Assert.Equal(GameSaveData.RACKET_COLOR_TYPE.COLOR_0, GameSaveData.GetSelectBallColor(0));
        // A null result means no logged line contained an exception; otherwise that line becomes
        // the failure message.
        string fault = EngineHost.Log.FirstOrDefault(line => line.Contains("Exception: "));
        Assert.True(fault == null, fault);
    }
}
