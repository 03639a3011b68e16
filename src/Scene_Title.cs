/*
 * Drives the title screen: it hands out one-time point gifts, shows the login-bonus dialog and
 * ads, places a character, animates the buttons and badges, and routes button taps to other
 * scenes. Start builds the login-bonus dialog, and its close callback starts the chain of
 * first-time help, character display and the delayed swimming-release gift. OnEnable runs each
 * time the object becomes active and redoes the per-visit work: registering the back-key handler,
 * menu music, banner and full-screen ads, button pop-in, and the badges. Every menu click handler
 * is blocked until the login bonus has closed and this screen's close callback is the current one.
 * PlayerPrefs keys act as one-time flags and counters that persist across launches.
 */
using System;
using System.Collections;
using UnityEngine;

public class Scene_Title : MonoBehaviour
{
    public const string TEST_MODE_TYPE = "TEST_MODE_TYPE";
    public static readonly string PREF_SELECT_CHARA_NO = "PREF_SELECT_CHARA_NO";
    public const string PREF_FIRST_HELP = "PREF_FIRST_HELP";

    /// <summary>
    /// Static, so the title-call voice in ShowChara plays at most once per app session, even if the
    /// scene object is created again.
    /// </summary>
    private static bool isPlayTitleCall = false;

    [SerializeField]
    [Header("サウンドマネージャー")]
    private SoundManager soundManager = null;

    [SerializeField]
    [Header("最高エリアテキスト")]
    private TextMesh textHighestArea = null;

    [SerializeField]
    [Header("所持ポイントテキスト")]
    private TextMesh textHavePoint = null;

    /// <summary>
    /// Neither this nor ballMoveDelayTime-driven fields change what is shown; ballMoveTime and
    /// ballMoveDelayTime are only advanced in Update.
    /// </summary>
    private bool isAnimationDataInit = false;
    /// <summary>
    /// True until the first OnEnable, which uses it to skip the full-screen ad on the very first
    /// activation.
    /// </summary>
    private bool isImmediatelyStartup = true;
    private float ballMoveTime = -1;
    private float ballMoveDelayTime = -1;

    private float delayTime = 0;

    /// <summary>
    /// Set true at the end of the first OnEnable, so only later activations call ShowChara there;
    /// on the first one the character waits for the login bonus to close.
    /// </summary>
    private bool init = false;

    [SerializeField]
    [Header("アニメーションさせるボタン")]
    private GameObject[] animButton;

    [SerializeField]
    [Header("キャラ座標アンカー")]
    private Transform charaAnchor;

    [SerializeField]
    [Header("ロゴ画像")]
    private GameObject logoObj;

    [SerializeField]
    [Header("ロゴ移動位置")]
    private Transform logoMovePos;

    [SerializeField]
    [Header("ラケット画像")]
    private GameObject racketObj;

    [SerializeField]
    [Header("ラケット移動位置")]
    private Transform racketMovePos;

    [SerializeField]
    [Header("ボール画像")]
    private GameObject ballObj;

    [SerializeField]
    [Header("ボール移動時間")]
    private float BALL_MOVE_TIME = 1f;

    [SerializeField]
    [Header("ボール移動遅延時間")]
    private float BALL_MOVE_DELAY_TIME = 1f;

    [SerializeField]
    [Header("ボールの移動パス")]
    private iTweenPath[] ballMovePath;

    /// <summary>
    /// PlayerPrefs flag: 0 or missing means the one-time gift in Start has not yet been given.
    /// </summary>
    private const string PREF_YOYAKU_POINT_PRESENT = "PREF_YOYAKU_POINT_PRESENT";

    private const int YOYAKU_POINT_ANDROID = 2000;

    private const int YOYAKU_POINT_IOS = 2000;

    [SerializeField]
    [Header("学校シリーズボタン")]
    private GameObject schoolSeriesButton = null;

    [SerializeField]
    [Header("学校シリーズチェック")]
    private tk2dSpriteController schoolSeriesCheck = null;

    /// <summary>
    /// PlayerPrefs counter that cycles 0 to 4, one step per OnEnable; the school-series badge shows
    /// only when it reads 0.
    /// </summary>
    private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";

