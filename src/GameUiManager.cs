/*
 * Holds the in-game UI references and spawns Resources prefabs under two anchors. Effects such as
 * throw results, game start and game set go under the effect anchor; pause panels and result
 * screens go under the UI anchor. The prefab is chosen by the selected game mode or by the throw's
 * score. Init needs the member count from MainPlayerManager, since it moves the pause button and
 * wind display to fit it. Pause and result panels are kept in fields, which IsShowPause,
 * IsShowResult and IsPlayGameSetEffect read, and the button handlers play a click sound and leave
 * scene changes to SceneManager.
 */
using UnityEngine;
using TMPro;

public class GameUiManager : SingletonCustom<GameUiManager>
{
    //UIレイヤーのアンカー
    [SerializeField, Header("UIアンカー")]
    private Transform uiAnchor;
    //エフェクトレイヤーのアンカー
    [SerializeField, Header("エフェクトアンカー")]
    private Transform effectAnchor;

    //ポーズボタン
    [SerializeField, Header("ポーズボタン")]
    private GameObject pauseButton;
    /// <summary>
    /// Created the first time ShowPause runs in single or multi mode and reused on every later
    /// pause; ClosePause and IsShowPause act on it only when it exists.
    /// </summary>
    private PauseManager pauseManager;

    //退出ボタン
    [SerializeField, Header("退出ボタン")]
    private GameObject exitButton;

    /// <summary>
    /// Set by ShowResult for the matching mode; a non-null value in any of the result fields makes
    /// IsShowResult true.
    /// </summary>
    private ResultManager resultManager;
    private RealTimeResultManager realTimeResultManager;
    /// <summary>
    /// Pause panel for challenge mode, cached and reused the same way as pauseManager.
    /// </summary>
    private ChallengePause challengePauseManager;
    private ChallengeResult challengeResultManager;

    //スコアボードレイアウトのオブジェクト
    [SerializeField, Header("各レイアウトルート")]
    private GameObject[] arrayLayoutRoot;

    //エリア数テキスト
    [SerializeField, Header("一人用エリア数")]
    private TextMesh textSingleArea;

    [SerializeField, Header("一人用情報UI移動用ルート")]
    private GameObject rootSingleMove;
    [SerializeField, Header("通信用情報UI移動用ルート")]
    private GameObject rootNetworkMove;

    //スコア管理
    [SerializeField, Header("スコア管理")]
    private ScoreBoard scoreBoard = null;
    [SerializeField, Header("スコア管理（対戦用）")]
    private ScoreBoardMulti scoreBoardMulti = null;
    [SerializeField, Header("スコア管理（通信対戦用）")]
    private ScoreBoard scoreBoardNetwork = null;


    //スコア表示
    [SerializeField, Header("スコア表示")]
    private ScoreDisplay scoreDisplay =null;

    //吹き出し表示
    [SerializeField, Header("吹き出し表示")]
    private Balloon balloon = null;

    //リザルト
    [SerializeField, Header("リザルト")]
    private Result result = null;

    //対戦相手の名前表示
    [SerializeField, Header("対戦相手称号名")]
    private TextMesh opponentNickname = null;
    [SerializeField, Header("対戦相手プレイヤー名")]
    private TextMesh opponentPlayerName = null;

    //変動エフェクト
    private GameSetEffect gameSetEffect = null;
    private StartEffect startEffect = null;

    //通信接続ダイアログ
    public OnlineAccessDialog dialog = null;
    
    //フェードクラス
    private TransFade transFade = null;
    public delegate void FadeMethod();
    public FadeMethod fadeMethod;

    //オフセット用値
    private Vector3 effectPosOffset = new Vector3(0, 90, 0);

    //==================
    //==ターンプロダクション
    //==================
    [Header("ターン演出作成")]
    [SerializeField]
    private TurnProduction turnProduction = null;

