using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// Challenge stage counters (ChallengeDrawText): the stage's clear count with its text before or after it.
[Collection("Engine")]
public class ChallengeCounterTextTests
{
    public ChallengeCounterTextTests()
    {
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
        Scene_Challenge.isGameRetry = false;
    }

    [Fact]
    public void TheCounterShowsTheHitCountWithItsTextInFrontOrBehind()
    {
        var stage = ChallengeScene.StagePrefab(ChallengeData.ClearType.CONTACT_CHECK, 2, 2);
        ChallengeScene.Board(stage, "ChallengeTarget", new Vector3(0f, 1f, 10f));
        Counter(stage, "×", ChallengeDrawText.ADD_TEXT_TYPE.ADD_FRONT);
        Counter(stage, "本", ChallengeDrawText.ADD_TEXT_TYPE.ADD_BACK);
        var scene = ChallengeScene.Open(stage);

        scene.CloseDescription();
        scene.Shoot(new Vector3(0f, 1f, 10f));
        Assert.True(EngineHost.RunUntil(() => scene.Stage.GetNowClearNum() == 1, 5f));
        EngineHost.Run(0.1f);
        Assert.Equal(new[] { "×1", "1本" }, scene.Stage.GetComponentsInChildren<TextMeshPro>().Select(t => t.text));
        ChallengeScene.NoExceptions();
    }

    static void Counter(ChallengeStage _stage, string _text, ChallengeDrawText.ADD_TEXT_TYPE _type)
    {
        var counter = MatchScene.Child(_stage.gameObject, "Counter");
        var draw = counter.AddComponent<ChallengeDrawText>();
        EngineHost.SetField(draw, "challengeStage", _stage);
        EngineHost.SetField(draw, "tmPro", counter.AddComponent<TextMeshPro>());
        EngineHost.SetField(draw, "addText", _text);
        EngineHost.SetField(draw, "addTextType", _type);
    }
}