    private const string PREF_ERASER_PARTY_COLLABO = "PREF_ERASER_PARTY_COLLABO";

    [SerializeField]
    [Header("おすすめアプリアイコン")]
    private tk2dButtonController recommendAppIcon = null;

    [SerializeField]
    [Header("おすすめアプリテキスト")]
    private tk2dSpriteController recommendAppText = null;

    [SerializeField]
    [Header("ガチャ")]
    private GameObject gachaPlayMark = null;

    [SerializeField]
    [Header("お楽しみマーク")]
    private GameObject miniGamePlayMark = null;

    /// <summary>
    /// Becomes true only in CallBackRoginBonusClose; until then every click handler except the
    /// debug tutorial one returns early.
    /// </summary>
    private bool isCompRoginBonus = false;

    private string PREF_2019_NEW_YEAR = "PREF_2019_NEW_YEAR";

    private string PREF_VOLLEY_RELEASE = "PREF_VOLLEY_RELEASE";

    private string PREF_SWIMMING_RELEASE = "PREF_SWIMMING_RELEASE";

    void Start()
    {
        // Marks the tutorial as finished and not in progress, then saves at once so the flags
        // persist even if the app is closed on this screen.
        PlayerPrefs.SetInt("ALREADY_PLAYED_TUTORIAL", 1);

        PlayerPrefs.SetInt("PLAYING_TUTORIAL", 0);

        PlayerPrefs.Save();

        // The gift is added once: the flag is set before the points are added, and the label is
        // refreshed so the new total shows at once.
        if (PlayerPrefs.GetInt(PREF_YOYAKU_POINT_PRESENT, 0) == 0)
        {
            PlayerPrefs.SetInt(PREF_YOYAKU_POINT_PRESENT, 1);

            GameSaveData.AddHavePoint(YOYAKU_POINT_ANDROID);
            textHavePoint.text = GameSaveData.GetHavePoint().ToString() + "P";
        }

        // The login-bonus dialog is loaded from Resources, parented to this object and pushed to
        // local z -300, and CallBackRoginBonusClose runs when it ends.
        GameObject roginBonusObj = Instantiate(Resources.Load("RoginBonusDialog"), this.transform.position, Quaternion.identity) as GameObject;

        RoginBonus roginBonus = roginBonusObj.GetComponent<RoginBonus>();

        roginBonus.gameObject.transform.parent = this.gameObject.transform;

        roginBonus.gameObject.transform.SetLocalPosition(0f, 0f, -300f);

        roginBonus.SetCallBackEndProcess(CallBackRoginBonusClose);

        // The recommend-app icon and text start fully transparent; UpdateRecommendApp fades them
        // in once the login bonus closes.
        recommendAppIcon.ColorA = 0f;
        recommendAppText.ColorA = 0f;
    }

    /// <summary>
    /// On the first run (PREF_FIRST_HELP is 0) help is shown and the character waits in
    /// _ShowCharaWhenHelpClose; otherwise an ad may show and the character appears right away. Both
    /// paths call ShowSwimmingReleaseDialog 0.4 s after the character appears.
    /// </summary>
    void CallBackRoginBonusClose()
    {
        UpdateRecommendApp();

        isCompRoginBonus = true;

        if (PlayerPrefs.GetInt(PREF_FIRST_HELP, 0) == 0)
        {
            PlayerPrefs.SetInt(PREF_FIRST_HELP, 1);
            Scene_Help.Instance.ShowHelp();

            StartCoroutine(_ShowCharaWhenHelpClose());
        }
        else
        {
            ShowStartAd();
            ShowChara();

            Invoke("ShowSwimmingReleaseDialog", 0.4f);
        }
    }

    /// <summary>
    /// Two draws from Random.Range(0, 100): 40 in 100 show nothing; of the rest half go to each ad,
    /// so each kind shows about 30% of the time.
    /// </summary>
    void ShowStartAd()
    {
        int rand = UnityEngine.Random.Range(0, 100);

        if (rand < 40)
        {
            return;
        }

        rand = UnityEngine.Random.Range(0, 100);

        if (rand < 50)
        {
            AdManager.Instance.ShowiMobileTextPopUp();
        }
        else
        {
            HouseAdManager.Instance.ShowRecommendNative(true);
        }
    }

