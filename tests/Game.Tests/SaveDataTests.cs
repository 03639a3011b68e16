/*
 * Tests of GameSaveData's save rules, each starting from EngineHost.Reset so PlayerPrefs begins
 * empty. They cover points, per-colour ball unlocks, records keyed by distance and shot count,
 * challenge area progress, and how the member count decides single play, by calling setters and
 * asserting on the getters.
 */
using UnityEngine;
using Xunit;

// The save rules the jobs rest on, through GameSaveData as the scripts call it.
[Collection("Engine")]
public class SaveDataTests
{
    public SaveDataTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void PointsAddAndReduceAndAreKeptInPlayerPrefs()
    {
        GameSaveData.AddHavePoint(2000);
        // 2000 added and 500 taken away leaves the 1500 checked below.
        GameSaveData.ReduceHavePoint(500, true);

        Assert.Equal(1500, GameSaveData.GetHavePoint());
        // Nothing is cached: a fresh PlayerPrefs starts from zero again.
        EngineHost.Reset();
        Assert.Equal(0, GameSaveData.GetHavePoint());
    }

    [Fact]
    public void BallsUnlockPerColourAndTheFirstFourAreOwned()
    {
        // With nothing saved, ball 3 is owned only in COLOR_0 and ball 4 in none.
        Assert.True(GameSaveData.IsUnlockBall(3, GameSaveData.RACKET_COLOR_TYPE.COLOR_0));
        Assert.False(GameSaveData.IsUnlockBall(3, GameSaveData.RACKET_COLOR_TYPE.COLOR_1));
        Assert.False(GameSaveData.IsUnlockBall(4, GameSaveData.RACKET_COLOR_TYPE.COLOR_0));

        // Unlocking ball 4 in COLOR_1 leaves COLOR_0 locked; the other-colour count is per ball: 1
        // for ball 4, 0 for ball 5.
        GameSaveData.SetUnlockBall(4, true, true, GameSaveData.RACKET_COLOR_TYPE.COLOR_1);

        Assert.False(GameSaveData.IsUnlockBall(4, GameSaveData.RACKET_COLOR_TYPE.COLOR_0));
        Assert.Equal(1, GameSaveData.GetUnlockRacketOtherColorNum(4));
        Assert.Equal(0, GameSaveData.GetUnlockRacketOtherColorNum(5));
    }

    [Fact]
    public void RecordsAreKeptPerDistanceAndShotCount()
    {
        // GetPlayShotNum(1) has to give 4, since the record reads back under FAR and 4 but not
        // under NEAR or 8.
        GameSaveData.SetRecordScore(50, GameDataParams.DistanceType.FAR, GameDataParams.GetPlayShotNum(1), true);

        Assert.Equal(50, GameSaveData.GetRecordScore(GameDataParams.DistanceType.FAR, 4));
        Assert.Equal(0, GameSaveData.GetRecordScore(GameDataParams.DistanceType.NEAR, 4));
        Assert.Equal(0, GameSaveData.GetRecordScore(GameDataParams.DistanceType.FAR, 8));
    }

    [Fact]
    public void NextChallengeAreaOpensAfterFourClearsAndTheAreaIsClearAfterSix()
    {
        // Area 0's screen asks about area -1.
        Assert.False(GameSaveData.CheckChallengeUnlockNeedClear(-1));

        // After stages 0 to 3 are stored, the unlock check turns true at the fifth pass; the clear
        // check stays false until all six are stored.
        for (int stage = 0; stage < 6; stage++)
        {
            Assert.Equal(stage >= 4, GameSaveData.CheckChallengeUnlockNeedClear(0));
            Assert.False(GameSaveData.CheckChallengeClear(0));
            GameSaveData.SetChallengeClearData(0, stage, true, true);
        }

        Assert.True(GameSaveData.CheckChallengeClear(0));
        // Area 1 has no clears of its own yet, so its check is still false.
        Assert.False(GameSaveData.CheckChallengeUnlockNeedClear(1));
    }

    [Fact]
    public void OneMemberIsSinglePlayInAnyModeAndKeepsItsPickInSlotMinusOne()
    {
        // Title "Multi" sets one member; ball select then stores the pick in slot -1.
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.MULTI);
        GameSaveData.SetMemberNum(1);
        Assert.True(GameSaveData.IsSinglePlay());

        // In single play, the no-argument getter returns the pick kept in slot -1, while slot 0
        // keeps its default of 0.
        GameSaveData.SetSelectBallNo(5, GameSaveData.RACKET_COLOR_TYPE.COLOR_1, -1, true);
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.SINGLE, true);

        Assert.True(GameSaveData.IsSinglePlay());
        Assert.Equal(5, GameSaveData.GetSelectBallNo());
        Assert.Equal(GameSaveData.RACKET_COLOR_TYPE.COLOR_1, GameSaveData.GetSelectBallColor(-1));
        Assert.Equal(0, GameSaveData.GetSelectBallNo(0));

        // Title "Single" plays against the CPU: two members, not single play.
        GameSaveData.SetMemberNum(2);
        Assert.False(GameSaveData.IsSinglePlay());
    }
}