    //==================
    //==タイムアウトプロダクション
    //==================
    [Header("タイムアウト演出作成")]
    [SerializeField]
    private TimeOverProduction timeOverProduction = null;

    //==================
    //==ヘルプバルーンプロダクション
    //==================
    [Header("ヘルプバルーン演出作成")]
    [SerializeField]
    private HelpBalloon helpBalloon = null;

    //==================
    //==風関連
    //==================
    [Header("風UIアンカー")]
    [SerializeField]
    private Transform windAnchor = null;
    [Header("風の向き表示画像")]
    [SerializeField]
    private tk2dSprite windDirSprite = null;
    [Header("風速表示テキスト")]
    [SerializeField]
    private TextMeshPro windSpeedText = null;


    //==============
    //==初期化
    //==============
    public void Init()
    {

        //プレイ人数によって位置を調整
        switch(SingletonCustom<MainPlayerManager>.Instance.MemberNum)
        {
            // Members 1 and 2 share the upper pause button spot and members 3 and 4 the lower one.
            // Case 2 leaves windAnchor where the scene placed it, and a count outside 1 to 4 moves
            // nothing.
            case 1: 
                pauseButton.transform.localPosition = new Vector3(-296f, 608f, 0f);
                windAnchor.localPosition = new Vector3(-260f, 320f, 0f);
                break;
            case 2: pauseButton.transform.localPosition = new Vector3(-296f, 608f, 0f); break;
            case 3: 
                pauseButton.transform.localPosition = new Vector3(-296f, 355f, 0f);
                windAnchor.localPosition = new Vector3(-260f, 236f, 0f);
                break;
            case 4:
                pauseButton.transform.localPosition = new Vector3(-296f, 355f, 0f);
                windAnchor.localPosition = new Vector3(-260f, 236f, 0f);
                break;
        }

        // In network mode the pause button is hidden and the wind display moves to y 340. This
        // runs after the member-count switch, so it overrides the position set there.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK) || GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            pauseButton.SetActive(false);
            windAnchor.localPosition = new Vector3(-260f, 340f, 0f);
        }
    }

    //各シーンでの更新処理
    public void UpdateMethod()
    {
    }

    //========================================
    //==結果エフェクトを再生
    //========================================
    public float PlayThrowResultEffect(int _frameNo, int _throwNo, ScoreManager.ScoreData _scoreData, bool _lastFrame)
    {
        // Stays empty for any score without a matching effect, which leads to the early return
        // below.
        string effect_path = string.Empty;

        // Scores are matched exactly: 10, 9, 7, 5, 3 and 0 each map to one prefab name. Only a 10
        // also plays a jingle.
        if (_scoreData.frameList[_frameNo].GetScore(_throwNo) == 10)
        {
            // The perfect effect needs the last frame and a total of 80 for the shooting member;
            // any other 10 gets the ordinary ten-point effect.
            if (_lastFrame && SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo) == 80)
            {
                effect_path = "PerfectEffect";
            }
            else
            {
                effect_path = "PointTenEffect";
            }
            // Plays for both ten-point effects, whether perfect or not.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.JINGLE_0);
        }
        else if (_scoreData.frameList[_frameNo].GetScore(_throwNo) == 9)
        {
            effect_path = "PointNineEffect";
        }
        else if (_scoreData.frameList[_frameNo].GetScore(_throwNo) == 7)
        {
            effect_path = "PointSevenEffect";
        }
        else if (_scoreData.frameList[_frameNo].GetScore(_throwNo) == 5)
        {
            effect_path = "PointFiveEffect";
        }
        else if (_scoreData.frameList[_frameNo].GetScore(_throwNo) == 3)
        {
            effect_path = "PointThreeEffect";
        }
        else if (_scoreData.frameList[_frameNo].GetScore(_throwNo) == 0)
        {
            effect_path = "MissEffect";
        }

        // An unmatched score spawns nothing, and the method returns a fixed wait time of 0.5
        // instead of an effect's length.
        if (effect_path == string.Empty)
        {
            return 0.5f;
        }


        // The effect is loaded by its bare name, with no folder prefix unlike the start and
        // game-set effects. It is parented to effectAnchor and raised by effectPosOffset. The
        // prefab must carry a ThrowResultEffect, whose GetEffectTime becomes the return value.
        return (Instantiate(Resources.Load(effect_path), effectAnchor.position + effectPosOffset, Quaternion.identity, effectAnchor) as GameObject).GetComponent<ThrowResultEffect>().GetEffectTime();
    }

    ///========================================
    ///ゲームセットエフェクトを作成
    ///========================================
    public void PlayGameSetEffect()
    {
        // Every call spawns a new instance and overwrites the reference, so IsPlayGameSetEffect
        // follows only the latest one.
        gameSetEffect = (Instantiate(Resources.Load("Effect/GameSetEffect"), effectAnchor.position + effectPosOffset, Quaternion.identity, effectAnchor) as GameObject).GetComponent<GameSetEffect>();
    }

    ///========================================
    ///ゲームセットエフェクトが再生中か
    ///========================================
    public bool IsPlayGameSetEffect()
    {
        // Unity's overloaded null check also reports null once the spawned object is destroyed, so
        // this stays true only while that instance exists.
        return gameSetEffect != null;
    }

    ///========================================
    ///ゲームスタートエフェクトを作成
    ///========================================
    public void PlayStartEffect()
    {
        // Spawned at the same offset position under effectAnchor as the game-set effect.
        startEffect = (Instantiate(Resources.Load("Effect/StartEffect"), effectAnchor.position + effectPosOffset, Quaternion.identity, effectAnchor) as GameObject).GetComponent<StartEffect>();
    }

    //================================================
    //==ターン演出作成
    //================================================
    public float PlayTurnProduction()
    {
        // Passes the member whose turn it is and returns the duration that TurnProduction reports.
        return turnProduction.StartProduction(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo);
    }

    public void StartProductionUserData(string _title, string _name)
    {
        // Same member lookup as PlayTurnProduction, with the given title and name forwarded for
        // display.
        turnProduction.StartProductionUserData(SingletonCustom<MainPlayerManager>.Instance.NowMemberNo, _title, _name);
    }

    //================================================
    //==タイムオーバー演出作成
    //================================================
    public float PlayTimeOverProduction(int _kind)
    {
        // _kind is forwarded unchanged, and the returned value is the production's own duration.
        return timeOverProduction.StartProduction(_kind);
    }

    //================================================
    //==ヘルプバルーン演出作成
    //================================================
    public float PlayHelpBalloon()
    {
        return helpBalloon.StartProduction();
    }

    //================================================
    //==スクリーンショットボタンクリック
    //================================================
    public void ClickCapture()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //=======================================
    //==クリックしたらトップページ移行
    //=======================================
    public void ClickTitle()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        // The result-screen sound is stopped after the scene change is requested; ClickRetry uses
        // the same order.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        //サウンド停止
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT);
    }
    public void ClickRetry()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        // Always loads MAIN_GAME by type rather than asking SceneManager for the current scene.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
        //サウンド停止
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT);
    }
    public void ClickTwitter()
    {
        // Shares with empty text for both arguments; the click sound plays after the share call.
        PostShare.ToTwitter(string.Empty, string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    public void ClickLINE()
    {
        PostShare.ToLINE(string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    public void ClickNetworkClose()
    {
        // Hides the characters with a zero duration before leaving for the online battle scene.
        SingletonCustom<CharacterManager>.Instance.Hide(0f);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
    }

    public void ShowResult(bool _clear = false)
    {
        // _clear is used only in challenge mode; a mode without a case here shows no result.
        switch(GameSaveData.GetSelectGameMode())
        {
            case GameSaveData.MainGameMode.SINGLE:
            case GameSaveData.MainGameMode.MULTI:
            case GameSaveData.MainGameMode.NETWORK:
                // Each result prefab is placed at uiAnchor's position minus this object's local
                // position and parented to uiAnchor; single, multi and network modes share
                // ResultManager.
                resultManager = (Instantiate(Resources.Load("UI/Result/ResultManager"), uiAnchor.transform.position - transform.localPosition, Quaternion.identity, uiAnchor) as GameObject).GetComponent<ResultManager>();
                resultManager.Open();
            break;
            case GameSaveData.MainGameMode.CHALLENGE:
                challengeResultManager = (Instantiate(Resources.Load("UI/ChallengeResult"), uiAnchor.transform.position - transform.localPosition, Quaternion.identity, uiAnchor) as GameObject).GetComponent<ChallengeResult>();
                challengeResultManager.ShowResult(_clear);
            break;
            case GameSaveData.MainGameMode.REAL_TIME:
                // Loaded from the Resources root, unlike the other result prefabs, which sit under
                // UI folders.
                realTimeResultManager = (Instantiate(Resources.Load("RealTimeResultManager"), uiAnchor.transform.position - transform.localPosition, Quaternion.identity, uiAnchor) as GameObject).GetComponent<RealTimeResultManager>();
                realTimeResultManager.Open();
            break;
        }
    }

    public bool IsShowResult
    {
        get
        {
            return resultManager != null || challengeResultManager != null ||realTimeResultManager != null;
        }
    }
    
    public void ShowPause()
    {
        // Network and real-time modes have no case here, so a pause request in those modes does
        // nothing.
        switch(GameSaveData.GetSelectGameMode())
        {
            case GameSaveData.MainGameMode.SINGLE:
            case GameSaveData.MainGameMode.MULTI:
                if(pauseManager == null)
                {
                    pauseManager = (Instantiate(Resources.Load("UI/PauseManager"), uiAnchor.transform.position - transform.localPosition, Quaternion.identity, uiAnchor) as GameObject).GetComponent<PauseManager>();
                }
                pauseManager.Open();
            break;
            case GameSaveData.MainGameMode.CHALLENGE:
                if (challengePauseManager == null)
                {
                    challengePauseManager = (Instantiate(Resources.Load("UI/ChallengePause"), uiAnchor.transform.position - transform.localPosition, Quaternion.identity, uiAnchor) as GameObject).GetComponent<ChallengePause>();
                }
                challengePauseManager.Show();
            break;
        }
    }

    public void ClosePause()
    {
        // Each branch calls the panel only when it already exists, so calling this before
        // ShowPause does nothing.
        switch (GameSaveData.GetSelectGameMode())
        {
            case GameSaveData.MainGameMode.SINGLE:
            case GameSaveData.MainGameMode.MULTI:
                if (pauseManager != null)
                {
                    pauseManager.ClosePause();
                }
                break;
            case GameSaveData.MainGameMode.CHALLENGE:
                if (challengePauseManager != null)
                {
                    challengePauseManager.ClosePause();
                }
                break;
        }
    }

    public bool IsShowPause
    {
        get
        {
            // Checks both panel kinds whatever the current mode is, and is false while neither has
            // been created.
            return (pauseManager != null && pauseManager.IsShow()) || (challengePauseManager != null && challengePauseManager.IsShow());
        }
    }

    //=======================================
    //==風の向き表示
    //=======================================
    public void SetWindSpriteDir(Vector3 _dir)
    {
        // Atan2 gives the angle of (x, y) from the +x axis, and subtracting 90 makes a +y
        // direction give zero rotation. For example, (1, 0) gives -90 degrees and (0, 1) gives 0;
        // z is ignored.
        windDirSprite.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg - 90f);
    }

    //=======================================
    //==風速表示
    //=======================================
    public void SetWindSpeedText(float speed)
    {
        // Formats with one decimal place, so 2.46 shows as 2.5 and 4 shows as 4.0.
        windSpeedText.text = speed.ToString("F1");
    }
}
