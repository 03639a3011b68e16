/*
 * Builds the result screen shown after a round and picks one of four layouts from the saved game
 * mode. A lone player sees their score, record and points. A player against the CPU sees compared
 * boards. Local or real-time play gets a rank list that can be swapped for score boards. A
 * networked match gets both players' profile frames. Open must be called first: it registers this
 * screen's close callback with the scene manager, and every button handler later checks that this
 * callback is still current and that the half-second click lockout, counted down in Update, has
 * run out. Timed effects run as coroutines started through DelayCallMethod.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using ExitGames.Client.Photon;

public class ResultManager : MonoBehaviour
{
    /// <summary>
    /// 共通ボタンアンカー
    /// </summary>
    [SerializeField, Header("共通ボタンアンカー")] GameObject commonbtnAnchor;
    /// <summary>
    /// 戻るボタン
    /// </summary>
    [SerializeField, Header("戻るボタン")] GameObject rtnButton;
    /// <summary>
    /// タイトル
    /// </summary>
    [SerializeField, Header("タイトル")] GameObject titleButton;
    /// <summary>
    /// リトライ
    /// </summary>
    [SerializeField, Header("リトライ")] GameObject retryButton;
    /// <summary>
    /// 弓矢セレクト
    /// </summary>
    [SerializeField, Header("弓矢セレクト")] GameObject laneSelectButton;
    /// <summary>
    /// 弓道場セレクト
    /// </summary>
    [SerializeField, Header("弓道場セレクト")] GameObject stageSelectButton;
    /// <summary>
    /// シェアボタンアンカー
    /// </summary>
    [SerializeField, Header("シェアボタンアンカー")] Transform shareBtnAnchor;
    /// <summary>
    /// 結果発表タイトル
    /// </summary>
    [SerializeField, Header("結果発表タイトル")] Transform captionTitle;
    /// <summary>
    /// スコアボードアンカー
    /// </summary>
    [SerializeField, Header("スコアボードアンカー")] Transform scoreBoardAnchor;
    /// <summary>
    /// 記録更新マーク
    /// </summary>
    [SerializeField, Header("記録更新マーク")] tk2dSprite spNewRecordMark;
    /// <summary>
    /// 記録更新時エフェクトルート
    /// </summary>
    [SerializeField, Header("記録更新時エフェクトルート")] GameObject objRecordEffectRoot;


    /// <summary>
    /// 一人用スコアアンカー
    /// </summary>
    [SerializeField, Header("一人用スコアアンカー")] GameObject singleScoreAnchor;
    /// <summary>
    /// 一人用スコア
    /// </summary>
    [SerializeField, Header("一人用スコア")] NumberSpriteManager singleScore;
    /// <summary>
    /// ハイスコアアンカーリスト
    /// </summary>
    [SerializeField, Header("ハイスコアアンカーリスト")] GameObject[] highScoreAnchorList;
    /// <summary>
    /// ハイスコアリスト
    /// </summary>
    [SerializeField, Header("ハイスコアリスト")] TextMeshPro[] highScoreList;
    /// <summary>
    /// 設定テキストリスト
    /// </summary>
    [SerializeField, Header("設定テキストリスト")] TextMeshPro[] settingTextList;
    /// <summary>
    /// 一人用獲得ポイントアンカー
    /// </summary>
    [SerializeField, Header("一人用獲得ポイントアンカー")] GameObject getPointAnchor;
    /// <summary>
    /// 一人用獲得ポイント
    /// </summary>
    [SerializeField, Header("一人用獲得ポイント")] NumberSpriteManager textGetPoint;
    /// <summary>
    /// 練習モードエフェクトアンカー
    /// </summary>
    [SerializeField, Header("練習モードエフェクトアンカー")] Transform singleEffectAnchor;
    /// <summary>
    /// １人用リザルト
    /// </summary>
    [SerializeField, Header("１人用リザルト")] GameObject singleResultObj;


    /// <summary>
    /// 対戦情報背景
    /// </summary>
    [SerializeField, Header("対戦情報背景")] tk2dSlicedController[] multiDataBack;
    /// <summary>
    /// 対戦情報アンカー
    /// </summary>
    [SerializeField, Header("対戦情報アンカー")] GameObject[] multiDataAnchor;
    /// <summary>
    /// 対戦情報生成アンカー
    /// </summary>
    [SerializeField, Header("対戦情報生成アンカー")] Transform[] multiDataCreateAnchor;
    /// <summary>
    /// Rank rows that ShowMultiRankData instantiates, one per member, in sorted order. Entry 0 is
    /// the top row; it and the last entry are read to centre the list and to size its background.
    /// </summary>
    ResultPlayerRank[] multiRank = null;
    /// <summary>
    /// 表示情報変更ボタン
    /// </summary>
    [SerializeField, Header("表示情報変更ボタン")] Transform[] changeShowDataBtn;
    ResultScoreBoardFull multiScoreBoardFull = null;
    /// <summary>
    /// 対戦用リザルト
    /// </summary>
    [SerializeField, Header("対戦用リザルト")] GameObject multiResultObj;


    /// <summary>
    /// 通信対戦スコアボードアンカー
    /// </summary>
    [SerializeField, Header("通信対戦スコアボードアンカー")] Transform netWorkScoreBoardAnchor;
    /// <summary>
    /// 通信対戦リザルトオブジェクト
    /// </summary>
    [SerializeField, Header("通信対戦リザルトオブジェクト")] GameObject networkResultObj;
    /// <summary>
    /// 通信対戦エフェクトアンカー
    /// </summary>
    [SerializeField, Header("通信対戦エフェクトアンカー")] Transform networkEffectAnchor;
    /// <summary>
    /// 通信対戦データ
    /// </summary>
    [SerializeField, Header("通信対戦データ")] NumberSpriteManager[] networkData;


    /// <summary>
    /// Countdown in seconds that gates every button handler. Update lowers it by the frame time,
    /// and clicks are ignored while it is above zero, so nothing can be pressed during the first
    /// 0.5 s. Nothing here resets it, so once it expires the buttons stay usable.
    /// </summary>
    float btnClickInterval = 0.5f;
    /// <summary>
    /// Only element 1 is read, by ShowSingleVsCpu, which adds 100 to the board anchor's local Y. At
    /// the maximum shot count the next field then subtracts 40, for a net shift of 60.
    /// </summary>
    float[] singleScoreBoardAnchorOffset = { 0, 100 };
    float maxShotScoreBoardAnchorOffset = -40;
    /// <summary>
    /// Vertical spacing between stacked CPU-match boards: index 0 at the maximum shot count, index
    /// 1 otherwise. The indices match those of singleScoreBoardScale.
    /// </summary>
    float[] singleScoreBoardOffset = { 220, 240 };
    /// <summary>
    /// In ShowSingle these values multiply a base of 1.5, giving 0.915 or 1.2. ShowSingleVsCpu
    /// applies them directly as each board's local scale.
    /// </summary>
    float[] singleScoreBoardScale = { 0.61f, 0.8f };

    /// <summary>
    /// Sorted and ranked entries for the multi rank list. They are added only inside the
    /// first-build guard, so toggling views never adds duplicates.
    /// </summary>
    List<RankData> multiRankDataList = new List<RankData>();
    /// <summary>
    /// Build-once flags for the two multi views: index 0 is the rank list and index 1 the score
    /// boards. After the first build, a toggle only re-shows the anchor and moves the caption.
    /// </summary>
    bool[] isMultiShowDataCreate = { false, false };
    /// <summary>
    /// Vertical step between rank rows, before the extra spacing added after first-place rows.
    /// </summary>
    float multiRankCreateOffset = 119f;
    /// <summary>
    /// Distance below the active background's top edge at which the caption title is placed.
    /// </summary>
    float multiCaptionTitleOffset = 8.8933f;
    /// <summary>
    /// Height above each multi background's bottom edge at which that view's toggle button is
    /// placed.
    /// </summary>
    float[] changeShowDataBtnOffset = { 79.5f, 79.5f };

    float networkScoreBoardScale = 0.86f;
    /// <summary>
    /// Upward local shift applied to each network user frame after it is spawned at its board's
    /// position.
    /// </summary>
    float networkUserDataOffset = 142f;

    private void OnDisable()
    {
        // CancelInvoke stops only calls scheduled with Invoke. The delayed actions from
        // DelayCallMethod are coroutines and are not cancelled by it.
        CancelInvoke();
    }





    // *************************************************ここからシーンの処理**************************************************************


    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The scene manager calls this when the layer closes. The close type is ignored, and
        // control goes to the same ReturnScene path that the return button uses.
        ReturnScene();
    }

    void OpenLayer()
    {
        // Registers LayerEnd as the current layer's close callback. IsActive compares against this
        // registration, so buttons only work once this has run.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    bool IsActive()
    {
        // Creates a new delegate for LayerEnd and compares it with the current close callback.
        // Delegate equality matches target and method, so the result is true only while this
        // instance's LayerEnd is the callback the scene manager reports; this blocks the buttons
        // while another layer is on top.
        return (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd));
    }

    // *************************************************ここまでシーンの処理**************************************************************





    // *************************************************ここから画面開始処理**************************************************************

    /// <summary>
    /// 開く処理
    /// </summary>
    public void Open()
    {
        // Registration comes before any layout is built so that IsActive already holds for every
        // button the layouts reveal.
        OpenLayer();
        // SINGLE with one member gets the solo layout and SINGLE with more members the CPU match.
        // MULTI and REAL_TIME share the multiplayer layout, and NETWORK has its own. If no mode
        // matches, no layout is shown, but the music below still restarts.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            //一人用なら
            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum == 1)
            {
                ShowSingle();
            }
            //一人VS敵なら
            else
            {
                ShowSingleVsCpu();
            }
        }
        else if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //対戦ならマルチ
            ShowMulti();
        }
        else if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            //通信対戦ならネットワーク
            ShowNetwork();
        }
        else if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
        {
            //リアルタイム対戦ならマルチ
            ShowMulti();
        }
        // The stage's music is stopped and then started again at half the standard BGM volume, so
        // the result screen begins it afresh and quieter than in play.
        SingletonCustom<AudioManager>.Instance.BgmStop(
            SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm(),
            true);
        SingletonCustom<AudioManager>.Instance.BgmPlay(
            SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectStageNo()).GetBgm(),
            true, 0, GameDataParams.BGM_VOLUME * 0.5f, 1);
    }

    /// <summary>
    /// 一人用を表示
    /// </summary>
    void ShowSingle()
    {
        //スコアボード移動
        SingletonCustom<ScoreManager>.Instance.MoveSocreBoard(0, scoreBoardAnchor.position);
        //スケール調整
        float scale = 1.5f;
        // The base scale of 1.5 depends on the shot count: at GetPlayShotNum(2) it becomes 1.5 ×
        // 0.61 = 0.915, at GetPlayShotNum(1) 1.5 × 0.8 = 1.2, and any other count keeps 1.5.
        if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetPlayShotNum(2))
        {
            scale *= singleScoreBoardScale[0];
        }
        else if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetPlayShotNum(1))
        {
            scale *= singleScoreBoardScale[1];
        }
        SingletonCustom<ScoreManager>.Instance.SetScal(0, scale);

        //ビデオコンティニューを何回したか
        GameSaveData.SetVideoContinue(0);

        // Solo timeline: the caption bounces at 0.4 s, the result sound plays at 0.5 s, the review
        // prompt opens at 1.5 s and, on a new record, the record mark bounces at 1.6 s. Each step
        // is its own coroutine, so only the delays set the order.
        DelayCallMethod(delegate ()
        {
            //リザルトSE再生
            SingletonCustom<AudioManager>.Instance.SePlay(
                AudioManager.SE_INDEX.SE_MAIN_GAME_RESULT, false, 0, 1, 1);
        }, 0.5f);

        // Player 0's total drives the number shown, the record comparison and the points awarded
        // below.
        int totalScore = SingletonCustom<ScoreManager>.Instance.GetTotalScore(0);
        //スコア設定
        singleScoreAnchor.SetActive(true);
        singleScore.SetNumber(totalScore.ToString(), -1, -1,
            NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
        //記録更新
        int recordScore = GameSaveData.GetRecordScore(
            SingletonCustom<MainStageManager>.Instance.DistanceType, 
            SingletonCustom<MainGameManager>.Instance.ShotNum);
        // A record needs a total strictly greater than the stored best for this distance type and
        // shot count, so tying it does not count. A new record is saved at once, and recordScore
        // takes the new value so the high score text shows it.
        bool isNewRecord = false;
        if (totalScore > GameSaveData.GetRecordScore(
            SingletonCustom<MainStageManager>.Instance.DistanceType,
            SingletonCustom<MainGameManager>.Instance.ShotNum))
        {
            GameSaveData.SetRecordScore(totalScore,
                SingletonCustom<MainStageManager>.Instance.DistanceType,
                SingletonCustom<MainGameManager>.Instance.ShotNum, true);
            recordScore = totalScore;
            isNewRecord = true;
            // The mark is shrunk to zero so it stays invisible until the delayed tween grows it to
            // 3× and bounces it back to 1×. Without this it would appear at full size before
            // animating.
            spNewRecordMark.transform.SetLocalScale(0, 0, 0);
        }

        //獲得ポイント計算
        int getPoint = (int)(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) * 0.5f);
        //ポイント付与
        GameSaveData.AddHavePoint(getPoint, true);
        // The points awarded are half of player 0's total, truncated by the int cast: a total of
        // 155 gives 77. They are added to the held points before the single area point is set to
        // 0.
        GameSaveData.SetSingleAreaPoint(0);

        // The effect root and the mark both follow the record flag, so whatever state the scene
        // left them in is overwritten either way.
        objRecordEffectRoot.SetActive(isNewRecord);
        spNewRecordMark.gameObject.SetActive(isNewRecord);
        // The caption starts with zero width and height. The call 0.4 s later sets it to 3× and
        // bounces it down to 1× over 0.2 s.
        captionTitle.SetLocalScale(0, 0, 1);
        
        //レビュー
        DelayCallMethod(delegate()
        {
            ReviewDialog.Show();
        }, 1.5f);

        DelayCallMethod(delegate ()
        {
            captionTitle.SetLocalScale(3, 3, 1);
            iTween.ScaleTo(captionTitle.gameObject, iTween.Hash(
                iTween.PARAM_LIST.X, 1.0f,
                iTween.PARAM_LIST.Y, 1.0f,
                iTween.PARAM_LIST.TIME, 0.2f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce));
        }, 0.4f);

        // A fixed local position for the mark in the solo layout; the CPU layout places it at y
        // −194 instead.
        spNewRecordMark.transform.localPosition = new Vector3(
            -232.0f, -167.7f, -5);
        highScoreAnchorList[0].SetActive(true);
        if (highScoreAnchorList[0].activeSelf)
        {
            // Shows the stored best for this distance and shot count, which is the new total when
            // a record was just set.
            highScoreList[0].text = recordScore.ToString();
            // The setting label is one of two fixed strings, chosen by whether the distance type
            // is FAR, followed by a space, the shot count and a suffix.
            string distance = SingletonCustom<MainStageManager>.Instance.DistanceType == 
                GameDataParams.DistanceType.FAR ? "遠的" : "近的";
            settingTextList[0].text = distance + " " 
                + SingletonCustom<MainGameManager>.Instance.ShotNum.ToString() + "射";
        }
        Debug.Log("獲得ポイント設定");
        // Displays the same getPoint value that was just added to the held points.
        textGetPoint.SetNumber(getPoint.ToString(), -1, -1,
            NumberSpriteManager.FONT_TYPE.MAX, NumberSpriteManager.SPRITE_TYPE.MAX);
        if (isNewRecord)
        {
            DelayCallMethod(delegate ()
            {
                spNewRecordMark.transform.SetLocalScale(3, 3, 1);
                iTween.ScaleTo(spNewRecordMark.gameObject, iTween.Hash(
                    iTween.PARAM_LIST.X, 1.0f,
                    iTween.PARAM_LIST.Y, 1.0f,
                    iTween.PARAM_LIST.TIME, 0.7f,
                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce));
            }, 1.6f);
        }

        //位置調整
        shareBtnAnchor.AddLocalPositionX(-19);
        // The solo layout hides the lane select button and moves the share buttons 19 units left,
        // while the CPU and multi layouts move them 47 units right.
        laneSelectButton.gameObject.SetActive(false);

        singleResultObj.SetActive(true);
    }

    /// <summary>
    /// 一人VS敵の結果表示
    /// </summary>
    void ShowSingleVsCpu()
    {
        //獲得ポイントフラグ
        bool isPointDisplay = false;

        //勝敗結果演出
        //引き分け
        if (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) ==
            SingletonCustom<ScoreManager>.Instance.GetTotalScore(1))
        {
            // The outcome compares only players 0 and 1. Equality is tested first, so the
            // following >= branch is reached only when player 0 is strictly ahead. Each outcome
            // spawns its own effect prefab under the effect anchor and plays a matching voice.
            Instantiate(Resources.Load("Effect/Result/DrawEffect"),
                singleEffectAnchor.position, Quaternion.identity, singleEffectAnchor);
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.DRAW, false, 0, 1, 1, 0f, false);
        }
        //勝利
        else if (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) >=
            SingletonCustom<ScoreManager>.Instance.GetTotalScore(1))
        {
            Instantiate(Resources.Load("Effect/Result/WinEffect"),
                singleEffectAnchor.position, Quaternion.identity, singleEffectAnchor);
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.WIN, false, 0, 1, 1, 0f, false);
            // Only a win sets this flag. It decides the shot-count point reward, but only when the
            // stage-open battle flag is off.
            isPointDisplay = true;
        }
        //敗北
        else
        {
            Instantiate(Resources.Load("Effect/Result/LoseEffect"),
                singleEffectAnchor.position, Quaternion.identity, singleEffectAnchor);
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.LOSE, false, 0, 1, 1, 0f, false);
        }

        //スコアボード生成
        List<ScoreBoard> scoreBoardList = new List<ScoreBoard>();
        //枠を下に移動
        scoreBoardAnchor.AddLocalPositionY(singleScoreBoardAnchorOffset[1]);
        //MaxShot時は上に移動
        if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
        {
            // Together with the +100 above, a match at the maximum shot count shifts the anchor by
            // a net +60.
            scoreBoardAnchor.AddLocalPositionY(maxShotScoreBoardAnchorOffset);
        }
        //MaxShotなら生成して更新する点数など設定
        if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
        {
            // At the maximum shot count a full board is instantiated for each member, set up with
            // that member's MemberOlder entry and filled from ScoreManager's data. Other shot
            // counts reuse the boards ScoreManager already holds and move them under the anchor.
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                scoreBoardList.Add((
                    Instantiate(Resources.Load("UI/ScoreBoard/ScoreBoardFull"),
                    scoreBoardAnchor.position, Quaternion.identity, scoreBoardAnchor) as GameObject).GetComponent<ScoreBoard>());
                scoreBoardList[i].Init(SingletonCustom<MainGameManager>.Instance.ShotNum, 
                    SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i], SingletonCustom<MainGameManager>.Instance.ShotNum, true);
                scoreBoardList[i].SetData(
                    SingletonCustom<ScoreManager>.Instance.GetScoreData(
                        i), SingletonCustom<MainGameManager>.Instance.ShotNum, true);
            }
        }
        //MaxShot以外はスコアボードのインスタンス作成済みなので、親を設定して取得
        else
        {
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                SingletonCustom<ScoreManager>.Instance.SetParent(i, scoreBoardAnchor);
                scoreBoardList.Add(SingletonCustom<ScoreManager>.Instance.GetBoard(i));
            }
        }

        //生成位置調整
        Vector3 offset = CalcManager.mVector3Zero;
        if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
        {
            // The starting offset centres the stack on the anchor. With 3 members at a non-maximum
            // count it is 240 × (2 × 0.5) = 240, so the boards land at +240, 0 and −240. With 2
            // members at the maximum count they land at +110 and −110.
            offset.y = singleScoreBoardOffset[0] * ((SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f);
        }
        else
        {
            offset.y = singleScoreBoardOffset[1] * ((SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f);
        }

        //表示タイプ変更
        for (int i = 0; i < scoreBoardList.Count; i++)
        {
            if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
            {
                scoreBoardList[i].ChangeShowType(1);
            }
            else
            {
                scoreBoardList[i].ChangeShowType(1);
            }

            //生成位置調整
            scoreBoardList[i].transform.position = scoreBoardAnchor.position + offset;

            if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
            {
                offset.y -= singleScoreBoardOffset[0];
                scoreBoardList[i].transform.SetLocalScale(
                    singleScoreBoardScale[0], singleScoreBoardScale[0], 1);
            }
            else
            {
                offset.y -= singleScoreBoardOffset[1];
                scoreBoardList[i].transform.SetLocalScale(
                    singleScoreBoardScale[1], singleScoreBoardScale[1], 1);
            }
        }

        // The solo score and point panels are hidden because this layout shows boards instead.
        singleScoreAnchor.SetActive(false);
        getPointAnchor.SetActive(false);

        // Uses the same strict record rule as the solo layout, still based on player 0 only. The
        // result goes to the second high score slot and setting label.
        int recordScore = GameSaveData.GetRecordScore(
            SingletonCustom<MainStageManager>.Instance.DistanceType,
            SingletonCustom<MainGameManager>.Instance.ShotNum);
        //記録更新フラグ
        bool isNewRecord = false;
        //記録更新
        if (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) >
            recordScore)
        {
            recordScore = SingletonCustom<ScoreManager>.Instance.GetTotalScore(0);
            GameSaveData.SetRecordScore(recordScore,
                SingletonCustom<MainStageManager>.Instance.DistanceType,
                SingletonCustom<MainGameManager>.Instance.ShotNum, true);
            isNewRecord = true;
            spNewRecordMark.transform.SetLocalScale(0, 0, 0);
        }

        objRecordEffectRoot.SetActive(isNewRecord);
        spNewRecordMark.gameObject.SetActive(isNewRecord);

        // The mark sits lower here than in the solo layout to match the board placement above.
        spNewRecordMark.transform.localPosition = new Vector3(
            -232.0f, -194.0f, -5);
        highScoreAnchorList[1].SetActive(true);
        highScoreList[1].text = recordScore.ToString();
        string distance = SingletonCustom<MainStageManager>.Instance.DistanceType == 
            GameDataParams.DistanceType.FAR ? "遠的" : "近的";
        settingTextList[1].text = distance + " " 
            + SingletonCustom<MainGameManager>.Instance.ShotNum.ToString() + "射";

        if (isNewRecord)
        {
            DelayCallMethod(delegate ()
            {
                spNewRecordMark.transform.SetLocalScale(3, 3, 1);
                iTween.ScaleTo(spNewRecordMark.gameObject, iTween.Hash(
                    iTween.PARAM_LIST.X, 1.0f,
                    iTween.PARAM_LIST.Y, 1.0f,
                    iTween.PARAM_LIST.TIME, 0.7f,
                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce));
            }, 1.6f);
        }

        shareBtnAnchor.AddLocalPositionX(47.0f);

        // When the stage-open battle flag is set, only a strict win does anything: it unlocks
        // progress, and the shot-count point reward is skipped. A draw or loss under the flag
        // changes nothing here. Without the flag, a win earns the shot-count reward instead.
        if (GameSaveData.IsStageOpenBattleFlag())
        {
            //勝利時は次の弓道場を開放する
            if (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) >
                    SingletonCustom<ScoreManager>.Instance.GetTotalScore(1))
            {
                //新規開放なら1000pt
                if (GameSaveData.GetStageClearNum() == GameSaveData.GetSelectStageNo())
                {
                    // The stage counts as newly opened only when the cleared count equals the
                    // selected stage number. In that case 1000 points are added, and OpenDialog
                    // receives the stage's name text with OpenStageDialogCallBack as its callback.
                    GameSaveData.AddHavePoint(1000, true);
                    SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT,
                        "弓道場「" + SingletonCustom<StageListManager>.Instance.GetStageData(
                            GameSaveData.GetSelectStageNo()).GetNameText() + "」が" +
                            Environment.NewLine + "開放されました",
                        DM.PARAM_LIST.POS_Y_L, 74f,
                        DM.PARAM_LIST.CALL_BACK, DM.List(OpenStageDialogCallBack));
                }

                //次のステージを開放
                GameSaveData.SetStageUnlock(GameSaveData.GetSelectStageNo(), true, true);
                // The cleared count only grows. With 2 cleared and stage 2 selected it becomes 3;
                // with stage 1 selected, max(2, 2) keeps it at 2.
                GameSaveData.SetStageClearNum(Mathf.Max(GameSaveData.GetStageClearNum(), GameSaveData.GetSelectStageNo() + 1), true);
                //押せないように
                laneSelectButton.SetActive(false);
                // After a win under the flag, the lane select and retry buttons are hidden and
                // stage select is shown.
                retryButton.SetActive(false);
                stageSelectButton.SetActive(true);
            }
        }
        //勝利時はポイント獲得
        else if (isPointDisplay)
        {
            //獲得ポイント設定
            int pointNum = 0;
            // Reward by shot count: 2 shots give 30, 4 give 50 and 8 give 100. Any other count
            // gives 0, which is still added and still played through the effect after 1 s.
            switch (SingletonCustom<MainGameManager>.Instance.ShotNum)
            {
                case 2:
                    pointNum = 30;
                    break;

                case 4:
                    pointNum = 50;
                    break;

                case 8:
                    pointNum = 100;
                    break;

                default:
                    break;
            }

            //獲得
            GameSaveData.AddHavePoint(pointNum, true);
            //演出
            StartCoroutine(DelayPointGetView(pointNum, 1.0f));
        }

        //リザルト表示
        singleResultObj.SetActive(true);
    }

    public void OpenStageDialogCallBack()
    {
        // Called when the stage-open dialog is closed. It plays the point effect for the 1000
        // points that were already added before the dialog opened.
        SingletonCustom<PointGetProduction>.Instance.Play(1000, false, null, 0, true);
    }

    /// <summary>
    /// ポイント獲得演出
    /// </summary>
    /// <param name="_point">ポイント</param>
    /// <param name="_delay">ディレイ</param>
    /// <returns></returns>
    IEnumerator DelayPointGetView(int _point, float _delay)
    {
        // Waits the given delay before playing the point effect. The points themselves were added
        // before this coroutine started, so the effect is display only.
        yield return new WaitForSeconds(_delay);
        //獲得演出を再生
        SingletonCustom<PointGetProduction>.Instance.Play(_point, false,
            null, 0, true);
    }

    /// <summary>
    /// マルチを表示
    /// </summary>
    void ShowMulti()
    {
        //音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BATTLE_RESULT, false, 0, 1, 1);

        //順位データを作る
        ShowMultiRankData();

        //位置調整
        shareBtnAnchor.AddLocalPositionX(47.0f);

        // The rank view is shown first. ClickChangeShowData swaps between it and the score boards.
        multiResultObj.SetActive(true);
    }

    /// <summary>
    /// マルチランク表示
    /// </summary>
    void ShowMultiRankData()
    {
        // Everything inside the guard runs once. Later calls from the toggle only re-place the
        // caption and re-activate the rank anchor.
        if (!isMultiShowDataCreate[0])
        {
            //ランク生成
            multiRank = new ResultPlayerRank[SingletonCustom<MainPlayerManager>.Instance.MemberNum];
            //データ格納
            for (int i = SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1; i >= 0; i--)
            {
                // Members are added in reverse index order with placeholder rank 0. List.Sort is
                // not stable, so players with equal scores can end up in either order.
                multiRankDataList.Add(new RankData(0,
                    SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i],
                    SingletonCustom<ScoreManager>.Instance.GetTotalScore(i)));
            }
            //順番に並び変える
            multiRankDataList.Sort((RankData a, RankData b) => { return b.score - a.score; });
            //ランク計算
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                //先頭は1位
                if (i == 0)
                {
                    // Ranks are zero-based competition ranks: scores 90, 80, 80, 70 get 0, 1, 1,
                    // 3. A tie copies the previous rank, and the next different score takes its
                    // own index. Entries are replaced whole because RankData is a struct and the
                    // list indexer returns a copy.
                    multiRankDataList[i] = new RankData(0, multiRankDataList[i].playerNo, multiRankDataList[i].score);
                }
                //同じ得点なら前のデータのランクを代入
                else if (multiRankDataList[i].score == multiRankDataList[i - 1].score)
                {
                    multiRankDataList[i] = new RankData(multiRankDataList[i - 1].rank, multiRankDataList[i].playerNo, multiRankDataList[i].score);
                }
                //違うなら順位を計算し代入
                else
                {
                    multiRankDataList[i] = new RankData(i, multiRankDataList[i].playerNo, multiRankDataList[i].score);
                }
            }
            //ランクデータを順番に生成して表示
            float offset = 0.0f;
            for (int i = 0; i < multiRank.Length; i++)
            {
                //生成
                multiRank[i] = (Instantiate(Resources.Load("UI/Result/ResultPlayerRank"),
                    multiDataCreateAnchor[0].position, Quaternion.identity, multiDataCreateAnchor[0]) as GameObject).GetComponent<ResultPlayerRank>();
                // Each row is spawned under creation anchor 0, initialised with its rank, player
                // and score, and then placed at y = −(i × 119 + offset).
                multiRank[i].Init(multiRankDataList[i].rank, multiRankDataList[i].playerNo, multiRankDataList[i].score);

                //先頭じゃなかったら
                if (i != 0)
                {
                    //前が１位なら間隔を調整
                    if (multiRankDataList[i - 1].rank == 0)
                    {
                        // A row after a first-place row gets extra room equal to half-height 0
                        // minus half-height 1. It gets this twice when it is itself first place,
                        // so a run of tied winners keeps pushing later rows down. With no
                        // first-place gaps, rows sit at 0, −119 and −238.
                        offset += multiRank[i].GetHeightHalf(0) - 
                            multiRank[i].GetHeightHalf(1);
                        if (multiRankDataList[i].rank == 0)
                        {
                            offset += multiRank[i].GetHeightHalf(0) - 
                                multiRank[i].GetHeightHalf(1);
                        }
                    }
                }
                //位置調整
                multiRank[i].transform.SetLocalPositionY(
                    -((i * multiRankCreateOffset) + offset));
            }
            //表示位置調整
            multiDataCreateAnchor[0].AddLocalPositionY(
                (multiRank[0].transform.localPosition.y -
                multiRank[multiRank.Length - 1].transform.localPosition.y) * 0.5f);
            //枠を生成位置の大きさで調整
            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum > 2)
            {
                // The creation anchor was just raised by half the span from the first to the last
                // row, centring the list: rows at 0, −119 and −238 move up 119. With more than two
                // members, the background also grows by the span from the second to the last row,
                // here −119 − (−238) = 119.
                multiDataBack[0].DimensionsY += multiRank[1].transform.localPosition.y -
                    multiRank[multiRank.Length - 1].transform.localPosition.y;
            }
            //表示切り替えボタン位置調整
            changeShowDataBtn[0].SetPositionY(multiDataBack[0].transform.position.y -
                (multiDataBack[0].DimensionsY * 0.5f) + changeShowDataBtnOffset[0]);

            // The flag is set only after layout is finished. The caption code below runs on every
            // call and always reads the final background size.
            isMultiShowDataCreate[0] = true;
        }
        //キャプション位置調整
        captionTitle.SetPositionY(multiDataBack[0].transform.position.y +
            (multiDataBack[0].DimensionsY * 0.5f) - multiCaptionTitleOffset);

        // The rank anchor is re-activated on every call, because the toggle hides it when
        // switching to the score boards.
        multiDataAnchor[0].SetActive(true);
    }

    /// <summary>
    /// マルチスコア表示
    /// </summary>
    void ShowMultiScoreData()
    {
        if (!isMultiShowDataCreate[1])
        {
            Vector3 offset = CalcManager.mVector3Zero;
            // Boards are stacked 146 units apart around the creation anchor. With four members the
            // start is 146 × 1.5 = 219, and boards land at 219, 73, −73 and −219, each switched to
            // show type 0 and scaled to 0.65.
            offset.y = 146.0f * ((SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f);
            Debug.Log("オフセット = " + offset.y);
            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                SingletonCustom<ScoreManager>.Instance.SetParent(i, multiDataCreateAnchor[1]);
                SingletonCustom<ScoreManager>.Instance.MoveSocreBoard(i, multiDataCreateAnchor[1].position + offset);
                SingletonCustom<ScoreManager>.Instance.ChangeShowType(i, 0);
                offset.y -= 146.0f;

                SingletonCustom<ScoreManager>.Instance.SetScal(i, 0.65f);
            }
            //マックスショットなら少し小さくして、見栄えよくする
            if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
            {
                // At the maximum shot count the whole anchor is scaled to 0.7, which also shrinks
                // the spacing between boards.
                multiDataCreateAnchor[1].localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }

            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum > 2)
            {
                //枠長さを調整
                //多い分だけ下に移動。ショットはスコアボードで大きさが異なるので個別対応
                if (SingletonCustom<MainGameManager>.Instance.ShotNum == GameDataParams.GetMaxShotNum())
                {
                    // At the maximum shot count the background grows by 40 per member beyond two.
                    // Otherwise it grows by 146 per extra member, so four members add 146 × 2 =
                    // 292. Exactly two members instead get LockColorReset on both boards.
                    multiDataBack[1].DimensionsY += 40f * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 2);
                }
                else
                {
                    multiDataBack[1].DimensionsY += 146f * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 2);
                }
            }
            else if(SingletonCustom<MainPlayerManager>.Instance.MemberNum == 2)
            {
                //ランクの色を戻す
                SingletonCustom<ScoreManager>.Instance.GetBoard(0).LockColorReset(0);
                SingletonCustom<ScoreManager>.Instance.GetBoard(1).LockColorReset(1);
            }
            
            //表示切り替えボタン位置調整
            changeShowDataBtn[1].SetPositionY(multiDataBack[1].transform.position.y -
                (multiDataBack[1].DimensionsY * 0.5f) + changeShowDataBtnOffset[1]);

            // As with the rank view, the button and background are set up once. The caption is
            // re-placed from this background on every call.
            isMultiShowDataCreate[1] = true;
        }

        //キャプション位置調整
        captionTitle.SetPositionY(multiDataBack[1].transform.position.y +
            (multiDataBack[1].DimensionsY * 0.5f) - multiCaptionTitleOffset);

        multiDataAnchor[1].SetActive(true);
    }

    /// <summary>
    /// 表示切り替え
    /// </summary>
    public void ClickChangeShowData()
    {
        // The toggle direction depends on which anchor is active. If the rank list is showing it
        // is hidden and the boards are shown; otherwise the boards are hidden and the ranks are
        // shown. Each Show method builds its view only on first use.
        if (IsActive() == false)
        {
            return;
        }

        if (multiDataAnchor[0].activeSelf)
        {
            multiDataAnchor[0].SetActive(false);
            ShowMultiScoreData();
        }
        else
        {
            multiDataAnchor[1].SetActive(false);
            ShowMultiRankData();
        }
    }

    /// <summary>
    /// ネットワーク対戦用
    /// </summary>
    void ShowNetwork()
    {
        //勝敗結果演出
        //引き分け
        if (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) ==
            SingletonCustom<ScoreManager>.Instance.GetTotalScore(1))
        {
            // The outcome compares players 0 and 1, testing equality first, and stores it under
            // the PlayerPrefs key: draw 2, win 0, loss 1. Each outcome also spawns its effect
            // under the network effect anchor and plays a matching sound.
            Instantiate(Resources.Load("Effect/Result/DrawEffect"),
                networkEffectAnchor.position, Quaternion.identity, networkEffectAnchor);
            SingletonCustom<AudioManager>.Instance.SePlay(
                AudioManager.SE_INDEX.DRAW, false, 0, 1, 1);
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 2);
        }
        //勝利
        else if (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) >=
            SingletonCustom<ScoreManager>.Instance.GetTotalScore(1))
        {
            Instantiate(Resources.Load("Effect/Result/WinEffect"),
                networkEffectAnchor.position, Quaternion.identity, networkEffectAnchor);
            SingletonCustom<AudioManager>.Instance.SePlay(
                AudioManager.SE_INDEX.WIN, false, 0, 1, 1);
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 0);
        }
        //敗北
        else
        {
            Instantiate(Resources.Load("Effect/Result/LoseEffect"),
                networkEffectAnchor.position, Quaternion.identity, networkEffectAnchor);
            SingletonCustom<AudioManager>.Instance.SePlay(
                AudioManager.SE_INDEX.LOSE, false, 0, 1, 1);
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 1);
        }

        //スコアボード設定
        for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
        {
            // All boards are moved under the network anchor first, so the positions and scales set
            // in the next loop apply beneath it.
            SingletonCustom<ScoreManager>.Instance.SetParent(i, netWorkScoreBoardAnchor);
        }

        Vector3 offset = CalcManager.mVector3Zero;
        UserDataFrame dataFrame;
        for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
        {
            // Each board is switched to show type 2 and placed at the anchor plus the running
            // offset. A user frame is spawned at the same point, then raised 142 local units.
            SingletonCustom<ScoreManager>.Instance.GetBoard(i).ChangeShowType(2);
            SingletonCustom<ScoreManager>.Instance.GetBoard(i).transform.position =
                netWorkScoreBoardAnchor.position + offset;

            //ユーザーデータ画面生成
            dataFrame =(Instantiate(Resources.Load("UI/Result/ResultUserDataFrame"),
                netWorkScoreBoardAnchor.position + offset, Quaternion.identity, netWorkScoreBoardAnchor) as GameObject).GetComponent<UserDataFrame>();
            //データをつける
            if (i == 0)
            {
                //自分
                dataFrame.SetData(
                    OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve1, 0] +
                    OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink] +
                    OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve2, 0],
                    SingletonCustom<NiftyNetwork>.Instance.myData.userName,
                    SingletonCustom<NiftyNetwork>.Instance.myData.kindPen);
            }
            else
            {
                //対戦相手
                dataFrame.SetData(
                    OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1, 0] +
                    OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink] +
                    OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2, 0],
                    SingletonCustom<NiftyNetwork>.Instance.rivalData.userName,
                    SingletonCustom<NiftyNetwork>.Instance.rivalData.kindPen);
            }
            // Member 0 is filled from the local player's data and every other index from the
            // rival's. The title text joins entries from AchiveList column 0 with an entry from
            // AchiveLinkList.
            dataFrame.transform.AddLocalPositionY(networkUserDataOffset);

            // The frame's color is chosen by member index, matching the board beside it.
            dataFrame.SetPlayerColor(i);

            // Each board-and-frame pair sits 327.4 units below the previous one, so with two
            // members the rival's pair is 327.4 below the local player's.
            offset.y -= 327.4f;

            // Boards use local scale 0.86 inside an anchor scaled to 1.15, an effective 0.86 ×
            // 1.15 ≈ 0.99 relative to the anchor's parent.
            SingletonCustom<ScoreManager>.Instance.GetBoard(i).transform.SetLocalScale(
                networkScoreBoardScale, networkScoreBoardScale, 1);
        }

        netWorkScoreBoardAnchor.SetLocalScale(
            1.15f, 1.15f, 1);

        //非アクティブ
        commonbtnAnchor.SetActive(false);

        // The shared button anchor is hidden before the network result object is activated, so
        // only the network layout's own controls remain.
        networkResultObj.SetActive(true);
    }

    #region Update
    private void Update()
    {
        // Lowers the click lockout every frame. It keeps going negative after expiry, which leaves
        // the buttons enabled.
        btnClickInterval -= Time.deltaTime;
    }
    #endregion

    public void ShowResultProduction ()
    {
    }

    private void StartOnlineResultNetwork()
    {
    }

    #region 画面ボタン

    // 「タイトル」ボタン
    public void ClickTitleButton()
    {
        // Every button handler uses the same two guards: it returns if another layer owns the
        // close callback, or if the click lockout has not yet run out.
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }

        // The scene change is requested before the click sound is played. The buttons are not
        // locked afterwards, so repeated clicks during the fade pass the same guards.
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    // 「リトライ」ボタン
    public void ClickRetryButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }

        // Restarts the main game scene with the same saved selections.
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false, 0);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    /// <summary>
    /// 通信戻るボタン
    /// </summary>
    public void ClickReturnButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }

        // Returns to the online battle scene after a network match.
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false, 0);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    /// <summary>
    /// 弓矢セレクトボタン
    /// </summary>
    public void ClickLaneSelectButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }

        // Moves the saved stage selection forward by one before opening stage select, so that
        // screen starts on the next stage.
        GameSaveData.SetSelectStageNo(GameSaveData.GetSelectStageNo() + 1, true);
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.STAGE_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    public void ClickBowSelectButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }

        // Opens the BALL_SELECT scene without changing any saved selection.
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.BALL_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    // 「戻る」ボタン
    public void ClickRtnButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }

        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    void ReturnScene()
    {
    }

    /// <summary>
    /// 「LINE」ボタン
    /// </summary>
    public void ClickLineButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }
        
        // Shares through PostShare with empty text arguments.
        PostShare.ToLINE(string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    /// <summary>
    /// 「ツイッター」ボタン
    /// </summary>
    public void ClickTwitterButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        if (btnClickInterval > 0)
        {
            return;
        }
        
        // Same as the other share handler, passing two empty strings.
        PostShare.ToTwitter(string.Empty, string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1, 1);
    }

    // delay後、メソッドを実行する
    public void DelayCallMethod(Action _method, float _waitTime)
    {
        // Each call starts its own coroutine, so several delays can run at once, as in ShowSingle.
        // They stop if the GameObject is deactivated.
        StartCoroutine(_ShowReview(_method, _waitTime));
    }

    // 待機後にメソッドを実行
    IEnumerator _ShowReview(Action _method, float _waitTime)
    {
        // WaitForSeconds uses scaled time, so a time scale of zero holds the action back. A null
        // action is skipped after the wait.
        yield return new WaitForSeconds(_waitTime);

        if (_method != null)
        {
            _method();
        }
    }

    #endregion

    /// <summary>
    /// Holds a zero-based rank, the player number taken from MemberOlder, and the total score. As a
    /// value type, its list entries are rebuilt whole rather than edited in place.
    /// </summary>
    public struct RankData
    {
        public int rank;
        public int playerNo;
        public int score;
        public RankData(int _rank, int _playerNo, int _score)
        {
            rank = _rank;
            playerNo = _playerNo;
            score = _score;
        }
    }
}
