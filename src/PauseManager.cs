/*
 * Builds and runs the pause panel for single and multi modes. Open resets the time scale,
 * registers LayerEnd as the current layer's close callback and sets the game pause flag. On the
 * first open it lays out one ScoreBoard per member; on every open it refreshes their data and
 * shows pauseObj. Each button handler first checks IsActive, which is true only while this panel's
 * LayerEnd is the current close callback, so input arriving while another layer is on top is
 * ignored. ClosePause hides the panel, reports the close to SceneManager and clears the pause
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PauseManager : SingletonCustom<PauseManager> {

    public enum RESULT_TYPE {
        SINGLE = 0,
        BATTLE_CPU,
        MULTI,
        NETWORK,
    }

    //見出し
    [SerializeField, Header("見題")]
    private Transform headling;

    [SerializeField, Header("サウンドマネージャー")]
    private SoundManager soundManager = null; //サウンドスクリプト
    [SerializeField, Header("ポーズオブジェクト")]
    private GameObject pauseObj = null; //ポーズオブジェクト
    /// <summary>
    /// Holds one board per member, filled once by InitSingle or InitMulti; UpdateScoreBoard pairs
    /// board i with ScoreManager's score data i.
    /// </summary>
    private List<ScoreBoard> scoreBoardList = new List<ScoreBoard>();

    /// <summary>
    /// Makes the layout run only once, because the relative y shifts in InitSingle and InitMulti
    /// would otherwise move the anchor and heading again on every open.
    /// </summary>
    private bool isSettingPos = false;
    /// <summary>
    /// Added to the anchor's y: [0] when there is one member, [1] when there are more.
    /// </summary>
    private float[] singleScoreBoardAnchorOffset = new float[] { 74.36f, 65.66f };
    /// <summary>
    /// Further y shift applied to the anchor when ShotNum equals the maximum shot count.
    /// </summary>
    private float maxShotScoreBoardAnchorOffset = -70f;
    /// <summary>
    /// Vertical spacing between stacked single-mode boards: [0] at the maximum shot count, [1]
    /// otherwise.
    /// </summary>
    private float[] singleScoreBoardOffset = new float[] { 220, 260 };
    /// <summary>
    /// Board scales in the same order as the spacing above: [0] at the maximum shot count, [1]
    /// otherwise.
    /// </summary>
    private float[] singleScoreBoardScale = new float[] { 0.61f, 0.86f };
    private float multiScoreBoardOffset = 146f;
    private float[] multiScoreBoardScale = new float[] { 0.5f, 0.65f };
    [SerializeField, Header("スコアボードアンカー")]
    private Transform scoreBoardAnchor = null;
    
    [SerializeField, Header("ハイスコアアンカーリスト")]
    private GameObject[] highScoreAnchorList = null;
    [SerializeField, Header("ハイスコアリスト")]
    private TextMeshPro[] highScoreList = null;
    [SerializeField, Header("設定テキストリスト")]
    private TextMeshPro[] settingTextList = null;

    private ResultScoreBoardFull multiScoreBoardFull;

    /// <summary>
    /// SceneManager calls this when the layer closes; any close type leads to ClosePause.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ClosePause();
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    private bool IsActive()
    {
        // Delegates compare by method and target, so a new delegate for LayerEnd on this instance
        // equals the registered one; this is true only while LayerEnd is the current callback.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    //スコアの情報をセットする
    public void UpdateScoreBoard()
    {
        for (int i = 0; i < scoreBoardList.Count; i++)
        {
            // Board i receives score data i and the current shot count.
            scoreBoardList[i].SetData(SingletonCustom<ScoreManager>.Instance.GetScoreData(i), SingletonCustom<MainGameManager>.Instance.ShotNum);
        }

        if (multiScoreBoardFull != null)
        {
            multiScoreBoardFull.UpdateScore();
        }
    }

    public void Open()
    {
        // Restores normal speed on open; fixedDeltaTime follows timeScale, giving 0.02 at scale 1.
        Time.timeScale = 1;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        OpenLayer();
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);

        if (isSettingPos == false)
        {
            // Modes other than single and multi get no layout, which leaves scoreBoardList empty.
            switch (GameSaveData.GetSelectGameMode())
            {
                case GameSaveData.MainGameMode.SINGLE: InitSingle(); break;
                case GameSaveData.MainGameMode.MULTI: InitMulti(); break;
            }

            isSettingPos = true;
        }


        // Score data is refreshed on every open, unlike the layout.
        UpdateScoreBoard();

        pauseObj.SetActive(true);
    }

    private void InitSingle()
    {
        // Boards and anchor shifts are created only while the list is empty, so a repeat call
        // skips them.
        if (scoreBoardList.Count == 0)
        {
            var path = string.Empty;

            //スコアボードの位置を変える
            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum == 1)
            {
                scoreBoardAnchor.AddLocalPositionY(singleScoreBoardAnchorOffset[0]);
            }
            else
            {
                scoreBoardAnchor.AddLocalPositionY(singleScoreBoardAnchorOffset[1]);
            }

            // At the maximum shot count both shifts apply. With one member, for example, the
            // anchor moves by 74.36 - 70 = 4.36.
            if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
            {
                scoreBoardAnchor.AddLocalPositionY(maxShotScoreBoardAnchorOffset);
            }

            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum ; i++)
            {
                //最大射数のときは全表示用スコアボードを使う
                if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
                {
                    // The maximum shot count uses the full board; otherwise the regular board is
                    // used and the heading goes to y 500.
                    path = "ScoreBoardFull";
                }
                else
                {
                    path = "ScoreBoard";
                    headling.SetLocalPositionY(500f);
                }

                scoreBoardList.Add((Instantiate(Resources.Load("UI/ScoreBoard/" + path),scoreBoardAnchor.position, Quaternion.identity, scoreBoardAnchor) as GameObject).GetComponent<ScoreBoard>());
                // MemberOlder[i] chooses which player board i shows.
                scoreBoardList[i].Init(SingletonCustom<MainGameManager>.Instance.ShotNum, SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i], SingletonCustom<MainGameManager>.Instance.ShotNum, false);
            }
        }

        //引数には、現在のプレイヤー数を渡す
        if (SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2)
        {
            // Boards stack downward from a start centered on the anchor. With 3 members at the
            // maximum shot count, start y = 220 * 2 * 0.5 = 220, so boards sit at 220, 0 and -220.
            Vector3 pos = CalcManager.mVector3Zero;

            if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
            {
                pos.y = singleScoreBoardOffset[0] * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f;
            }
            else
            {
                pos.y = singleScoreBoardOffset[1] * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f;
            }

            for (int i = 0; i < scoreBoardList.Count; i++)
            {
                // Single layout uses show type 1, while InitMulti uses 0.
                scoreBoardList[i].ChangeShowType(1);
                scoreBoardList[i].transform.position = scoreBoardAnchor.position + pos;

                if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
                {
                    pos.y -= singleScoreBoardOffset[0];

                    scoreBoardList[i].transform.SetLocalScale(singleScoreBoardScale[0], singleScoreBoardScale[0]);
                }
                else
                {
                    pos.y -= singleScoreBoardOffset[1];

                    scoreBoardList[i].transform.SetLocalScale(singleScoreBoardScale[1], singleScoreBoardScale[1]);
                }
            }
        }
        else
        {
            // A lone board shrinks to 0.61 only when ShotNum equals GetPlayShotNum(2); otherwise
            // it keeps a scale of 1.
            scoreBoardList[0].transform.SetLocalScale(SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetPlayShotNum(2) ? singleScoreBoardScale[0] : 1f, SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetPlayShotNum(2) ? singleScoreBoardScale[0] : 1f);

        }

        // Exactly one high-score anchor is active: [0] for one member, [1] for more. Both show the
        // saved record for the current distance and shot count.
        highScoreAnchorList[0].SetActive(SingletonCustom<MainPlayerManager>.Instance.MemberNum == 1);
        if (highScoreAnchorList[0].activeSelf)
        {
            highScoreList[0].text = GameSaveData.GetRecordScore(SingletonCustom<MainStageManager>.Instance.DistanceType, SingletonCustom<MainGameManager>.Instance.ShotNum).ToString();
            // The label is the far or near text, chosen by DistanceType, followed by the shot
            // count and the 射 suffix.
            var _nowDist = SingletonCustom<MainStageManager>.Instance.DistanceType == GameDataParams.DistanceType.FAR ? "遠的" : "近的";
            settingTextList[0].text = _nowDist + " " + SingletonCustom<MainGameManager>.Instance.ShotNum.ToString() + "射";
        }

        highScoreAnchorList[1].SetActive(SingletonCustom<MainPlayerManager>.Instance.MemberNum != 1);
        if (highScoreAnchorList[1].activeSelf)
        {
            highScoreList[1].text = GameSaveData.GetRecordScore(SingletonCustom<MainStageManager>.Instance.DistanceType, SingletonCustom<MainGameManager>.Instance.ShotNum).ToString();
            var _nowDist = SingletonCustom<MainStageManager>.Instance.DistanceType == GameDataParams.DistanceType.FAR ? "遠的" : "近的";
            settingTextList[1].text = _nowDist + " " + SingletonCustom<MainGameManager>.Instance.ShotNum.ToString() + "射";
        }
    }

    private void InitMulti()
    {
        Debug.Log("対戦モード ; 初期化");
        // Moves the heading on every call; Open runs this only once because of isSettingPos.
        headling.AddLocalPositionY(38.6f);

        //敵味方ごとに引数用箱を用意
        Vector3 pos;
        pos = CalcManager.mVector3Zero;
        // With 4 members, start y = 146 * 3 * 0.5 = 219, so boards sit at 219, 73, -73 and -219.
        pos.y = multiScoreBoardOffset * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f;

        if (scoreBoardList.Count == 0)
        {
            //引数には、現在のプレイヤー数を渡す
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                scoreBoardList.Add((Instantiate(Resources.Load("UI/ScoreBoard/ScoreBoard"), scoreBoardAnchor.position, Quaternion.identity, scoreBoardAnchor) as GameObject).GetComponent<ScoreBoard>());
                scoreBoardList[i].Init(SingletonCustom<MainGameManager>.Instance.ShotNum, SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i], SingletonCustom<MainGameManager>.Instance.ShotNum, false);
            }
        }

        // Position, show type and scale are set on every call, while boards are created only once.
        for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
        {
            scoreBoardList[i].transform.position = scoreBoardAnchor.position + pos;
            scoreBoardList[i].ChangeShowType(0);

            pos.y -= multiScoreBoardOffset;

            // Scale is 0.5 at the maximum shot count and 0.65 otherwise.
            if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
            {
                scoreBoardList[i].transform.SetLocalScale(multiScoreBoardScale[0], multiScoreBoardScale[0]);
            }
            else
            {
                scoreBoardList[i].transform.SetLocalScale(multiScoreBoardScale[1], multiScoreBoardScale[1]);
            }
        }
    }

    public void ClickSoundButton()
    {
        // Ignores the click unless this panel is the current layer.
        if(IsActive() == false)
        {
            return;
        }

        soundManager.ClickConfigBtn();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }


    public void ClickHelpButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        SingletonCustom<Scene_Help>.Instance.ShowHelp();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickLaneSelectButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        string _dialogy_txt = "現在のゲームを終了して" + System.Environment.NewLine + "弓道場選択に戻りますか？";
        // The yes action moves to stage select and the no action is empty.
        SingletonCustom<DM>.Instance.OpenDialog(new object[] 
        {
                DM.PARAM_LIST.DIALOG_TEXT,_dialogy_txt,
                DM.PARAM_LIST.CALL_BACK,DM.List(new System.Action(() => { SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT); }),new System.Action(() => {})),
                DM.PARAM_LIST.BUTTON_TEXT,DM.List(new string[] {"はい","いいえ"})
        });
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickBowSelectButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        string _dialogy_txt = "現在のゲームを終了して" + System.Environment.NewLine + "弓矢選択に戻りますか？";
        SingletonCustom<DM>.Instance.OpenDialog(new object[]
        {
                DM.PARAM_LIST.DIALOG_TEXT,_dialogy_txt,
                DM.PARAM_LIST.CALL_BACK,DM.List(new System.Action(() => { SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BALL_SELECT, LoadingManager.FADE_TYPE.OUT); }),new System.Action(() => {})),
                DM.PARAM_LIST.BUTTON_TEXT,DM.List(new string[] {"はい","いいえ"})
        });
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickCloseButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        ClosePause();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClosePause()
    {
        // Ignored unless this panel is the current layer, so neither LayerEnd nor the close button
        // can close some other layer.
        if (IsActive() == false)
        {
            return;
        }

        pauseObj.SetActive(false);

        SingletonCustom<SceneManager>.Instance.CloseComplete();

        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    public void ClickRetryButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        string _dialogy_txt = "現在のゲームを終了して" + System.Environment.NewLine + "はじめからやり直しますか？";
        SingletonCustom<DM>.Instance.OpenDialog(new object[]
        {
                DM.PARAM_LIST.DIALOG_TEXT,_dialogy_txt,
                DM.PARAM_LIST.CALL_BACK,DM.List(new System.Action(() => { SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT); }),new System.Action(() => {})),
                DM.PARAM_LIST.BUTTON_TEXT,DM.List(new string[] {"はい","いいえ"})
        });
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickTitleButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        string _dialogy_txt = "現在のゲームを終了して" + System.Environment.NewLine + "タイトルに戻りますか？";
        SingletonCustom<DM>.Instance.OpenDialog(new object[]
        {
                DM.PARAM_LIST.DIALOG_TEXT,_dialogy_txt,
                DM.PARAM_LIST.CALL_BACK,DM.List(new System.Action(() => { SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT); }),new System.Action(() => {})),
                DM.PARAM_LIST.BUTTON_TEXT,DM.List(new string[] {"はい","いいえ"})
        });
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

    }

    public bool IsShow()
    {
        // Reports visibility only; IsActive is what checks for the top layer.
        return pauseObj.activeSelf;
    }
}
