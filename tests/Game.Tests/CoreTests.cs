/*
 * Checks the scene switcher, the state machine, the dialog manager and the audio manager by
 * driving them frame by frame through EngineHost. The constructor resets the engine, the static
 * pause level and the static TestLayer.inits counter before each test. Dispose then fails the test
 * if anything logged an exception. MakeSceneManager gives the scene tests a SceneManager whose
 * opening fade has ended. TestLayer records which close type each layer's callback receives, and
 * TestState logs when its init and update delegates run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene switcher's layer stack, back key and scene changes, the state machine and its pause
// level, dialog buttons and the sound flags.
[Collection("Engine")]
public class CoreTests : IDisposable
{
    // A scene layer as the Scene_* classes are: Init from Start, Resume on entry opens its layer.
    private class TestLayer : SingletonCustom<TestLayer>
    {
        /// <summary>
        /// Static so that it counts Init calls across every TestLayer instance, which makes a
        /// rebuilt scene show up as a rise. It outlives a test, so the constructor zeroes it.
        /// </summary>
        public static int inits;
        /// <summary>
        /// Per instance: the close types this layer's LayerEnd received, so one layer's closes can
        /// be told from another's.
        /// </summary>
        public readonly List<SceneManager.LayerCloseType> closes = new List<SceneManager.LayerCloseType>();

        public override void Init()
        {
            inits++;
        }

        public override void Resume()
        {
            // Re-registers on every Resume. The tests compare GetNowLayerCloseCallBack with
            // title.LayerEnd, which relies on two delegates to the same method on the same
            // instance comparing equal.
            SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
        }

        public void LayerEnd(SceneManager.LayerCloseType _closeType)
        {
            closes.Add(_closeType);
        }
    }

    private class TestState : StateBaseClass
    {
        public readonly List<string> log = new List<string>();
        public int lateCount;

        /// <summary>
        /// Exposes the protected clock so a test can see that it stops while paused.
        /// </summary>
        public float StateTime => mStateTime;

        public override void LateUpdateMethod()
        {
            lateCount++;
        }

        public void Enter(float _delay)
        {
            // The init entry carries Time.time to two decimals, and the update entry is added once
            // per call, so the log shows both the order and the number of calls.
            SetState(() => log.Add("init " + Time.time.ToString("0.00")), () => log.Add("update"), _delay);
        }

        public void Stop()
        {
            SetState(null, 0.0f, false);
        }
    }

    public CoreTests()
    {
        // The engine is reset first. The pause level is static, and one test leaves it at ALL, so
        // it is set back to NONE here.
        EngineHost.Reset();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
        TestLayer.inits = 0;
    }

    // An exception in a message is only logged by the engine: none may have happened.
    public void Dispose()
    {
        // Runs after every test, so an exception the engine only logged still fails the test that
        // caused it.
        Assert.DoesNotContain(EngineHost.Log, _line => _line.Contains("Exception"));
    }

    // A SceneManager whose TITLE and CHALLENGE layers are TestLayer prefabs; returns once TITLE is open.
    private static SceneManager MakeSceneManager()
    {
        // Array index i is also the SceneType value whose name the prefab takes, so index 0 and 1
        // line up with the manager's layer lookup.
        var prefabs = new GameObject[2];
        for (int i = 0; i < prefabs.Length; i++)
        {
            prefabs[i] = EngineHost.CreatePrefab(((SceneManager.SceneType)i).ToString());
            prefabs[i].AddComponent<TestLayer>();
        }
        var manager = new GameObject("SceneManager").AddComponent<SceneManager>();
        // Set right after AddComponent, before any EngineHost frame runs, so the manager opens its
        // first layer from these prefabs.
        EngineHost.SetField(manager, "layerPrefab", prefabs);
        // RunUntil returns false on a 5 second timeout, so a fade that never ends becomes a
        // failure here rather than a hang.
        Assert.True(EngineHost.RunUntil(() => !manager.GetFadeFlg(), 5f));
        return manager;
    }

    private static void PressBack()
    {
        // Down for one frame, then up for one frame, so the key is seen as one press and not as a
        // held key.
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Escape, false);
        EngineHost.Frame();
    }

    [Fact]
    public void TheBackKeyCallsTheTopLayerWithoutPoppingIt()
    {
        SceneManager manager = MakeSceneManager();
        TestLayer title = TestLayer.Instance;
        Assert.True(manager.CheckNowScene(SceneManager.SceneType.TITLE));
        Assert.Equal(1, TestLayer.inits);

        // An extra close callback pushed over TITLE's own callback, as an overlay would push it.
        var overlay = new List<SceneManager.LayerCloseType>();
        SceneManager.LayerClose close = _type => overlay.Add(_type);
        manager.AddNowLayerCloseCallBack(close);

        // Only the top callback gets NORMAL. Nothing is popped: TITLE saw nothing and the overlay
        // stays on top.
        PressBack();
        Assert.Equal(new[] { SceneManager.LayerCloseType.NORMAL }, overlay);
        Assert.Empty(title.closes);
        Assert.True(manager.GetNowLayerCloseCallBack() == close);

        // CloseComplete is what pops the overlay, which leaves TITLE's LayerEnd on top for the
        // next press.
        manager.CloseComplete();
        Assert.True(manager.GetNowLayerCloseCallBack() == title.LayerEnd);
        PressBack();
        Assert.Equal(new[] { SceneManager.LayerCloseType.NORMAL }, title.closes);
    }

    [Fact]
    public void NextSceneClosesEveryLayerAndBuildsTheSceneAgainOnRetry()
    {
        SceneManager manager = MakeSceneManager();
        TestLayer title = TestLayer.Instance;
        var overlay = new List<SceneManager.LayerCloseType>();
        manager.AddNowLayerCloseCallBack(_type => overlay.Add(_type));
        // Paused at ALL on purpose; the state check after the scene change shows that NextScene
        // put the level back to NONE.
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.ALL);

        manager.NextScene(SceneManager.SceneType.CHALLENGE, LoadingManager.FADE_TYPE.OUT);
        manager.NextScene(SceneManager.SceneType.MAIN_GAME);   // ignored: a fade runs
        Assert.True(manager.GetFadeFlg());
        Assert.True(EngineHost.RunUntil(() => !manager.GetFadeFlg(), 5f));

        // Every layer on the stack gets CHANGE_SCENE, the overlay and TITLE alike.
        Assert.Equal(new[] { SceneManager.LayerCloseType.CHANGE_SCENE }, overlay);
        Assert.Equal(new[] { SceneManager.LayerCloseType.CHANGE_SCENE }, title.closes);
        // Unity's overloaded == reports a destroyed object as null, so this proves the TITLE layer
        // was destroyed.
        Assert.True(title == null);
        Assert.True(manager.CheckNowScene(SceneManager.SceneType.CHALLENGE));
        Assert.True(manager.CheckPrevScene(SceneManager.SceneType.TITLE));
        TestLayer challenge = TestLayer.Instance;
        Assert.True(manager.GetNowLayerCloseCallBack() == challenge.LayerEnd);
        // One Init for TITLE plus one for CHALLENGE.
        Assert.Equal(2, TestLayer.inits);

        // The pause level went back to NONE: a state machine runs again.
        var state = new GameObject("State").AddComponent<TestState>();
        state.Enter(0.0f);
        EngineHost.Frame();
        Assert.Contains("update", state.log);

        // Retry: the same scene is built fresh and its Init runs again.
        manager.NextScene(manager.GetNowScene());
        Assert.True(EngineHost.RunUntil(() => !manager.GetFadeFlg(), 5f));
        Assert.True(challenge == null);
        Assert.True(TestLayer.Instance != null);
        // Three: TITLE, the first CHALLENGE and the rebuilt CHALLENGE.
        Assert.Equal(3, TestLayer.inits);
        Assert.True(manager.CheckPrevScene(SceneManager.SceneType.CHALLENGE));
    }

    [Fact]
    public void AStateWaitsItsDelayThenRunsInitOnceAndHoldsWhilePaused()
    {
        var state = new GameObject("State").AddComponent<TestState>();
        state.Enter(0.5f);
        // With a 0.5 s delay, nothing has run after 0.4 s; after 0.7 s, init has run once and
        // update has started.
        EngineHost.Run(0.4f);
        Assert.Empty(state.log);

        EngineHost.Run(0.3f);
        Assert.Single(state.log, l => l.StartsWith("init"));
        Assert.Contains("update", state.log);
        float stateTime = state.StateTime;
        // The clock starts at init, about 0.5 s in, so about 0.2 s should have passed. The range
        // allows for frame steps.
        Assert.InRange(stateTime, 0.1f, 0.3f);

        // GAME holds the state (and its clock), ALL also holds LateUpdateMethod.
        int updates = state.log.Count;
        // At GAME, update and the clock stop, but LateUpdateMethod keeps counting.
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
        int lates = state.lateCount;
        EngineHost.Run(0.5f);
        Assert.Equal(updates, state.log.Count);
        Assert.Equal(stateTime, state.StateTime);
        Assert.True(state.lateCount > lates);

        // At ALL, LateUpdateMethod stops as well.
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.ALL);
        lates = state.lateCount;
        EngineHost.Run(0.5f);
        Assert.Equal(lates, state.lateCount);

        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
        EngineHost.Frame();
        Assert.True(state.log.Count > updates);

        // A null state stops the machine.
        state.Stop();
        updates = state.log.Count;
        EngineHost.Run(0.5f);
        Assert.Equal(updates, state.log.Count);
    }

    private static DMButton Button(int _no)
    {
        // Single throws if no button or more than one button has that name, so only one dialog's
        // buttons may exist at a time.
        return UnityEngine.Object.FindObjectsOfType<DMButton>().Single(b => b.name == DM.BUTTON_BASE_NAME + _no);
    }

    [Fact]
    public void ADialogButtonClosesTheDialogThenCallsItsCallback()
    {
        SceneManager manager = MakeSceneManager();
        DM dm = new GameObject("DM").AddComponent<DM>();
        var called = new List<string>();

        // Two callbacks and no button texts: yes / no.
        dm.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "Quit?", DM.PARAM_LIST.CALL_BACK, DM.List(() => called.Add("yes"), null));
        EngineHost.Frame();
        Assert.True(dm.IsOpen());
        // With no button texts, button 1 gets its default label.
        Assert.Equal("いいえ", Button(1).mText.text);
        // An open dialog puts its own close callback on top of the layer's.
        Assert.False(manager.GetNowLayerCloseCallBack() == TestLayer.Instance.LayerEnd);

        // The click closes the dialog, which restores the layer's callback, and runs button 0's
        // callback.
        Button(0).ClickButton();
        Assert.Equal(new[] { "yes" }, called);
        Assert.False(dm.IsOpen());
        Assert.True(manager.GetNowLayerCloseCallBack() == TestLayer.Instance.LayerEnd);

        // A single Action, buttons given in any order; the back key presses the last button.
        dm.OpenDialog(DM.PARAM_LIST.CALL_BACK, (Action)(() => called.Add("ok")), DM.PARAM_LIST.DIALOG_SIZE_W, 800f, DM.PARAM_LIST.BUTTON_TEXT, DM.List("a", "b"));
        EngineHost.Frame();
        PressBack();
        Assert.Equal(new[] { "yes" }, called);   // "b" has no callback
        Assert.False(dm.IsOpen());

        // A dialog with one button: the back key presses it, so "info" is recorded.
        dm.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "Info", DM.PARAM_LIST.CALL_BACK, DM.List(() => called.Add("info")));
        EngineHost.Frame();
        PressBack();
        Assert.Equal(new[] { "yes", "info" }, called);

        // A scene change closes an open dialog without its callbacks.
        dm.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "Bye", DM.PARAM_LIST.CALL_BACK, DM.List(() => called.Add("bye")));
        // The dialog is left open while the scene fades out; "bye" must not run, so the count
        // stays at 2.
        manager.NextScene(SceneManager.SceneType.CHALLENGE);
        Assert.True(EngineHost.RunUntil(() => !manager.GetFadeFlg(), 5f));
        Assert.False(dm.IsOpen());
        Assert.Equal(2, called.Count);
    }

    [Fact]
    public void NothingPlaysWhileSoundIsOffAndTheFlagsAreKept()
    {
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        Assert.True(audio.IsLoadResource);
        // Counts this manager's AudioSource components that are playing at the moment.
        Func<int> playing = () => audio.GetComponents<AudioSource>().Count(s => s.isPlaying);

        audio.SetSoundFlg(false);
        audio.BgmPlay(AudioManager.BGM_INDEX.MENU, true);
        audio.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        audio.VoicePlay(AudioManager.VOICE_GIRL_INDEX.START);
        // With sound off, none of BGM, SE or voice starts, and the BGM log line is never written.
        Assert.Equal(0, playing());
        Assert.DoesNotContain("BGM: MENU", EngineHost.Log);

        audio.SetSoundFlg(true);
        audio.SetVoiceFlg(false);
        audio.BgmPlay(AudioManager.BGM_INDEX.MENU, isCrossFade: true, volume: 0.5f);
        audio.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
        Assert.True(audio.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));
        // Voice is off, so only the BGM source plays.
        Assert.Equal(1, playing());
        Assert.Contains("BGM: MENU", EngineHost.Log);
        // Stopping with MAX_NUM also ends the MENU track.
        audio.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        Assert.False(audio.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));

        // The flags outlive the manager (PlayerPrefs).
        UnityEngine.Object.Destroy(audio.gameObject);
        // Destroy only takes effect at the end of the frame, so the old manager is gone before the
        // new one is added.
        EngineHost.Frame();
        audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        Assert.True(audio.IsSound());
        Assert.False(audio.IsVoiceFlg());
    }
}
