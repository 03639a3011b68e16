/*
 * Runs a ball selection screen where each participant picks a ball from a scrollable row of
 * buttons, and each pick is written straight into GameSaveData for that player, or into the shared
 * slot -1 when IsSinglePlay is true. OnEnable registers LayerEnd as the current layer's close
 * callback, and every click handler checks IsActive against it, so input is ignored while another
 * layer covers this one. SettingData then builds or refreshes the buttons and resets per-player
 * state. In single mode every member is marked decided at once, and player 0's choice is kept in
 * PlayerPrefs between visits. In multi mode players pick in turn through the decision button until
 * all are decided. Leaving goes to stage select or game select; starting shows a touch block and a
 * native ad, and loads the main game from the ad callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Scene_BallSelect : MonoBehaviour
{
    /// <summary>
    /// Holds the button layout spacing. x is the horizontal step between generated buttons and also
    /// the scroll step; each button sits -y/2 below the anchor. With x = 230.5, button 3 is placed
    /// 691.5 units right of the anchor.
    /// </summary>
    [SerializeField, Header("ボタン縦横幅")]
    private Vector2 BUTTON_POS_GAP = new Vector2(230.5f, 177.5f);

    /// <summary>
    /// Set on the first OnEnable so that headlineDefPosX is captured only once, before later
    /// enables can move the headline to x = 0.
    /// </summary>
    private bool init;

    //-------------------------------------
    // プレイヤー.
    //-------------------------------------
    int memberNum = 0;
    /// <summary>
    /// These arrays are indexed by player number up to MAX_PLAYER_NUM, but SettingData resets only
    /// the first memberNum entries; the rest keep whatever values they had.
    /// </summary>
    private bool[] isDecisionPlayer = new bool[GameDataParams.MAX_PLAYER_NUM];  // 最終決定したかどうか.
    private bool[] isSelected       = new bool[GameDataParams.MAX_PLAYER_NUM];  // 各プレイヤーが選択したかどうか.
    /// <summary>
    /// Holds the colour being cycled for each player while they pick. SettingData does not reset
    /// it, so SelectBall sets it back to COLOR_0 whenever a different ball is tapped.
    /// </summary>
    private GameSaveData.RACKET_COLOR_TYPE[] arraySelectColorType = new GameSaveData.RACKET_COLOR_TYPE[GameDataParams.MAX_PLAYER_NUM];  // 各プレイヤーが選択した色.

    //-------------------------------------
    // 見題.
    //-------------------------------------
    [SerializeField, Header("見題")]
    private Transform    headline       = null;
    /// <summary>
    /// The headline's authored X position, restored whenever the help button is visible.
    /// </summary>
    private float        headlineDefPosX;

    //-------------------------------------
    // タッチ防止モーダル.
    //-------------------------------------
    [SerializeField, Header("タッチ防止")]
    private GameObject   touchBlock     = null;

    //-------------------------------------
    // 弓矢選択マネージャー.
    //-------------------------------------
    [SerializeField, Header("選択マネージャー")]
    private BallSelectManager selectManager = null;

    //-------------------------------------
    // 選択ボタン.
    //-------------------------------------
    [SerializeField, Header("選択ボタンアンカー")]
    private Transform         selectButtonAnchor = null;
    [SerializeField, Header("選択ボタンプレハブ")]
    private BallSelectButton  selectButtonPre    = null;
    /// <summary>
    /// Stays null until the first SettingData, which creates one button per ball. Later enables
    /// reuse the same buttons and refresh only their unlock state.
    /// </summary>
    private BallSelectButton[] selectButton      = null;

    //-------------------------------------
    // スクロール.
    //-------------------------------------
    [SerializeField, Header("スクロール")]
    private ScrollManager scrollManager = null;

    //-------------------------------------
    // プレイヤーボタン.
    //-------------------------------------
    [SerializeField, Header("プレイヤーボタンアンカー")]
    private GameObject              playerButtonAnchor  = null;
    [SerializeField, Header("プレイヤーボタン")]
    private tk2dButtonController[]  playerButton        = null;
    [SerializeField, Header("プレイヤーマーク")]
    private tk2dSpriteController[] playerMark           = null;
    [SerializeField, Header("CPUマーク")]
    private tk2dSpriteController[] cpuMark              = null;
    /// <summary>
    /// Index of the player whose choice is being edited. The selection, frame, player mark and
    /// decision button all follow it.
    /// </summary>
    private int nowPlayerNo = 0;

    //-------------------------------------
    // 選択フレーム.
    //-------------------------------------
    [SerializeField, Header("選択フレーム")]
    private Transform       selectFrame         = null;

    //-------------------------------------
    // 決定ボタン.
    //-------------------------------------
    [SerializeField, Header("決定ボタン")]
    private tk2dButtonController decisionButton = null;
    [SerializeField, Header("決定ボタンテキスト")]
    private TextMeshPro          decisionButtonText = null;
    [SerializeField, Header("もどるボタン")]
    private GameObject           backButton     = null;
    [SerializeField, Header("ステージボタン")]
    private GameObject           stageSelectButton = null;
    [SerializeField, Header("決定ボタン拡縮")]
    private ObjectStress         decisionButtonStress = null;


    //-------------------------------------
    // ヘルプボタン.
    //-------------------------------------
    [SerializeField, Header("ヘルプボタン")]
    private GameObject helpButton = null;


    //-------------------------------------
    // 解放エフェクト.
    //-------------------------------------
    [SerializeField, Header("解放エフェクト")]
    private ParticleSystem unlockEffect = null;

    /// <summary>
    /// Scratch holder for the ball number read from the select order inside the button loops.
    /// </summary>
    private int selectNoTemp = 0;

    [SerializeField, Header("コラボアンカーリスト")]
    private GameObject[]        collaboAnchorList       = null;
    /// <summary>
    /// Ball numbers paired by index with collaboAnchorList. Anchor i is shown only while the
    /// displayed ball equals collaboNoData[i], so collaboAnchorList needs at least as many entries
    /// as this array.
    /// </summary>
    private int[]               collaboNoData           = new int[]{ 37 };

    [SerializeField] private DebugWindow debugWindow    = null;


    /// <summary>
    /// PlayerPrefs key under which single mode remembers player 0's ball number across visits.
    /// </summary>
    private string PREF_SINGLE_BALL_NO = "PREF_SINGLE_BALL_NO";

    /// <summary>
    /// Only in single mode, writes player 0's current ball number to PlayerPrefs and flushes it to
    /// disk. The colour is not stored, so LoadSingleBallNo restores the ball only with COLOR_0.
    /// </summary>
    private void SaveSingleBallNo(int _memberNum)
    {
        if (!GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // シングルでない場合は何もしない.
            return;
        }

        PlayerPrefs.SetInt(PREF_SINGLE_BALL_NO, GetSelectBallNo(0));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only in single mode, reads the remembered ball number, which defaults to 0 when nothing has
    /// been saved, and writes it back as player 0's selection with COLOR_0. A colour chosen earlier
    /// is therefore reset.
    /// </summary>
    private void LoadSingleBallNo(int _memberNum)
    {
        if (!GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // シングルでない場合は何もしない.
            return;
        }

        int no = PlayerPrefs.GetInt(PREF_SINGLE_BALL_NO, 0);

        SetSelectBallNo(no, GameSaveData.RACKET_COLOR_TYPE.COLOR_0, 0);
    }


    /// <summary>
    /// Hooks the debug window callback once, before any OnEnable runs.
    /// </summary>
    private void Awake()
    {
        // デバッグ設定.
        DebugInit();
    }


    private void OnEnable()
    {
        // Registering LayerEnd first makes IsActive true for this layer, so the screen is active
        // for Update and the click handlers once OnEnable has run.
        OpenLayer();

        // The default headline X is captured only here; later enables shift the headline away from
        // it.
        if (!init)
        {
            init = true;
            headlineDefPosX = headline.localPosition.x;
        }

        // Restarts the menu music only when it is not already playing, so moving between menu
        // screens does not restart the track.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0, GameDataParams.BGM_VOLUME);
        }

        if (GameSaveData.IsSinglePlay())
        {
            // UIのみに使うゲームモードペアの場合 強制的にマルチモードにする.
            GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.MULTI, true);
        }

        // Must run before the scroll lookup below, because in single mode it loads the remembered
        // ball that the lookup searches for.
        SettingData();

        // 広告.
        AdManager.Instance.ShowFullScreen(0);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

        // Delayed by 0.1 s; OnDisable cancels the call if the layer closes first.
        Invoke("PlayTutorial", 0.1f);
        // The help button appears only in single mode with more than one member. The headline
        // stays at its default X beside the help button, and is moved to x = 0 when the button is
        // hidden.
        helpButton.gameObject.SetActive(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) == true && GameSaveData.GetMemberNum() != 1);
        if (helpButton.gameObject.activeSelf == true)
        {
            headline.SetLocalPositionX(headlineDefPosX);
        }
        else
        {
            headline.SetLocalPositionX(0);
        }

        // The button index of player 0's ball is looked up in the select order. If it is 4 or
        // more, the row is scrolled after 0.1 s so that the button comes into view: for index 6
        // the offset is -6 × 230.5 = -1383.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) == true || GameSaveData.IsSinglePlay())
        {
            decisionButton.gameObject.SetActive(false);

            for (int i = 0; i < selectButton.Length; i++)
            {
                if (GetSelectBallNo(0) == SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i])
                {
                    if (i >= 4)
                    {
                        StartCoroutine(_SetScrollPos(-i * BUTTON_POS_GAP.x, 0.1f));
                    }

                    break;
                }
            }

            stageSelectButton.SetActive(true);
        }
        else if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.MULTI) == true)
        {
            decisionButton.gameObject.SetActive(true);
            // Multi mode resets the row to a fixed start position instead of scrolling to a chosen
            // button.
            scrollManager.SetScrollObjPos(new Vector3(-232.6f, 0f, 0f));
            stageSelectButton.SetActive(false);
        }
    }

    /// <summary>
    /// Waits before moving the row, so the scroll position is set after the current frame's setup
    /// rather than during OnEnable.
    /// </summary>
    private IEnumerator _SetScrollPos(float _offset, float _time)
    {
        yield return new WaitForSeconds(_time);

        scrollManager.SetScrollObjPos(_offset);
    }

    private void PlayTutorial()
    {

    }

    private void OnDisable()
    {
        // Drops the pending PlayTutorial call if the layer is disabled within its 0.1 s delay.
        CancelInvoke();
    }

    /// <summary>
    /// Called by the scene manager when this layer is closed. The close type is ignored, and every
    /// close goes through ReturnScene.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// アクティブかリターンで判定.
    /// </summary>
    private bool IsActive()
    {
        // Delegate equality compares both target and method, so a new LayerClose built from this
        // instance's LayerEnd equals the stored callback only while this layer is on top.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    /// <summary>
    /// 戻る処理.
    /// </summary>
    private void ReturnScene()
    {
        // タッチ防止が表示されて入れば戻らない.
        if (touchBlock.activeSelf == true)
        {
            // The touch block is shown while the native ad loads before a game starts; a layer
            // close during that time is ignored.
            return;
        }

        // Unlike ClickReturnButton, this path does not write the single-mode choice to PlayerPrefs
        // before leaving.
        if (GameSaveData.IsStageOpenBattleFlag() == true)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
    }

    /// <summary>
    /// データを設定.
    /// </summary>
    private void SettingData()
    {
        // The screen opens on player 0, and the member count is read again from save data on every
        // enable.
        nowPlayerNo = 0;
        memberNum = GameSaveData.GetMemberNum();

        if(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // Loading before the layout and button setup lets the frame and the preview below
            // start on the remembered ball.
            LoadSingleBallNo(memberNum);
        }

        // レイアウト調整.
        selectManager.SettingLayout(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE));

        // 選択ボタン.
        if (selectButton == null)
        {
            // Buttons are created once, one per ball. The scroll end is -(count × gap.x) - 2 ×
            // anchorX - gap.x / 2; for example, 10 buttons with anchorX 100 give -2305 - 200 -
            // 115.25 = -2620.25.
            selectButton = new BallSelectButton[GameDataParams.GetBallNum()];
            scrollManager.SetEndAnchorPos(-(selectButton.Length * BUTTON_POS_GAP.x) - (selectButtonAnchor.localPosition.x * 2.0f) - (BUTTON_POS_GAP.x / 2.0f));
            // 指定個数ボタンを生成.
            CalcManager.mCalcVector3.z = 0.0f;
            for (int i = 0; i < selectButton.Length; i++)
            {
                // Uses the shared CalcManager.mCalcVector3 as scratch space: z is cleared once
                // above, and x and y are set for each button. The offset is added to the anchor's
                // world position before the button is parented to the anchor.
                CalcManager.mCalcVector3.x = i * BUTTON_POS_GAP.x;
                CalcManager.mCalcVector3.y = BUTTON_POS_GAP.y / -2.0f;
                selectButton[i] = Instantiate(selectButtonPre, selectButtonAnchor.position + CalcManager.mCalcVector3, Quaternion.identity);
                selectButton[i].transform.parent = selectButtonAnchor;

                // Button i shows the ball at position i of the manager's select order, so button
                // index and ball number differ. Code elsewhere scans that order to map a ball
                // number back to its button.
                selectNoTemp = SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i];

                selectButton[i].SetData(
                i,  // 位置No.
                selectNoTemp,                                                                                                                   // 弓矢番号.
                SingletonCustom<BowAndArrowListManager>.Instance.GetThumbnailSprite(selectNoTemp),                                                   // 画像.
                ClickSelectButton,                                                                                                              // コールバック.
                GameSaveData.IsUnlockBall(selectNoTemp, GameSaveData.RACKET_COLOR_TYPE.COLOR_0),                                                // 解放されているか.
                GameSaveData.GetUnlockRacketOtherColorNum(selectNoTemp)                                                                         // 別カラーがいくつ解放されているか.
                );
            }
        }
        else
        {
            // 選択されているボタンのフレームを表示.
            for (int i = 0; i < selectButton.Length; i++)
            {
                // Moves the frame onto the current player's button. If no button matches, the
                // frame stays wherever it was.
                if (SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i] == GetSelectBallNo(nowPlayerNo))
                {
                    ChangeSelectFrame(i);
                    break;
                }
            }

            for (int i = 0; i < selectButton.Length; i++)
            {
                selectNoTemp = SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i];

                // Refreshes each reused button's lock state so that unlocks earned elsewhere
                // appear on the next visit.
                selectButton[i].SetUnlockData(
                GameSaveData.IsUnlockBall(selectNoTemp, GameSaveData.RACKET_COLOR_TYPE.COLOR_0),        // 解放されているか.
                GameSaveData.GetUnlockRacketOtherColorNum(selectNoTemp)                                 // 別カラーがいくつ解放されているか.
                );
            }
        }


        for (int i = 0; i < playerButton.Length; i++)
        {
            // Player switch buttons appear only with two or more members, and only for indices
            // below the member count.
            playerButton[i].gameObject.SetActive(memberNum >= 2 && i < memberNum);
        }

        // Each mark is hidden and its texture name is switched between its "player" and "cpu"
        // forms by comparing the index with the human player count. For example, with 2 members
        // and 1 human, mark 0 uses "player" and mark 1 uses "cpu".
        for(int i = 0; i < playerMark.Length; i++)
        {
            playerMark[i].gameObject.SetActive(false);

            if(i >= GameSaveData.GetPlayerNum(false))
            {
                // マークをCPU表示に.
                if(playerMark[i].TextureName.IndexOf("player") >= 0)
                {
                    playerMark[i].TextureName = playerMark[i].TextureName.Replace("player", "cpu");
                }
            }
            else
            {
                // マークをプレイヤー表示に.
                if (playerMark[i].TextureName.IndexOf("cpu") >= 0)
                {
                    playerMark[i].TextureName = playerMark[i].TextureName.Replace("cpu", "player");
                }
            }
        }

        // Single mode needs no turn-taking, so every member is marked decided straight away.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) == true)
        {
            for (int i = 0; i < memberNum; i++)
            {
                isDecisionPlayer[i] = true;
            }

            // 選択されているボタンを選択に.
            for (int i = 0; i < selectButton.Length; i++)
            {
                if (SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i] == GetSelectBallNo(nowPlayerNo))
                {
                    // Clearing isSelected before SelectBall skips SelectBall's colour toggle,
                    // which applies only to a player who has already selected, so the loaded ball
                    // shows with COLOR_0.
                    isSelected[nowPlayerNo] = false;
                    SelectBall(i, SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i], selectButton[i].IsUnlock());
                    break;
                }
            }

            // Marks every member as selected, including any whose entry SelectBall did not touch.
            for (int i = 0; i < memberNum; i++)
            {
                isSelected[i] = true;
            }


            decisionButton.gameObject.SetActive(false);
            stageSelectButton.SetActive(true);
        }
        else
        {
            // Multi mode starts every member undecided and unselected, with ball 0 written to save
            // data for each member.
            for (int i = 0; i < memberNum; i++)
            {
                isDecisionPlayer[i] = false;
            }

            for (int i = 0; i < memberNum; i++)
            {
                isSelected[i] = false;
            }

            selectFrame.gameObject.SetActive(false);
            // Dims the decision button to half alpha and stops its pulsing until a ball is picked;
            // SelectBall and ChangePlayer restore it.
            decisionButton.ColorA = 0.5f;
            decisionButtonText.color = new Color(1, 1, 1, 0.5f);
            decisionButtonStress.ResetScale();
            decisionButtonStress.enabled = false;

            for (int i = 0; i < memberNum; i++)
            {
                SetSelectBallNo(0, GameSaveData.RACKET_COLOR_TYPE.COLOR_0, i);
            }

            decisionButton.gameObject.SetActive(true);
            stageSelectButton.SetActive(true);
        }

        scrollManager.ShowScrollBar(true);         // スクロールを表示.
        playerButtonAnchor.SetActive(false);        // プレイヤーボタンをアンカーを非表示.
        // The preview is created with COLOR_0 even if save data holds another colour for this
        // player.
        selectManager.CreateBall(GetSelectBallNo(nowPlayerNo), GameSaveData.RACKET_COLOR_TYPE.COLOR_0);      // ボールを作成.

        for (int i = 0; i < collaboNoData.Length; i++)
        {
            collaboAnchorList[i].SetActive(collaboNoData[i] == GetSelectBallNo(nowPlayerNo));
        }
    }

    private void Update()
    {
        // スクロールの有効無効を設定.
        scrollManager.SetDisableFlg(!IsActive());
    }


    /// <summary>
    /// 弓矢選択ボタン押下.
    /// </summary>
    /// <param name="_buttonNo">ボタン位置No.</param>
    /// <param name="_ballNo">ボール位置No.</param>
    public void ClickSelectButton(int _buttonNo , int _ballNo)
    {
        if (IsActive() == false)
            return;

        if (touchBlock.activeSelf == true)
        {
            return;
        }

        if (scrollManager.IsButtonInvalid() == true)
        {
            return;
        }

        if(IsAllPlayerDecision() == false || GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            if (selectButton[_buttonNo].IsUnlock() == false && _ballNo == selectManager.GetSelectNo())
            {
                // Balls listed in BALL_UNLOCK_DESC show their own text; the others get the generic
                // gacha message. The jump button is offered only with fewer than two human
                // players.
                if (GameDataParams.BALL_UNLOCK_DESC.ContainsKey(_ballNo) == true)
                {
                    if(GameSaveData.GetPlayerNum(false) < 2)
                    {
                        // 全国大会へ挑戦したら開放されます.
                        SingletonCustom<DM>.Instance.OpenDialog(
                            DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.BALL_UNLOCK_DESC[_ballNo],
                            DM.PARAM_LIST.BUTTON_TEXT, DM.List("とじる", "全国遠征へ"),
                            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { null, () => {
                                // Switches to network mode before loading the online battle scene,
                                // which is the dialog's second button.
                                GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.NETWORK);
                                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
                            } }));
                    }
                    else
                    {
                        // 全国大会へ挑戦したら開放されます.
                        SingletonCustom<DM>.Instance.OpenDialog(
                            DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.BALL_UNLOCK_DESC[_ballNo]);
                    }
                }
                else
                {
                    if (GameSaveData.GetPlayerNum(false) < 2)
                    {
                        // ガチャで獲得することで解放されます.
                        SingletonCustom<DM>.Instance.OpenDialog(
                            DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます" ,
                            DM.PARAM_LIST.BUTTON_TEXT, DM.List("とじる", "ガチャへ"),
                            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { null, () => {
                                // Before opening the gacha scene, the member and player counts are
                                // forced to 1 and the mode is set to GACHA.
                                GameSaveData.SetMemberNum(1);
                                GameSaveData.SetPlayerNum(1);
                                GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.GACHA);
                                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);
                            } }));
                    }
                    else
                    {
                        // ガチャで獲得することで解放されます.
                        SingletonCustom<DM>.Instance.OpenDialog(
                            DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます");
                    }
                }
            }
            else
            {
                // ボール選択処理.
                SelectBall(_buttonNo, _ballNo, selectButton[_buttonNo].IsUnlock());
            }
        }

        // Plays whenever the three guards pass, even if the tap changed nothing.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ボール選択処理.
    /// </summary>
    private void SelectBall(int _buttonNo, int _ballNo, bool _unlock = false)
    {
        if (_unlock == false)
        {
            // ボールを作成.
            selectManager.CreateBall(_ballNo, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);
        }
        else
        {
            // 同じものが選択されているならカラー変更.
            if (isSelected[nowPlayerNo] == true && selectButton[_buttonNo].IsUnlockOtherColor() == true && GetSelectBallNo(nowPlayerNo) == _ballNo)
            {
                if (arraySelectColorType[nowPlayerNo] == GameSaveData.RACKET_COLOR_TYPE.COLOR_0)
                {
                    arraySelectColorType[nowPlayerNo] = GameSaveData.RACKET_COLOR_TYPE.COLOR_1;
                }
                else
                {
                    arraySelectColorType[nowPlayerNo] = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;
                }
            }
            else
            {
                arraySelectColorType[nowPlayerNo] = GameSaveData.RACKET_COLOR_TYPE.COLOR_0;
            }
            // 別カラーを生成.
            selectManager.CreateBall(_ballNo, arraySelectColorType[nowPlayerNo]);
        }

        // コラボ用アンカーを表示するかどうか.
        for (int i = 0; i < collaboNoData.Length; i++)
        {
            // Shows each collaboration anchor only while its paired ball is the one just picked.
            collaboAnchorList[i].SetActive(collaboNoData[i] == _ballNo);
        }

        // プレイヤーマーク変更.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE) == false && GameSaveData.GetMemberNum() != 1)
        {
            // The player mark is reparented onto the tapped button, keeping its local offset and
            // resetting its scale to 1, so it scrolls with that button. The decision button
            // becomes fully opaque and starts pulsing again.
            CalcManager.mCalcVector3 = playerMark[nowPlayerNo].transform.localPosition;
            playerMark[nowPlayerNo].transform.parent = selectButton[_buttonNo].Button().transform;
            playerMark[nowPlayerNo].transform.localPosition = CalcManager.mCalcVector3;
            playerMark[nowPlayerNo].transform.SetLocalScale(1.0f, 1.0f, 1.0f);
            playerMark[nowPlayerNo].gameObject.SetActive(true);

            decisionButton.ColorA = 1.0f;
            decisionButtonText.color = new Color(1, 1, 1, 1.0f);
            decisionButtonStress.enabled = true;
        }

        // 保存.
        SetSelectBallNo(_ballNo, arraySelectColorType[nowPlayerNo], nowPlayerNo);

        // プレイヤーが選択済みに.
        isSelected[nowPlayerNo] = true;

        // フレーム表示変更.
        ChangeSelectFrame(_buttonNo);
        // The frame is hidden at setup in multi mode, so it has to be shown on the first pick.
        selectFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// 選択フレームの変更を行う.
    /// </summary>
    private void ChangeSelectFrame(int _buttonNo)
    {
        // Reparents the frame onto the button, then centres it at unit scale so it follows the
        // scrolled row.
        selectFrame.parent = selectButton[_buttonNo].Button().transform;
        selectFrame.SetLocalPosition(0, 0, 0);
        selectFrame.SetLocalScale(1, 1, 1);
    }

    /// <summary>
    /// 決定ボタン押下.
    /// </summary>
    public void ClickDecisionButton()
    {
        if (IsActive() == false)
            return;

        // まだ選択していない.
        if(isSelected[nowPlayerNo] == false)
        {
            return;
        }

        if(CheckUnlock(GetSelectBallNo(nowPlayerNo)) == false)
        {
            OpenDialogSeleCanNotUse();
            return;
        }
        
        isDecisionPlayer[nowPlayerNo] = true;       // 現在の選択しているプレイヤーを確定済みに.

        if (IsAllPlayerDecision() == false)
        {
            nowPlayerNo   = GetNoDecisionPlayerNo();    // 次のプレイヤーNoを取得.
            ChangePlayer(nowPlayerNo);
        }
        else
        {
            // With all players decided, scrolling and selection stop, and the player buttons
            // become the only way to change a pick.
            scrollManager.ShowScrollBar(false);         // スクロールを非表示.
            playerButtonAnchor.SetActive(true);         // プレイヤーボタンをアンカーを表示.

            decisionButton.gameObject.SetActive(false);
            stageSelectButton.SetActive(true);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// プレイヤーボタン押下.
    /// </summary>
    /// <param name="_no">そのままプレイヤーNo.</param>
    public void ClickPlayerButton(int _no)
    {
        if (IsActive() == false)
            return;

        ChangePlayer(_no);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 選択しているプレイヤーNoを変更する.
    /// </summary>
    private void ChangePlayer(int _no)
    {
        nowPlayerNo = _no;
        isDecisionPlayer[nowPlayerNo] = false;   // プレイヤーを未確定に.

        if (isSelected[_no] == true)
        {
            selectManager.CreateBall(GetSelectBallNo(nowPlayerNo), GameSaveData.GetSelectBallColor(nowPlayerNo));      // ボールを作成.

            for (int i = 0; i < collaboNoData.Length; i++)
            {
                collaboAnchorList[i].SetActive(collaboNoData[i] == GetSelectBallNo(nowPlayerNo));
            }

            // 選択されているボタンのフレームを表示.
            for (int i = 0; i < selectButton.Length; i++)
            {
                if (SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i] == GetSelectBallNo(_no))
                {
                    ChangeSelectFrame(i);
                    break;
                }
            }
            selectFrame.gameObject.SetActive(true);

            decisionButton.ColorA = 1.0f;
            decisionButtonText.color = new Color(1, 1, 1, 1.0f);
            decisionButtonStress.enabled = true;
        }
        else
        {
            // デフォルトボール.
            selectManager.CreateBall(SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[0], GameSaveData.RACKET_COLOR_TYPE.COLOR_0);      // ボールを作成.

            for (int i = 0; i < collaboNoData.Length; i++)
            {
                collaboAnchorList[i].SetActive(collaboNoData[i] == SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[0]);
            }

            selectFrame.gameObject.SetActive(false);
            decisionButton.ColorA = 0.5f;
            decisionButtonText.color = new Color(1, 1, 1, 0.5f);
            decisionButtonStress.ResetScale();
            decisionButtonStress.enabled = false;

        }

        // プレイヤーマーク変更.
        playerMark[nowPlayerNo].gameObject.SetActive(isSelected[_no]);

        // Shows selection controls again and hides the player buttons and stage button until this
        // player decides.
        scrollManager.ShowScrollBar(true);         // スクロールを表示.
        playerButtonAnchor.SetActive(false);        // プレイヤーボタンをアンカーを非表示.

        decisionButton.gameObject.SetActive(true);
        stageSelectButton.SetActive(false);
    }

    /// <summary>
    /// Finds the ball's button through the select order and returns that button's lock state. A
    /// number that is not in the order counts as locked.
    /// </summary>
    private bool CheckUnlock(int _racketNo)
    {
        for (int i = 0; i < selectButton.Length; i++)
        {
            if (SingletonCustom<BowAndArrowListManager>.Instance.GetSelectOrder()[i] == _racketNo)
            {
                return selectButton[i].IsUnlock();
            }
        }

        return false;       // 未解放.
    }

    private void OpenDialogSeleCanNotUse()
    {
        // 解放されていない弓矢が選択されています.
        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "解放されていない弓矢が" + System.Environment.NewLine + "選択されています");
    }

    /// <summary>
    /// 未選択のプレイヤーNoを取得する.
    /// </summary>
    private int GetNoDecisionPlayerNo()
    {
        for (int i = 0; i < memberNum; i++)
        {
            if (isDecisionPlayer[i] == false)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// 全てのプレイヤーが選択済みかどうか.
    /// </summary>
    private bool IsAllPlayerDecision()
    {
        for (int i = 0; i < memberNum; i++)
        {
            if (isDecisionPlayer[i] == false)
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// セーブデータに保存.
    /// </summary>
    /// <param name="_playerNo">CPUも含まれる</param>
    private void SetSelectBallNo(int _ballNo, GameSaveData.RACKET_COLOR_TYPE _ballColor, int _playerNo)
    {
        if (GameSaveData.IsSinglePlay() == true)
        {
            // UIのみに使うゲームモードペアの場合 共通のProfileで設定する.
            GameSaveData.SetSelectBallNo(_ballNo, _ballColor, -1);
        }
        else
        {
            GameSaveData.SetSelectBallNo(_ballNo, _ballColor, _playerNo);
        }
    }

    /// <summary>
    /// セーブデータから取得.
    /// </summary>
    private int GetSelectBallNo(int _playerNo)
    {
        if (GameSaveData.IsSinglePlay() == true)
        {
            // UIのみに使うゲームモードペアの場合 共通のProfileで取得する.
            return GameSaveData.GetSelectBallNo(-1);
        }

        return GameSaveData.GetSelectBallNo(_playerNo);
    }


    /// <summary>
    /// タイトルへもどるボタン.
    /// </summary>
    public void ClickTitleButton()
    {
        if (IsActive() == false)
            return;

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 戻るボタン.
    /// </summary>
    public void ClickReturnButton()
    {
        if (IsActive() == false)
            return;

        // Saves the single-mode pick before leaving; the parameter is passed through but not read.
        SaveSingleBallNo(memberNum);

        if (GameSaveData.IsStageOpenBattleFlag() == true)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SELECT, LoadingManager.FADE_TYPE.OUT);

        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Refuses to continue while the current player's ball is locked.
    /// </summary>
    public void ClickStageSelectButton()
    {
        if (IsActive() == false)
            return;

        if (CheckUnlock(GetSelectBallNo(nowPlayerNo)) == false)
        {
            OpenDialogSeleCanNotUse();
            return;
        }

        SaveSingleBallNo(memberNum);

        // When members outnumber human players, slot 1 gets a random CPU ball for the current AI
        // strength. For example, 2 members with 1 human gives player 1 a random CPU ball.
        if (GameSaveData.GetMemberNum() != GameSaveData.GetPlayerNum(false))
        {
            SetSelectBallNo(GameDataParams.GetRandomCpuBall(GameSaveData.GetAiStrength()), GameSaveData.RACKET_COLOR_TYPE.COLOR_0, 1);
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// はじめるボタン.
    /// </summary>
    public void ClickStartGameButton()
    {
        if (IsActive() == false)
            return;

        if (CheckUnlock(GetSelectBallNo(nowPlayerNo)) == false)
        {
            OpenDialogSeleCanNotUse();
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            return;
        }

        SaveSingleBallNo(memberNum);

        // Here the CPU ball is randomized only when the selected stage number also differs from
        // the stage clear count.
        if (GameSaveData.GetMemberNum() != GameSaveData.GetPlayerNum(false) && GameSaveData.GetSelectStageNo() != GameSaveData.GetStageClearNum())
        {
            SetSelectBallNo(GameDataParams.GetRandomCpuBall(GameSaveData.GetAiStrength()), GameSaveData.RACKET_COLOR_TYPE.COLOR_0, 1);
        }

        // The touch block stops the back action while the native ad loads; StartCallBack hides it
        // and loads the main game.
        touchBlock.SetActive(true);
        AdManager.Instance.ShowNativeAd(0, true);
        AdManager.Instance.NativeLoadStart(StartCallBack);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Called when the native ad load finishes. A single-member game is put back into SINGLE mode
    /// before the main game scene loads.
    /// </summary>
    private void StartCallBack()
    {
        if (GameSaveData.GetMemberNum() == 1)
        {
            GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.SINGLE, true);
        }

        touchBlock.SetActive(false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }

    public void ClickHelpButton()
    {
        if (IsActive() == false)
            return;

        // CPUの弓矢は自動で選択されます.
        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "※CPUの弓矢は" + System.Environment.NewLine +"自動で選択されます");
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickCollaboButton(int _no)
    {
        if (IsActive() == false)
            return;

        // Only index 0 opens a link; any other number just plays the button sound.
        switch (_no)
        {
            case 0:
                Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.SWIMMING_ON_DESK));
                break;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }



    /// <summary>
    /// デバッグ設定.
    /// </summary>
    private void DebugInit()
    {
        // Awake runs before any enable, so the debug buttons route here from the start.
        debugWindow.debugButtonCallBack = DebugCallBack;
    }

    /// <summary>
    /// デバッグコールバック.
    /// </summary>
    public void DebugCallBack(int _no)
    {
        if (IsActive() == false)
            return;

        switch (_no)
        {
            case 0:
                debugWindow.DebugOpen(0, true);
                break;
            case 1:
                debugWindow.DebugOpen(0, false);
                break;
            // Unlocks the base colour of every ball, and the second colour only for balls missing
            // from BALL_UNLOCK_NEED_NUM. It then reloads the current scene so the buttons rebuild
            // with the new lock state.
            case 2:
                for (int i = 0; i < GameDataParams.GetBallNum(); i++)
                {
                    GameSaveData.SetUnlockBall(i, true, true, GameSaveData.RACKET_COLOR_TYPE.COLOR_0);

                    if (GameDataParams.BALL_UNLOCK_NEED_NUM.ContainsKey(i) == false)
                    {
                        GameSaveData.SetUnlockBall(i, true, true, GameSaveData.RACKET_COLOR_TYPE.COLOR_1);
                    }
                }

                SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT);
                break;
        }
    }
}
