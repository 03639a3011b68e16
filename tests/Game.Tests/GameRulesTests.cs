using System.Linq;
using UnityEngine;
using Xunit;

// Match rules: the Perfect effect goes by the shooter's own total.
[Collection("Engine")]
public class GameRulesTests
{
    public GameRulesTests()
    {
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    [Fact]
    public void ThePerfectEffectGoesByTheShootersOwnTotalNotPlayerOnes()
    {
        MatchScene.Open(GameSaveData.MainGameMode.MULTI, 2, 2);
        // Eight rounds: entered again, as a retry does, the layer is built afresh with that count.
        GameSaveData.SetPlayShotNum(2);
        var sceneManager = SingletonCustom<SceneManager>.Instance;
        Assert.True(EngineHost.RunUntil(() => !sceneManager.GetFadeFlg()));
        sceneManager.NextScene(SceneManager.SceneType.MAIN_GAME);
        Assert.True(EngineHost.RunUntil(() => !sceneManager.GetFadeFlg()));
        var scene = new MatchScene();
        Assert.Equal(8, SingletonCustom<MainGameManager>.Instance.ShotNum);

        // 1P misses every round, 2P hits the centre every round: 80 for 2P on the last arrow.
        for (int round = 0; round < 8; round++)
        {
            scene.ShootWhenAiming(new Vector2(1.5f, 0f));
            scene.ShootWhenAiming(Vector2.zero);
        }

        Assert.True(EngineHost.RunUntil(() => Object.FindObjectsOfType<ThrowResultEffect>().Any(e => e.name == "PerfectEffect(Clone)"), 5f));
        Assert.Equal(0, SingletonCustom<ScoreManager>.Instance.GetTotalScore(0));
        Assert.Equal(80, SingletonCustom<ScoreManager>.Instance.GetTotalScore(1));
    }
}
