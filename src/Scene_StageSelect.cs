/*
 * Drives the stage selection screen. Each time the object is enabled it registers itself as the
 * current layer, starts ads and menu music, runs one-time button and scroll setup, clears the
 * open-battle flag, and refreshes lock states, the frame and page indicators. Buttons are indexed
 * by stage number, and the index equal to the stage count is a random slot that is never locked
 * here. The chosen stage lives in GameSaveData. The decision button either starts an open battle
 * for the stage at the clear count or moves on to game select. Click handlers do nothing unless
 * LayerEnd is the current layer callback and no native ad is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene_StageSelect : MonoBehaviour
{
    [SerializeField]
    [Header("サムネフレーム")]
    private Transform selectFrame;      //!< サムネフレーム

    [SerializeField]
    [Header("ボタンリスト")]
    private StageSelectButton[] btnList;    //!< サムネボタンリスト

    [SerializeField]
    [Header("スクロールマネージャ")]
    private ScrollManager scrollManager;    //!< スクロールマネージャ

    [SerializeField]
    [Header("ページ番号")]
    private NumberSpriteManager[] pageNum;  //!< ページ番号

    [SerializeField]
    [Header("ページ矢印")]
    private GameObject[] pageArrow;         //!< ページ矢印

    [SerializeField]
    [Header("開放戦オブジェクト")]
    private GameObject vsObj;               //!< 開放戦オブジェクト

    private bool isInit; //!< 初期化済みフラグ

    [SerializeField]
    private DebugWindow debugWindow;    //!< デバッグウィンドウ

    //! 常に全ステージを表示する数
    private int SHOW_STAGE_NUM_ALL_AT_ONCE = 6;

    /** アクティブ時処理. */
    void OnEnable()
    {
        OpenLayer();

        AdManager.Instance.ShowFullScreen(0);

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

        // Music is only touched when the menu track is not already playing, so re-enabling the
        // screen does not restart it.
        if (false == SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, GameDataParams.BGM_VOLUME, 1.0f, 0.0f);
        }

        // Init must run before SettingData, because the buttons get their stage data there and
        // SettingData then overlays lock state.
        Init();

        //開放戦解除
        GameSaveData.SetStageOpenBattleFlag(false, true);

        if (GameSaveData.IsSinglePlay())
        {
            GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.MULTI, true);
        }

        SettingData();
    }

    /** ステージ関連の初期化処理. */
    private void Init()
    {
        // Button data and scroll callbacks are set up once per component, so callbacks are not
        // added again on re-enable; the coroutine below runs on every enable.
        if (false == isInit)
        {
            isInit = true;

            for (int i = 0; i < btnList.Length; ++i)
            {
                btnList[i].SetData(i);
            }

            scrollManager.SetScrollStartCallBack(() => { ScrollStart(); });
            scrollManager.SetScrollCompleteCallBack(() => { PageSettings(); });
        }
        StartCoroutine("_Init");
    }

    private IEnumerator _Init()
    {
        // The scroll position is set after a short delay rather than within the enable call
        // itself.
        yield return new WaitForSeconds(0.01f);

        // Page 0 keeps the scroll at the origin and any other page moves it to x = -1000. So stage
        // 4 opens on the first page and stage 9 on the second.
        int _no = GameSaveData.GetSelectStageNo() / SHOW_STAGE_NUM_ALL_AT_ONCE;

        if (0 == _no)
        {
            scrollManager.SetScrollObjPos(0.0f, 0.0f, 0.0f);
        }
        else
        {
            scrollManager.SetScrollObjPos(-1000.0f, 0.0f, 0.0f);
        }
    }

    /** データセット. */
    private void SettingData()
    {
        // The frame is moved first; it attaches itself to the button of the saved stage.
        SettingFrame();
        for (int i = 0; i < btnList.Length; ++i)
        {
            // Index 0 and the random slot, whose index equals the stage count, are always shown
            // unlocked; every other button follows its saved unlock flag.
            if (0 == i || SingletonCustom<StageListManager>.Instance.GetStageNum() == i)//ランダムと挑戦のロックはBtnList[]ではこのタイミングで制御しない
            {
                btnList[i].SetLock(false);
            }
            else
            {
                //解禁チェック
                btnList[i].SetLock(!GameSaveData.IsStageUnlock(i));
            }
        }

        //開放戦中
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE)
            && btnList.Length - 1 > GameSaveData.GetStageClearNum()) //ランダム弓道場はCloseをかけない
        {
            // In the single mode the stage at the clear count is the next to challenge, so it is
            // unlocked and gets the VS object, reparented to it at its world X and Y. The bound
            // above keeps the random slot out, so 8 buttons and 3 clears mark button 3.
            btnList[GameSaveData.GetStageClearNum()].SetLock(false);

            vsObj.SetActive(true);
            vsObj.transform.parent = btnList[GameSaveData.GetStageClearNum()].transform;
            vsObj.transform.SetPositionX(btnList[GameSaveData.GetStageClearNum()].transform.position.x);
            vsObj.transform.SetPositionY(btnList[GameSaveData.GetStageClearNum()].transform.position.y);
        }
        else//VSオブジェクトを非表示にする
        {
            vsObj.SetActive(false);
        }

        //ページ番号
        pageNum[0].SetNumber("" + (SingletonCustom<StageListManager>.Instance.GetStageNum() / SHOW_STAGE_NUM_ALL_AT_ONCE + 1), -1.0f, -1.0f);
        // The line above shows the page count as stage count / 6 + 1, so 10 stages give 2 pages;
        // PageSettings then fills in the current page and the arrows.
        PageSettings();
    }

    /** ページスクロール開始. */
    public void ScrollStart()
    {
        // Arrows are hidden while a scroll runs and shown again by PageSettings through the scroll
        // complete callback.
        for (int i = 0; i < pageArrow.Length; ++i)
        {
            pageArrow[i].SetActive(false);
        }
    }

    /** ページ制御. */
    public void PageSettings()
    {
        // The anchor number is the zero-based page, shown one-based.
        pageNum[1].SetNumber("" + (scrollManager.GetNowAnchorNo() + 1), -1.0f, -1.0f);

        // The left arrow shows except on the first page and the right arrow except on the last,
        // stage count / 6. With 10 stages the anchors are 0 and 1, so anchor 1 hides the right
        // arrow.
        pageArrow[0].SetActive(!(scrollManager.GetNowAnchorNo() == 0));
        pageArrow[1].SetActive(!(scrollManager.GetNowAnchorNo() == SingletonCustom<StageListManager>.Instance.GetStageNum() / SHOW_STAGE_NUM_ALL_AT_ONCE));
    }

    /* フレーム表示設定. */
    private void SettingFrame(bool _random = false)
    {
        // Reparenting with zero local position and unit scale centers the frame on the selected
        // button and makes it move with that button while scrolling.
        selectFrame.parent = btnList[GameSaveData.GetSelectStageNo()].transform;
        selectFrame.SetLocalPosition(0.0f, 0.0f, 0.0f);
        selectFrame.SetLocalScale(1.0f, 1.0f, 1.0f);
    }

    /** ステージサムネ選択. */
    public void ClickStageSelect(int _no)
    {
        if (false == IsActive())
        {
            return;
        }

        //スクロール中
        if (scrollManager.IsButtonInvalid())
        {
            return;
        }

        //ロック中
        if (_no == GameSaveData.GetSelectStageNo() && btnList[_no].IsLock())
        {

            // Reached only on a tap of a locked stage that is already selected, and the message
            // depends on the mode. A first tap on a locked button falls through and selects it.
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))//開放戦
            {
                SingletonCustom<DM>.Instance.OpenDialog
                    (DM.PARAM_LIST.DIALOG_TEXT, "ひとつ前の弓道場で" + Environment.NewLine + "勝利すると対決できます");
            }
            else//勝ち抜きモード
            {
                SingletonCustom<DM>.Instance.OpenDialog
                    (DM.PARAM_LIST.DIALOG_TEXT, "勝ち抜きモードで勝利すると" + Environment.NewLine + "弓道場が開放されます");
            }

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            return;
        }

        //選択ステージ番号をセットしてフレームの位置変更
        if (_no <= SingletonCustom<StageListManager>.Instance.GetStageNum())
        {
            // Indexes above the stage count are ignored, while the random slot, equal to the stage
            // count, can be selected.
            GameSaveData.SetSelectStageNo(_no, true);
            SettingFrame();
        }
        else
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /** ページ矢印. */
    public void ClickPageArrow(int _no)
    {
        if (false == IsActive())
        {
            return;
        }

        // Index 0 is the left arrow and goes back a page, and any other index goes forward.
        // PageSettings hides the arrow that would step past either end.
        if (0 == _no)
        {
            scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() - 1);
        }
        else
        {
            scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() + 1);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /** 試合開始. */
    public void ClickDecision()
    {
        if (false == IsActive())
        {
            return;
        }

        //ランダム弓道場
        if (GameSaveData.GetSelectStageNo() == SingletonCustom<StageListManager>.Instance.GetStageNum())
        {
            // Integer Random.Range excludes its upper bound, so draws cover stages 0 to count - 1
            // and never the random slot itself; locked stages are drawn again.
            int _randomStageNo = UnityEngine.Random.Range(0, SingletonCustom<StageListManager>.Instance.GetStageNum());

            // ロック状態なら再抽選
            while (btnList[_randomStageNo].IsLock())
            {
                _randomStageNo = UnityEngine.Random.Range(0, SingletonCustom<StageListManager>.Instance.GetStageNum());
            }

            // The drawn stage replaces the random slot as the selected stage before any scene
            // change.
            GameSaveData.SetSelectStageNo(_randomStageNo, true);
        }
        //ロック中の開放戦は試合開始不可
        else if (btnList[GameSaveData.GetSelectStageNo()].IsLock())
        {
            // A locked stage other than the random slot only shows a mode-specific message and
            // stays on this screen.
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))//開放戦
            {
                SingletonCustom<DM>.Instance.OpenDialog
                    (DM.PARAM_LIST.DIALOG_TEXT, "開放されていない弓道場が" + Environment.NewLine + "選択されています" + Environment.NewLine + "ひとつ前の弓道場で" + Environment.NewLine + "勝利すると対決できます");
            }
            else//勝ち抜きモード
            {
                SingletonCustom<DM>.Instance.OpenDialog
                    (DM.PARAM_LIST.DIALOG_TEXT, "開放されていない弓道場が" + Environment.NewLine + "選択されています" + Environment.NewLine + "勝ち抜きモードで勝利すると" + Environment.NewLine + "弓道場が開放されます");
            }

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

            return;
        }

        //開放戦
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE)
            && GameSaveData.GetSelectStageNo() == GameSaveData.GetStageClearNum())
        {
            // An open battle starts only in the single mode when the selected stage is the one at
            // the clear count, the stage carrying the VS object.
            StartStageOpneBattle();
        }
        else
        {
            //SceneChange
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SELECT);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /** 開放戦用のBall設定 */
    public void StartStageOpneBattle()
    {
        //3戦
        GameSaveData.SetPlayShotNum(2);

        //プレイヤーとCPUの数はそれぞれ１
        if (GameSaveData.IsSinglePlay())
        {
            GameSaveData.SetSelectBallNo(GameSaveData.GetSelectBallNo(), GameSaveData.RACKET_COLOR_TYPE.COLOR_0, -1, true);
        }
        // The battle is set to two members, one of them a player.
        GameSaveData.SetMemberNum(2, true);
        GameSaveData.SetPlayerNum(1, true);
        GameSaveData.SetPlayDistanceNum(1);

        //開放戦フラグを立てて開始
        GameSaveData.SetStageOpenBattleFlag(true, true);
        // The stage's opponent ball is stored under index 1. AI strength is looked up by stage
        // index, so the strength table needs an entry for each stage that can reach here.
        GameSaveData.SetSelectBallNo(SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetLaneOpenBallCpuBallNo(), GameSaveData.RACKET_COLOR_TYPE.COLOR_0, 1, true);

        //対戦相手の思考設定
        GameSaveData.SetAiTacticsType(GameDataParams.AiTacticsType.BALANCE, true);
        GameSaveData.SetAiStrength(GameDataParams.stageOpneBattleAiStrength[GameSaveData.GetSelectStageNo()], true);

        //SceneChange
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BALL_SELECT);
    }

    /** 試合開始用コールバック. */
    private void StartCallBack()
    {
        //SceneChange
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
    }

    /** 戻る. */
    public void ClickReturn()
    {
        if (false == IsActive())
        {
            return;
        }

        // Leaving goes to the title scene; LayerEnd uses the same target when the layer is closed
        // from outside.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /** タイトルへ. */
    private void ReturnScene()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
    }

    /** Awake処理. */
    void Awake()
    {
        // The debug window reports its button presses through this callback.
        debugWindow.debugButtonCallBack = DebugCallBack;
    }

    /** デバッグ遷移処理. */
    public void DebugCallBack(int _no)
    {
        if (false == IsActive())
        {
            return;
        }

        switch (_no)
        {
            case 0:
               debugWindow.DebugOpen(0, true);
                break;
            case 1:
               debugWindow.DebugOpen(0);
                break;
            case 2:
                // Debug shortcut: marks each stage below the stage count unlocked and sets the
                // clear count to the stage count. It then reloads the current scene so this screen
                // rebuilds with the new data.
                for (int i = 0; i < SingletonCustom<StageListManager>.Instance.GetStageNum(); i++)
                {
                    GameSaveData.SetStageUnlock(i, true, true);
                }

                GameSaveData.SetStageClearNum(SingletonCustom<StageListManager>.Instance.GetStageNum(), true);

                // SceneChange
                SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene());

                break;
        }
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    /** レイヤー開く. */
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    private bool IsActive()
    {
        // Beyond being the top layer, input is also blocked while a native ad is shown.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd && AdManager.Instance.IsShowNativeAd() == false;
    }
}