    /// <summary>
    /// Fades icon and text to white over 0.5 s while HouseAdManager sets their sprites.
    /// </summary>
    void UpdateRecommendApp()
    {
        iTween.ColorTo(recommendAppIcon.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, Color.white, iTween.PARAM_LIST.TIME, 0.5f));
        iTween.ColorTo(recommendAppText.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, Color.white, iTween.PARAM_LIST.TIME, 0.5f));
        HouseAdManager.Instance.UpdateRecommendApp(recommendAppText.Sprite, recommendAppIcon.Sprite);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so charaNo is 0 or 1; the voice is
    /// chosen by comparing it with the ERICA value.
    /// </summary>
    void ShowChara()
    {
        int charaNo = UnityEngine.Random.Range(0, 2);

        CharacterManager.Instance.Show(charaNo, charaAnchor.position, CharacterManager.FaceType.NORMAL, 1f, true, 0.4f);

        // The static flag makes the title call play only on the first ShowChara of the session.
        if (!isPlayTitleCall)
        {
            isPlayTitleCall = true;

            if (charaNo == (int)GameSaveData.SELECT_CHARA.ERICA)
            {
                AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TITLE_CALL_0);
            }
            else
            {
                AudioManager.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TITLE_CALL_0);
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the help panel reports it is closed, so the character does not
    /// appear over help.
    /// </summary>
    IEnumerator _ShowCharaWhenHelpClose()
    {
        while (Scene_Help.Instance.IsShowHelp())
        {
            yield return null;
        }

        ShowChara();

        Invoke("ShowSwimmingReleaseDialog", 0.4f);
    }

    /// <summary>
    /// Unity calls this before Start on the first activation and again on each re-enable, so
    /// per-visit setup lives here.
    /// </summary>
    void OnEnable()
    {
        // Registers LayerEnd as the current layer's close callback; IsActive later checks for it.
        OpenLayer();

        // Music restarts only if MENU is not already playing, so returning from another scene
        // keeps the track running without a restart.
        if (!AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
        {
            AudioManager.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0, GameDataParams.BGM_VOLUME);
        }

        //※シーン途中の場合はStart()が呼ばれないのでプロモーション表示をここで処理

        if (isImmediatelyStartup)
        {
            isImmediatelyStartup = false;
        }
        else
        {
            ShowAd();
        }

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        if (init)
        {
            ShowChara();
        }

        init = true;

        PlayerPrefs.SetInt("DEFINE_BATTLE", 0);

        // Each activation pops the buttons in again from scale zero.
        PlayButtonAnim();

        Init();

        // Stops any shake left from an earlier visit and zeroes the rotation before starting a new
        // looping shake with a 3 s delay, so tweens do not stack.
        iTween.Stop(schoolSeriesButton);
        schoolSeriesButton.transform.SetLocalEulerAnglesZ(0f);

        iTween.ShakeRotation(schoolSeriesButton, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Z, 5f, iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.DELAY, 3f, iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.loop, iTween.PARAM_LIST.CALL_END_METHOD, "SchoolSeriesButtonShakeEnd", iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject));

        // Badge example: stored 0 shows it and stores 1; stored 1 to 4 hide it and step on; stored
        // 4 stores (4+1)%5 = 0, so it shows again on the fifth visit.
        schoolSeriesCheck.gameObject.SetActive(PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) == 0);

        PlayerPrefs.SetInt(SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) + 1) % 5);

        // When shown, the badge grows from zero to full size over 1 s, then after 1.25 s
        // _LinesObjScaling starts its endless pulse.
        if (schoolSeriesCheck.gameObject.activeSelf)
        {
            iTween.Stop(schoolSeriesCheck.gameObject);

            schoolSeriesCheck.transform.SetLocalScale(0f, 0f, 1f);
            schoolSeriesCheck.ColorA = 1f;

            iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.DELAY, 0f));
            StartCoroutine(_LinesObjScaling(1.25f));
        }

        // The gacha mark shows only when the player holds 500 points or more.
        gachaPlayMark.SetActive((GameSaveData.GetHavePoint() >= 500));

        miniGamePlayMark.SetActive(MiniGameCheckTime());

        // Resets the stage-open battle flag on each visit to the title.
        GameSaveData.SetStageOpenBattleFlag(false);
    }

    /// <summary>
    /// True when at least PREF_MINIGAME_TIME_SPAN seconds have passed since the saved mini-game
    /// time.
    /// </summary>
    private bool MiniGameCheckTime()
    {
        DateTime dt = DateTime.Now;

        if ((DateTime.Now - MiniGameGetSaveTime()).TotalSeconds >= MiniGameManager.PREF_MINIGAME_TIME_SPAN)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The time is stored as a DateTime.ToBinary value written as a string; when no value is saved,
    /// a fixed past local time is used, so MiniGameCheckTime returns true.
    /// </summary>
    private DateTime MiniGameGetSaveTime()
    {
        string initTime = new DateTime(2000, 1, 1, 16, 32, 0, DateTimeKind.Local).ToBinary().ToString();

        DateTime dt = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, initTime)));

        return dt;
    }

    /// <summary>
    /// Unlocks the ball only while its flag is 0, then sets the flag so it is not granted again.
    /// </summary>
    void ShowEraserPartyCollaboDialog()
    {
        if (PlayerPrefs.GetInt(PREF_ERASER_PARTY_COLLABO, 0) == 0)
        {
            GameSaveData.SetUnlockBall((int)GameSaveData.ID_BALL.BALL50, true, true);

            PlayerPrefs.Save();

            PlayerPrefs.SetInt(PREF_ERASER_PARTY_COLLABO, 1);
        }
    }

    /// <summary>
    /// One-time gift of 5000 points plus a dialog placed under this object at local z 100, guarded
    /// by its own PlayerPrefs flag.
    /// </summary>
    void Show2019NewYear()
    {
        if (PlayerPrefs.GetInt(PREF_2019_NEW_YEAR, 0) == 0)
        {
            GameSaveData.AddHavePoint(5000);

            PlayerPrefs.Save();

            GameObject ballObj = (GameObject)Instantiate(Resources.Load("2019NewYearDialog"), this.transform.position, Quaternion.identity, this.transform);

            ballObj.transform.SetLocalPositionZ(100f);

            PlayerPrefs.SetInt(PREF_2019_NEW_YEAR, 1);
        }
    }

    /// <summary>
    /// The flag is set whether or not the period check passes, so after the first call the gift is
    /// never offered again; points and dialog come only if the server clock is still before the
    /// cutoff.
    /// </summary>
    void ShowVolleyReleaseDialog()
    {
        if (PlayerPrefs.GetInt(PREF_VOLLEY_RELEASE, 0) == 0)
        {
            if (CheckShowPeriod(new DateTime(2019, 7, 16)))
            {
                GameSaveData.AddHavePoint(2000);

                PlayerPrefs.Save();

                GameObject ballObj = (GameObject)Instantiate(Resources.Load("VolleyReleaseDialog"), this.transform.position, Quaternion.identity, this.transform);

                ballObj.transform.SetLocalPositionZ(100f);
            }
            PlayerPrefs.SetInt(PREF_VOLLEY_RELEASE, 1);
        }
    }

    /// <summary>
    /// Same pattern as ShowVolleyReleaseDialog with its own flag and cutoff: 2000 points and a
    /// dialog once, only before the cutoff, and the flag is set in either case.
    /// </summary>
    void ShowSwimmingReleaseDialog()
    {
        if (PlayerPrefs.GetInt(PREF_SWIMMING_RELEASE, 0) == 0)
        {
            if (CheckShowPeriod(new DateTime(2019, 9, 02)))
            {
                GameSaveData.AddHavePoint(2000);

                PlayerPrefs.Save();

                GameObject ballObj = (GameObject)Instantiate(Resources.Load("SwimmingReleaseDialog"), this.transform.position, Quaternion.identity, this.transform);

                ballObj.transform.SetLocalPositionZ(100f);
            }

            PlayerPrefs.SetInt(PREF_SWIMMING_RELEASE, 1);
        }
    }

    /// <summary>
    /// DateTime.CompareTo returns a positive value when _checkTime is later, so this is true only
    /// while the clock from NiftyNetwork.Instance.GetClock() is before the cutoff.
    /// </summary>
    private bool CheckShowPeriod(DateTime _checkTime)
    {
        return (_checkTime.CompareTo(NiftyNetwork.Instance.GetClock()) > 0);
    }

    /// <summary>
    /// Called by iTween at the end of each shake cycle to put the button back at rotation zero.
    /// </summary>
    void SchoolSeriesButtonShakeEnd()
    {
        schoolSeriesButton.transform.SetLocalEulerAnglesZ(0f);
    }

    /// <summary>
    /// After the delay, loops the badge scale between its current size and 1.1 in a ping-pong.
    /// </summary>
    IEnumerator _LinesObjScaling(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        iTween.ScaleTo(schoolSeriesCheck.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, 1.1f, iTween.PARAM_LIST.Y, 1.1f, iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine, iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
    }

    /// <summary>
    /// CancelInvoke drops any pending Invoke calls such as the swimming dialog or title animation
    /// steps, so they do not fire while the screen is hidden.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();

        for (int i = 0; i < animButton.Length; i++)
        {
            iTween.Stop(animButton[i]);
        }

        // CharacterManager may already be gone when the object is torn down, so the null check
        // guards the hide.
        if (CharacterManager.Instance != null)
        {
            CharacterManager.Instance.Hide(0f, false, 0.5f);
        }

        StopAnimation();
    }

    void Update()
    {
        ballMoveDelayTime -= Time.deltaTime;

        if (ballMoveDelayTime <= 0)
        {
            ballMoveTime += Time.deltaTime;

            if (ballMoveTime < BALL_MOVE_TIME && ballMoveTime > BALL_MOVE_TIME)
            {
                ballMoveTime = BALL_MOVE_TIME;
            }
        }

        // Refreshes the point label every frame so gifts and purchases show without extra calls.
        textHavePoint.text = GameSaveData.GetHavePoint().ToString() + "P";
    }

    //周期データの初期化
    void Init()
    {
        textHavePoint.text = GameSaveData.GetHavePoint().ToString() + "P";
    }

    /// <summary>
    /// Delays are set for indices 0 to 6, so animButton needs at least seven entries; each button
    /// scales from 0 to 1 over 0.5 s, starting 0.1 s after the one before.
    /// </summary>
    void PlayButtonAnim()
    {
        float[] delay = new float[animButton.Length];

        delay[0] = 0.4f;
        delay[1] = 0.5f;
        delay[2] = 0.6f;
        delay[3] = 0.7f;
        delay[4] = 0.8f;
        delay[5] = 0.9f;
        delay[6] = 1.0f;

        for (int i = 0; i < animButton.Length; i++)
        {
            animButton[i].transform.SetLocalScale(0, 0, 1);

            iTween.ScaleTo(animButton[i], iTween.Hash("x", 1.0f, "y", 1.0f, "delay", delay[i], "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    //タイトルアニメーション
    void TitleAnimation()
    {
        InitAnimation();

        Invoke("AnimationBall", 0.1f);

        Invoke("AnimationRacket", 0.3f);

        Invoke("AnimationLogo", 1.3f);

        Invoke("AnimationChara", 1.5f);
    }

    //ボールのアニメーション
    void AnimationBall()
    {
        iTween.MoveTo(ballObj, iTween.Hash(
            "path", iTweenPath.GetPath(ballMovePath[0].pathName, ballMovePath[0].transform.position),
            "time", 0.6f,
            "easetype", iTween.EaseType.linear
            ));

        iTween.MoveTo(ballObj, iTween.Hash(
            "path", iTweenPath.GetPath(ballMovePath[1].pathName, ballMovePath[1].transform.position),
            "delay", 0.475f,
            "time", 0.55f,
            "easetype", iTween.EaseType.easeOutQuad
            ));

        iTween.RotateTo(ballObj, iTween.Hash(
            "z", -720.0f,
            "delay", 0.55f,
            "time", 0.55f,
            "islocal", true,
            "easetype", iTween.EaseType.easeInQuad
            ));

        Invoke("DelaySePlayBall", 0.6f);
    }

    //ラケットのアニメーション
    void AnimationRacket()
    {
        iTween.MoveTo(racketObj, iTween.Hash(
            "position", racketMovePos.localPosition,
            "time", 0.5f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));
    }

    //ロゴのアニメーション
    void AnimationLogo()
    {
        iTween.MoveTo(logoObj, iTween.Hash(
            "position", logoMovePos.localPosition,
            "time", 1.5f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutBounce
            ));
    }

    /// <summary>
    /// SetRandomChara picks the character first, so the index read back from GameSaveData is the
    /// one just chosen.
    /// </summary>
    void AnimationChara()
    {
        CharacterManager.Instance.SetRandomChara();

        int charaNo = (int)GameSaveData.GetSelectCharacter();

        CharacterManager.Instance.Show(charaNo, charaAnchor.position, CharacterManager.FaceType.NORMAL, 1f, true, 0.4f);
    }

    //アニメーションの初期化
    void InitAnimation()
    {
        ballObj.transform.localPosition = new Vector3(555, -100, -1);
        ballObj.transform.localEulerAngles = new Vector3(0, 0, 0);

        racketObj.transform.localPosition = new Vector3(-500, -500, -0.5f);

        logoObj.transform.localPosition = new Vector3(0, 520, -5);
    }

    /// <summary>
    /// Halts the title tweens so they do not keep running while the screen is disabled.
    /// </summary>
    void StopAnimation()
    {
        iTween.Stop(ballObj);
        iTween.Stop(racketObj);
        iTween.Stop(logoObj);
    }

    void DelaySePlayBall()
    {
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SE_BALL_SHOT_NORMAL);
    }

    void DelaySePlayTitleCall()
    {
    }

    void DelaySePlayTitleCar()
    {
    }

    void ShowAd()
    {
        AdManager.Instance.ShowFullScreen((int)AdManager.STAGE.LAUNCH);
    }

    /// <summary>
    /// Close handler for this layer: if AdManager does not show its own quit dialog, a confirm
    /// dialog offers QuitGame, or OpenLayer to register this handler again.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        if (!AdManager.Instance.ShowAppQuitDialog())
        {
            DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ゲームを終了しますか？", DM.PARAM_LIST.CALL_BACK, DM.List(QuitGame, OpenLayer));
        }
    }

    private void OpenLayer()
    {
        SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// True only when this screen's close callback is the current one and no native house ad is
    /// showing, so taps made under another dialog are ignored.
    /// </summary>
    private bool IsActive()
    {
        return SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd
        && !HouseAdManager.Instance.IsShowNative();
    }

    void QuitGame()
    {
        Application.Quit();
        Debug.Log("ゲーム終了");
    }

    //クリックイベント（ボタン押したとき用）
    public void ClickSingleButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
            return;
        }

        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.SINGLE);
        GameSaveData.SetMemberNum(2);
        GameSaveData.SetPlayerNum(1);

        SceneManager.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickMultiButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // Multi mode also resets the selected stage to 0 before going to stage select.
        GameSaveData.SetSelectStageNo(0);
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.MULTI);
        GameSaveData.SetMemberNum(1);
        GameSaveData.SetPlayerNum(1);

        SceneManager.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickChallengeButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
            return;
        }

        GameSaveData.SetMemberNum(1);
        GameSaveData.SetPlayerNum(1);
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.CHALLENGE);

        SceneManager.Instance.NextScene(SceneManager.SceneType.CHALLENGE_SELECT, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickNetworkBattleButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // Network battle sets only the game mode; member and player counts are left as they were.
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.NETWORK);

        SceneManager.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickGachaButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
            return;
        }

        GameSaveData.SetMemberNum(1);
        GameSaveData.SetPlayerNum(1);
        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.GACHA);

        SceneManager.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickMiniGameButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            Debug.Log("IsActive() : " + SceneManager.Instance.GetNowLayerCloseCallBack());
            return;
        }

        GameSaveData.SetMemberNum(1);
        GameSaveData.SetPlayerNum(1);

        GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.MINI_GAME);

        SceneManager.Instance.NextScene(SceneManager.SceneType.MINI_GAME, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// This handler has no guard, so it works even before the login bonus closes.
    /// </summary>
    public void ClickDebugTutorial()
    {
        SceneManager.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickTwitter()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }

        PostShare.ToTwitter(string.Empty, string.Empty);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickLINE()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }

        PostShare.ToLINE(string.Empty);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickHelpButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }
        Scene_Help.Instance.ShowHelp();

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //公式HPへ
    public void ClickAppButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }

        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickRecommendAppButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }

        HouseAdManager.Instance.OpenRecommendAppStore(HouseAdManager.HouseAdType.MAX);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickSchoolSeriesButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }

        Application.OpenURL("http://promo-studio.example/Promotional/promo_android"); //学校シリーズ

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickSoundButton()
    {
        if (!IsActive() || !isCompRoginBonus)
        {
            return;
        }

        soundManager.ClickConfigBtn();

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Starts a chain of dialog tests: each DM dialog's callback opens the next, covering button
    /// text, top or bottom placement, long text, resizing and relative position.
    /// </summary>
    void YesDialogTest()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.BUTTON_TEXT,
                               DM.List("上に出す", "下に出す"),
                               DM.PARAM_LIST.CALL_BACK,
                               DM.List(TopShow, BottomShow));
    }

    void NoDialogTest()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ダイアログテストを" + Environment.NewLine
                                                    + "終了します");
    }

    void TopShow()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "画面上に表示",
                               DM.PARAM_LIST.CALL_BACK,
                               DM.List(LongTextTest),
                               DM.PARAM_LIST.POS_X, 187.5f,
                               DM.PARAM_LIST.POS_Y, 1000.5f);
    }

    void BottomShow()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "画面下に表示",
                               DM.PARAM_LIST.CALL_BACK,
                               DM.List(LongTextTest),
                               DM.PARAM_LIST.POS_X, 187.5f,
                               DM.PARAM_LIST.POS_Y, 333.5f);
    }

    void LongTextTest()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "長文テストを開始します" + Environment.NewLine
                                                     + "文章が複数行の場合にどこ" + Environment.NewLine
                                                     + "まで表示できるかのテスト" + Environment.NewLine
                                                     + "ここまで表示することは稀" + Environment.NewLine
                                                     + "だがこれに対応できるのな" + Environment.NewLine
                                                     + "らば問題はおそらくなくな" + Environment.NewLine
                                                     + "ると思われる" + Environment.NewLine
                                                     + "テストをまだ続けますか？",
                               DM.PARAM_LIST.CALL_BACK,
                               DM.List(ContinueTest, NoDialogTest));
    }

    void ContinueTest()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "長文テスト(ボタン無し)を" + Environment.NewLine
                                                     + "開始します。文章が複数行" + Environment.NewLine
                                                     + "の場合にどこまで表示でき" + Environment.NewLine
                                                     + "るかのテスト、ここまで表" + Environment.NewLine
                                                     + "示することは稀だがこれに" + Environment.NewLine
                                                     + "対応できるのならば問題は" + Environment.NewLine
                                                     + "おそらくなくなると思わ" + Environment.NewLine
                                                     + "れる",
                              DM.PARAM_LIST.CALL_BACK,
                              DM.List(ReSizeTest));
    }

    void ReSizeTest()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ダイアログリサイズテスト",
                               DM.PARAM_LIST.CALL_BACK,
                               DM.List(ShowPosHW),
                               DM.PARAM_LIST.DIALOG_SIZE_H, 600f,
                               DM.PARAM_LIST.DIALOG_SIZE_W, 800f);
    }

    void ShowPosHW()
    {
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "HW(0.5f,0.3f)",
                               DM.PARAM_LIST.CALL_BACK,
                               DM.List(NoDialogTest),
                               DM.PARAM_LIST.POS_W, 0.5f,
                               DM.PARAM_LIST.POS_H, 0.3f);
    }

    /// <summary>
    /// Adds 100000 points with no guard and confirms with a dialog.
    /// </summary>
    public void AddPoint()
    {
        GameSaveData.AddHavePoint(100000);
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "100000Pを" + Environment.NewLine
                                                     + "獲得しました");
    }
}
