/*
 * Builds a horizontal row of per-frame score cells plus a total-score cell for one player, sizes
 * and centres it, and keeps it updated as scores, fouls, turns and display modes change. Init must
 * run first. It creates scoreFrameList, picks the total cell through useTotalScoreFrameNo and
 * accumulates boardWidth, and every other method reads that state. When there are more frames than
 * showFrameNum, only a window of cells is visible between two masks, and UpdateFramePos slides
 * frameAnchor one cell at a time. Real-time mode adds a raised headline row, a user strip and foul
 * icons, and network mode adds a UserDataFrame. SetNowTurnBackColor pulses the cells' back colour
 * through iTween, which calls ChangeBackColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreBoard : MonoBehaviourExtension {
    [SerializeField] [Header("背景")]
    tk2dSlicedController back;
    [SerializeField] [Header("プレイヤー表記背景")]
    ScoreFrame[] playerBackFrame;
    [SerializeField] [Header("プレイヤー表記")]
    tk2dSpriteController[] playerNo;
    /// <summary>
    /// One cell per frame, created in Init; it stays null until Init has run.
    /// </summary>
    ScoreFrame[] scoreFrameList;
    public ScoreFrame[] ScoreFrameList { get { return scoreFrameList; } }
    [SerializeField] [Header("総合スコア")]
    ScoreFrame[] totalScoreList;
    /// <summary>
    /// Copied from the frame total in SetData; ChangeShowType writes it back into totalScoreList[0]
    /// when it switches total cells.
    /// </summary>
    int totalScoreNum;
    /// <summary>
    /// Index into totalScoreList used by TotalScoreFrame. It is 1 when there are three or more
    /// members outside a result screen, otherwise 0, and it also selects total text scale 1.25 for
    /// index 0 and 1 for index 1.
    /// </summary>
    int useTotalScoreFrameNo;
    [SerializeField] [Header("ボードアンカー")]
    Transform boardAnchor;
    [SerializeField] [Header("フレームアンカー")]
    Transform frameAnchor;
    /// <summary>
    /// Width of the visible row, including the total cell and any player label, summed in Init;
    /// used to centre boardAnchor and size userDataBack.
    /// </summary>
    float boardWidth;
    [SerializeField] [Header("マスク")]
    GameObject[] mask;
    int showFrameNum;
    /// <summary>
    /// Scroll offset set by UpdateFramePos, chosen so the current frame is second from the right of
    /// the visible window.
    /// </summary>
    int nowShowFrameNo;
    UserDataFrame userDataFrame;
    int frameNum;

    /// <summary>
    /// While true, Init leaves frame and total cells untinted; LockColorReset clears it and applies
    /// the player colour.
    /// </summary>
    [HideInInspector]public bool isLockColor;
    /// <summary>
    /// Distance from the outer edge of the first or last visible cell to the centre of a mask.
    /// </summary>
    float maskHalfWidth = 500f;
    /// <summary>
    /// Adjacent cells overlap by this much so their borders share one line; two 100-wide cells end
    /// up with centres 94 apart.
    /// </summary>
    float lineSize = 6f;

    [SerializeField] [Header("マスク")]
    GameObject[] maskTop;
    [SerializeField] [Header("ユーザー情報背景")]
    tk2dSlicedController userDataBack;
    [SerializeField] [Header("ユーザー名")]
    TextMesh userNameText;
    [SerializeField] [Header("ファール表示アンカー")]
    BoxCollider foulTexAnchor;
    [SerializeField] [Header("ファール表示リスト")]
    GameObject[] foulTexList;
    [SerializeField] [Header("接続切れ表示")]
    GameObject disConnectTex;
    /// <summary>
    /// Set only by SetDisConnectData; afterwards SetFoulData does nothing and ChangeShowType shows
    /// disconnect data instead of a foul count.
    /// </summary>
    bool isDisConnect;
    /// <summary>
    /// Duplicate cells raised 57.5 units, created only in real-time mode for player numbers below
    /// 2; the last entry is a copy of the total cell.
    /// </summary>
    List<GameObject> scoreFrameListHeadLine = new List<GameObject>();
    public bool IsDisConnect { get { return isDisConnect; } }
    float foulTexOffset = 5f;

    /// <summary>
    /// Must be called once before any other method. _frameNum is the cell count, _showFrameNum the
    /// number visible at once, and _result marks a result screen. When _showFrameNum is below
    /// _frameNum it must be at least 1, because the scroll branch indexes showFrameNum - 1.
    /// </summary>
    public void Init(int _frameNum, int _playerNo, int _showFrameNum, bool _result) {
        frameNum = _frameNum;
        if(frameNum == 8) {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        showFrameNum = _showFrameNum;
        if (SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 3 && !_result) {
            useTotalScoreFrameNo = 1;
        } else {
            useTotalScoreFrameNo = 0;
        }
        // The chosen total cell is activated here so that IsShowPlayerNo and the later layout work
        // on visible objects.
        TotalScoreFrame.gameObject.SetActive(true);
        scoreFrameList = new ScoreFrame[frameNum];
        Vector2 pos = Vector2.zero;
        for (int i = 0; i < scoreFrameList.Length; i++) {
            // Each cell is loaded from Resources under frameAnchor. From the second cell on, the
            // centre advances by half the previous width plus half the current width minus
            // lineSize. With widths 100 then 120 the second centre sits at 50 - 6 + 60 = 104.
            scoreFrameList[i] = (Instantiate(Resources.Load("UI/ScoreBoard/ScoreFrame"), frameAnchor.position, Quaternion.identity, frameAnchor) as GameObject).GetComponent<ScoreFrame>();
            scoreFrameList[i].Init(i);
            if (i != 0) {
                pos.x += scoreFrameList[i - 1].FrameSize.x * 0.5f - lineSize;
                pos.x += scoreFrameList[i].FrameSize.x * 0.5f;
            }
            scoreFrameList[i].transform.SetLocalPosition(pos.x, pos.y, 0);
            // Cells get the player tint only with two or more members and no colour lock.
            if (!isLockColor && SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2) {
                scoreFrameList[i].SetPlayerColor(_playerNo);
            }
        }
        // The headline row copies every cell 57.5 units higher, taking its z from maskTop[0]. A
        // copy of the total cell is added last and positioned after the layout is known.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME) && _playerNo < 2) {
            ScoreFrame scoreFrame = null;
            for (int i = 0; i < scoreFrameList.Length; i++) {
                scoreFrame = (Instantiate(Resources.Load("UI/ScoreBoard/ScoreFrame"), frameAnchor.position, Quaternion.identity, frameAnchor) as GameObject).GetComponent<ScoreFrame>();
                scoreFrame.Init(i);
                scoreFrame.transform.SetLocalPosition(scoreFrameList[i].transform.localPosition.x, scoreFrameList[i].transform.localPosition.y + 57.5f, maskTop[0].transform.localPosition.z);
                scoreFrameListHeadLine.Add(scoreFrame.gameObject);
            }
            scoreFrameListHeadLine.Add(Instantiate(TotalScoreFrame.gameObject, TotalScoreFrame.transform.position, Quaternion.identity, TotalScoreFrame.transform.parent));
        }
        // Player-number sprites. Index 1 switches to a network texture when the player is not
        // local outside real-time mode, or when the player count is 1. Otherwise it replaces "0"
        // in its texture name with the player number. Index 0 substitutes "5", "4" or the player
        // number by the same kind of checks.
        if(SingletonCustom<MainPlayerManager>.Instance.MemberNum >= 2) {
            for (int i = 0; i < playerNo.Length; i++) {
                if (i == 1) {
                    if (!SingletonCustom<MainPlayerManager>.Instance.IsPlayer(_playerNo) && !GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)|| GameSaveData.GetPlayerNum(false)==1) {
                        playerNo[i].TextureName = "tex_player_network_" + _playerNo;
                        if (_playerNo == 1) {
                            playerNo[i].Color = new Color(199f / 255f, 64f / 255f, 1f);
                        }
                        if (frameNum == 8) {
                            playerNo[i].transform.localPosition += new Vector3(32, 0, 0);
                        }
                    } else {
                        playerNo[i].TextureName = playerNo[i].TextureName.Replace("0", _playerNo.ToString());
                    }
                } else {
                    if(GameSaveData.GetPlayerNum(false)== 1 && _playerNo == 0) {
                        playerNo[i].TextureName = playerNo[i].TextureName.Replace("0", "5");
                    } else {
                        if (!SingletonCustom<MainPlayerManager>.Instance.IsPlayer(_playerNo) && !GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)) {
                            playerNo[i].TextureName = playerNo[i].TextureName.Replace("0", "4");
                        } else {
                            playerNo[i].TextureName = playerNo[i].TextureName.Replace("0", _playerNo.ToString());
                        }
                    }
                }
            }
            // The real-time label uses playerBackFrame[2]; other modes use [0]. Its activation is
            // what makes IsShowPlayerNo return true below.
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)) {
                playerBackFrame[2].gameObject.SetActive(true);
            } else {
                playerBackFrame[0].gameObject.SetActive(true);
            }
        }
        // All cells fit. The width is the distance between the first and last centres plus half of
        // each end cell, and the total cell is appended with a lineSize overlap. For ten 100-wide
        // cells and a 150-wide total: 846 + 100 + 144 = 1090.
        if (frameNum <= showFrameNum) {
            boardWidth = scoreFrameList[scoreFrameList.Length - 1].transform.localPosition.x - scoreFrameList[0].transform.localPosition.x;
            boardWidth += (scoreFrameList[0].FrameSize.x + scoreFrameList[scoreFrameList.Length - 1].FrameSize.x)*0.5f;
            TotalScoreFrame.transform.SetLocalPositionX(scoreFrameList[scoreFrameList.Length - 1].transform.localPosition.x + scoreFrameList[scoreFrameList.Length - 1].FrameSize.x * 0.5f + TotalScoreFrame.FrameSize.x * 0.5f - lineSize);
            TotalScoreFrame.transform.SetLocalPositionY(scoreFrameList[scoreFrameList.Length - 1].transform.localPosition.y);
            boardWidth += TotalScoreFrame.FrameSize.x - lineSize;
            // boardAnchor starts at half the first cell's width, grows by any label width, and
            // then moves left by half of boardWidth.
            boardAnchor.SetLocalPositionX(scoreFrameList[0].FrameSize.x * 0.5f);
            if (IsShowPlayerNo()) {
                // The label goes left of the first cell, overlapping it by lineSize, and its width
                // counts toward boardWidth.
                playerBackFrame[0].transform.SetLocalPositionX(-scoreFrameList[0].FrameSize.x * 0.5f - playerBackFrame[0].FrameSize.x * 0.5f + lineSize);
                playerBackFrame[0].SetPlayerColor(_playerNo);
                boardAnchor.AddLocalPositionX(playerBackFrame[0].FrameSize.x-lineSize);
                boardWidth += playerBackFrame[0].FrameSize.x - lineSize;
                if (!isLockColor) {
                    for (int i = 0; i < totalScoreList.Length; i++) {
                        totalScoreList[i].SetPlayerColor(_playerNo);
                    }
                }
            }
            boardAnchor.AddLocalPositionX(-boardWidth * 0.5f);
            Debug.Log("通常表示");
        } else {
            // Scrolling case: only the first showFrameNum cells are measured, and the total cell
            // follows the last visible cell. Unlike the full case, its y is left unchanged.
            boardWidth = scoreFrameList[showFrameNum - 1].transform.localPosition.x - scoreFrameList[0].transform.localPosition.x;
            boardWidth += (scoreFrameList[0].FrameSize.x + scoreFrameList[showFrameNum - 1].FrameSize.x) * 0.5f;
            TotalScoreFrame.transform.SetLocalPositionX(scoreFrameList[showFrameNum - 1].transform.localPosition.x + scoreFrameList[showFrameNum - 1].FrameSize.x * 0.5f + TotalScoreFrame.FrameSize.x * 0.5f - lineSize);
            boardWidth += TotalScoreFrame.FrameSize.x - lineSize;
            boardAnchor.SetLocalPositionX(scoreFrameList[0].FrameSize.x * 0.5f);
            if (IsShowPlayerNo()) {
                playerBackFrame[0].transform.SetLocalPositionX(-scoreFrameList[0].FrameSize.x * 0.5f - playerBackFrame[0].FrameSize.x * 0.5f + lineSize);
                playerBackFrame[0].SetPlayerColor(_playerNo);
                boardAnchor.AddLocalPositionX(playerBackFrame[0].FrameSize.x-lineSize);
                boardWidth += playerBackFrame[0].FrameSize.x - lineSize;
                if (!isLockColor) {
                    for (int i = 0; i < totalScoreList.Length; i++) {
                        totalScoreList[i].SetPlayerColor(_playerNo);
                    }
                }
            }
            boardAnchor.AddLocalPositionX(-boardWidth * 0.5f);
            Debug.Log("マスク座標設定");
            // Both masks are shown. mask[0] goes left of the first cell and mask[1] right of the
            // last visible cell, so the array needs at least two entries, and maskTop does too.
            for (int i = 0; i < mask.Length; i++) {
                mask[i].SetActive(true);
            }
            mask[0].transform.SetLocalPositionX(scoreFrameList[0].transform.localPosition.x - scoreFrameList[0].FrameSize.x * 0.5f - maskHalfWidth);
            mask[1].transform.SetLocalPositionX(scoreFrameList[showFrameNum - 1].transform.localPosition.x + scoreFrameList[showFrameNum - 1].FrameSize.x * 0.5f + maskHalfWidth);
            if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)&&_playerNo<2) {
                for (int i = 0; i < maskTop.Length; i++) {
                    maskTop[i].SetActive(true);
                }
                maskTop[0].transform.SetLocalPositionX(scoreFrameList[0].transform.localPosition.x - scoreFrameList[0].FrameSize.x * 0.5f - maskHalfWidth);
                maskTop[1].transform.SetLocalPositionX(scoreFrameList[showFrameNum - 1].transform.localPosition.x + scoreFrameList[showFrameNum - 1].FrameSize.x * 0.5f + maskHalfWidth);
            }
            Debug.Log("スクロール表示");
        }
        // Label 1 takes label 0's place so ChangeShowType can swap them in position.
        if(playerBackFrame.Length >= 2) {
            playerBackFrame[1].transform.position = playerBackFrame[0].transform.position;
        }
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)) {
            userDataBack.gameObject.SetActive(true);
            // The user strip starts right of the label and spans the rest of boardWidth, tinted
            // with the player colour from the total cell.
            userDataBack.transform.SetLocalPositionX(playerBackFrame[2].FrameSize.x * 0.5f - lineSize * 0.5f);
            userDataBack.DimensionsX = boardWidth - playerBackFrame[2].FrameSize.x - lineSize;
            userDataBack.Color = TotalScoreFrame.GetPlayerColor(_playerNo);
            userNameText.text = Scene_RoomMatch.playerDataList[_playerNo].name;
            foulTexAnchor.transform.SetPositionX(TotalScoreFrame.transform.position.x);
            if (useTotalScoreFrameNo == 0) {
                // The larger total cell (index 0) gets a 1.3-scaled foul anchor.
                foulTexAnchor.transform.SetLocalScale(1.3f, 1.3f, 1f);
            }
            // The name is centred between the strip's left edge (-DimensionsX / 2) and the foul
            // box's scaled left edge. With a box edge at 300 and a strip of 800, that gives (300 +
            // -400) / 2 = -50.
            userNameText.transform.SetLocalPositionX(foulTexAnchor.transform.localPosition.x - foulTexAnchor.size.x * foulTexAnchor.transform.localScale.x * 0.5f - ((foulTexAnchor.transform.localPosition.x - foulTexAnchor.size.x * foulTexAnchor.transform.localScale.x * 0.5f) - -userDataBack.DimensionsX * 0.5f) * 0.5f);
            playerBackFrame[2].transform.SetLocalPositionX(playerBackFrame[0].transform.localPosition.x);
            playerBackFrame[2].SetPlayerColor(_playerNo);
            if (scoreFrameListHeadLine.Count > 0) {
                // The headline total copy sits over the real total cell, 57.5 higher at z 15.
                scoreFrameListHeadLine[scoreFrameListHeadLine.Count - 1].transform.localPosition = TotalScoreFrame.transform.localPosition;
                scoreFrameListHeadLine[scoreFrameListHeadLine.Count - 1].transform.AddLocalPositionY(57.5f);
                scoreFrameListHeadLine[scoreFrameListHeadLine.Count - 1].transform.SetLocalPositionZ(15f);
            }
        } else if(GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK)) {
            // Network mode adds a UserDataFrame built from NiftyNetwork's myData for player 0 and
            // rivalData otherwise. The title joins two AchiveList entries around an AchiveLinkList
            // entry.
            userDataFrame = (Instantiate(Resources.Load("UI/ScoreBoard/UserDataFrame"), transform.position, Quaternion.identity, transform) as GameObject).GetComponent<UserDataFrame>();
            userDataFrame.transform.SetLocalPositionZ(-10f);
            if (_playerNo == 0) {
                userDataFrame.SetData(OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve1, 0] + OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink] + OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve2, 0], SingletonCustom<NiftyNetwork>.Instance.myData.userName, SingletonCustom<NiftyNetwork>.Instance.myData.kindPen);
            } else {
                userDataFrame.SetData(OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1, 0] + OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink] + OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2, 0], SingletonCustom<NiftyNetwork>.Instance.rivalData.userName, SingletonCustom<NiftyNetwork>.Instance.rivalData.kindPen);
            }
            userDataFrame.SetPlayerColor(_playerNo);
            // The frame is placed left of the first cell, then it and boardAnchor shift by the
            // half-width difference between it and the label. boardWidth drops one label width,
            // and the board moves to x -75.
            userDataFrame.transform.SetLocalPositionX(boardAnchor.localPosition.x - scoreFrameList[0].FrameSize.x * 0.5f + lineSize - userDataFrame.FrameSize.x * 0.5f + 2f);
            userDataFrame.transform.AddLocalPositionX((userDataFrame.FrameSize.x * 0.5f - playerBackFrame[0].FrameSize.x * 0.5f));
            boardAnchor.AddLocalPositionX((userDataFrame.FrameSize.x * 0.5f - playerBackFrame[0].FrameSize.x * 0.5f));
            boardWidth -= playerBackFrame[0].FrameSize.x - lineSize;
            transform.SetLocalPositionX(-75f);
        }
    }
    

    /// <summary>
    /// Scrolls so that frame _frameNo is second from the right of the window. It returns early when
    /// everything fits, when the frame is already there, or when the offset is 0 or less. Each
    /// accepted call moves frameAnchor by one step, the first cell's width minus lineSize, however
    /// far _frameNo jumped, so frames are expected to advance one at a time.
    /// </summary>
    public void UpdateFramePos(int _frameNo) {
        if (scoreFrameList.Length <= showFrameNum) {
            return;
        }
        if (_frameNo == nowShowFrameNo + (showFrameNum - 2)) {
            return;
        }
        // nowShowFrameNo is stored before the <= 0 check, so early frames still record a
        // non-positive offset.
        nowShowFrameNo = _frameNo - (showFrameNum - 2);
        if(nowShowFrameNo <= 0) {
            return;
        }
        // Scrolling stops once _frameNo reaches Length - 2. With 10 frames and 6 shown, frames 5
        // to 8 each shift one step, offsets 4..9 are then visible, and frame 9 does not shift.
        if(nowShowFrameNo + (showFrameNum - 2) <= scoreFrameList.Length-2){
            frameAnchor.AddLocalPositionX(-(scoreFrameList[0].FrameSize.x - lineSize));
            if(nowShowFrameNo + (showFrameNum - 2) == scoreFrameList.Length - 2) {
                // On the final step the last cell may be wider than the first. The total cell,
                // right masks, strip and headline total move by the difference, and boardAnchor
                // recentres by half of it.
                float offsetSize = scoreFrameList[scoreFrameList.Length - 1].FrameSize.x - scoreFrameList[0].FrameSize.x;
                TotalScoreFrame.transform.AddLocalPositionX(offsetSize);
                mask[1].transform.AddLocalPositionX(offsetSize);
                boardAnchor.AddLocalPositionX(-offsetSize * 0.5f);
                if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)) {
                    maskTop[1].transform.AddLocalPositionX(offsetSize);
                    userDataBack.DimensionsX += offsetSize;
                    foulTexAnchor.transform.SetPositionX(TotalScoreFrame.transform.position.x);
                    userNameText.transform.SetLocalPositionX(foulTexAnchor.transform.localPosition.x - foulTexAnchor.size.x * foulTexAnchor.transform.localScale.x * 0.5f - ((foulTexAnchor.transform.localPosition.x - foulTexAnchor.size.x * foulTexAnchor.transform.localScale.x * 0.5f) - -userDataBack.DimensionsX * 0.5f) * 0.5f);
                    if (scoreFrameListHeadLine.Count > 0) {
                        scoreFrameListHeadLine[scoreFrameListHeadLine.Count - 1].transform.AddLocalPositionX(offsetSize);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only while locked and only once, tinting every total and frame cell with _playerNo.
    /// </summary>
    public void LockColorReset(int _playerNo) {
        if (!isLockColor) {
            return;
        }
        isLockColor = false;
        for (int i = 0; i < totalScoreList.Length; i++) {
            totalScoreList[i].SetPlayerColor(_playerNo);
        }
        for (int i = 0; i < scoreFrameList.Length; i++) {
            scoreFrameList[i].SetPlayerColor(_playerNo);
        }
    }

    /// <summary>
    /// Walks every cell not yet complete and passes it the matching entry of _data.frameList, which
    /// must have at least as many entries as there are cells. Each cell that becomes complete here
    /// updates totalScoreNum and the total cell, so the last one in order wins.
    /// </summary>
    public void SetData(ScoreManager.ScoreData _data,int _frameNo, bool _result = false) {
        for (int i = 0; i < scoreFrameList.Length; i++) {
            if (!scoreFrameList[i].IsCompSetting) {
                scoreFrameList[i].SetScore(_data.frameList[i]);
                if (scoreFrameList[i].IsCompSetting) {
                    totalScoreNum = _data.frameList[i].GetTotalScore();
                    TotalScoreFrame.SetTotalScore(_data.frameList[i].GetTotalScore(), useTotalScoreFrameNo == 0 ? 1.25f : 1f);
                }
            }
        }
        // A result screen shows the foul count on the total cell; otherwise it drives the foul
        // icons.
        if (_result) {
            TotalScoreFrame.SetFoulData(_data.GetFoulCnt());
        } else {
            SetFoulData(_data.GetFoulCnt());
        }
    }

    /// <summary>
    /// Valid only after Init has set useTotalScoreFrameNo.
    /// </summary>
    public ScoreFrame TotalScoreFrame { get { return totalScoreList[useTotalScoreFrameNo]; } }

    public int GetTotalScore() {
        return totalScoreNum;
    }

    public float GetBoardWidth() {
        return boardWidth;
    }

    /// <summary>
    /// True when any label background is active. Init relies on this to decide whether label width
    /// is added.
    /// </summary>
    public bool IsShowPlayerNo() {
        if (playerBackFrame.Length > 0) {
            for(int i=0;i< playerBackFrame.Length; i++) {
                if(playerBackFrame[i].gameObject.activeSelf) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Type 0 swaps label 0 for label 1, type 1 moves label 1 above the row, and type 2 hides label
    /// 0 and the UserDataFrame. Type 2 therefore needs the network-mode frame that Init creates.
    /// </summary>
    public void ChangeShowType(int _type) {
        if (_type == 0) {
            playerBackFrame[0].gameObject.SetActive(false);
            playerBackFrame[1].gameObject.SetActive(true);
            // boardAnchor shifts by half the width difference between the two labels, keeping the
            // row centred.
            boardAnchor.AddLocalPositionX((playerBackFrame[1].FrameSize.x - playerBackFrame[0].FrameSize.x) * 0.5f);
            // When index 1 was the total cell, index 0 takes its place with its left edge aligned,
            // receives the stored total at scale 1.25, and boardAnchor compensates for the extra
            // width.
            if (!totalScoreList[0].gameObject.activeSelf) {
                totalScoreList[1].gameObject.SetActive(false);
                totalScoreList[0].transform.localPosition = totalScoreList[1].transform.localPosition;
                totalScoreList[0].transform.AddLocalPositionX((totalScoreList[0].FrameSize.x - totalScoreList[1].FrameSize.x) * 0.5f);
                totalScoreList[0].SetTotalScore(totalScoreNum, 1.25f);
                totalScoreList[0].gameObject.SetActive(true);
                boardAnchor.AddLocalPositionX(-(totalScoreList[0].FrameSize.x - totalScoreList[1].FrameSize.x) * 0.5f);
            }
            // If masks were up, all cells are now shown and boardAnchor moves right by half of the
            // hidden cells' steps. For 10 frames, 6 shown and 100-wide cells that is 94 * 4 * 0.5
            // = 188. frameAnchor itself is not moved back.
            if (mask.Length > 0 && mask[0].gameObject.activeSelf) {
                for (int i = 0; i < mask.Length; i++) {
                    mask[i].SetActive(false);
                }
                if (IsShowPlayerNo()) {
                    playerBackFrame[1].transform.SetPositionX(scoreFrameList[0].transform.position.x);
                    playerBackFrame[1].transform.AddLocalPositionX(-scoreFrameList[0].FrameSize.x * 0.5f - playerBackFrame[0].FrameSize.x * 0.5f + lineSize);
                }
                boardAnchor.AddLocalPositionX((scoreFrameList[0].FrameSize.x - lineSize) * (frameNum - showFrameNum) * 0.5f);
            }
        } else if(_type == 1) {
            playerBackFrame[0].gameObject.SetActive(false);
            // The label's width leaves the row, so the board shifts left by half of it and down by
            // half of label 1's height, and label 1 goes 20 units above the row.
            boardAnchor.AddLocalPositionX(-(playerBackFrame[0].FrameSize.x * 0.5f));
            boardAnchor.AddLocalPositionY(-(playerBackFrame[1].FrameSize.y * 0.5f));
            boardWidth -= playerBackFrame[0].FrameSize.x - lineSize;
            playerBackFrame[1].gameObject.SetActive(true);
            playerBackFrame[1].transform.SetLocalPositionX(-scoreFrameList[0].FrameSize.x * 0.5f + boardWidth * 0.5f - lineSize + 60f);
            playerBackFrame[1].transform.SetLocalPositionY(scoreFrameList[0].FrameSize.y * 0.5f + playerBackFrame[1].FrameSize.y * 0.5f + 20f);
            if (!totalScoreList[0].gameObject.activeSelf) {
                totalScoreList[1].gameObject.SetActive(false);
                totalScoreList[0].transform.localPosition = totalScoreList[1].transform.localPosition;
                totalScoreList[0].transform.AddLocalPositionX((totalScoreList[0].FrameSize.x - totalScoreList[1].FrameSize.x) * 0.5f);
                totalScoreList[0].SetTotalScore(totalScoreNum, 1.25f);
                totalScoreList[0].gameObject.SetActive(true);
                boardAnchor.AddLocalPositionX(-(totalScoreList[0].FrameSize.x - totalScoreList[1].FrameSize.x) * 0.5f);
            }
            if (mask.Length > 0 && mask[0].gameObject.activeSelf) {
                for (int i = 0; i < mask.Length; i++) {
                    mask[i].SetActive(false);
                }
                if (IsShowPlayerNo()) {
                    playerBackFrame[1].transform.SetPositionX(scoreFrameList[0].transform.position.x);
                    playerBackFrame[1].transform.AddLocalPositionX(-scoreFrameList[0].FrameSize.x * 0.5f - playerBackFrame[0].FrameSize.x * 0.5f + lineSize);
                }
                boardAnchor.AddLocalPositionX((scoreFrameList[0].FrameSize.x - lineSize) * (frameNum - showFrameNum) * 0.5f);
            }
        } else if(_type == 2){
            playerBackFrame[0].gameObject.SetActive(false);
            userDataFrame.gameObject.SetActive(false);
            boardAnchor.SetLocalPositionX(scoreFrameList[0].FrameSize.x * 0.5f - boardWidth * 0.5f);
        }

        // Real-time extras are hidden, and the total cell takes over the foul display.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME)) {
            for(int i = 0; i < maskTop.Length; i++) {
                maskTop[i].SetActive(false);
            }
            playerBackFrame[2].gameObject.SetActive(false);
            userDataBack.gameObject.SetActive(false);
            for (int i = 0; i < scoreFrameListHeadLine.Count; i++) {
                scoreFrameListHeadLine[i].SetActive(false);
            }
            if (isDisConnect) {
                TotalScoreFrame.SetDisConnectData();
            } else {
                // Counts the leading active foul icons. With three icons and the first two active
                // it sets 2, with all active it sets the length, and with none active it sets
                // nothing.
                for (int i = 0; i < foulTexList.Length; i++) {
                    if (!foulTexList[i].activeSelf) {
                        if (i != 0) {
                            TotalScoreFrame.SetFoulData(i);
                        }
                        break;
                    }
                    if (i == foulTexList.Length - 1) {
                        TotalScoreFrame.SetFoulData(i + 1);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the first _foulCnt icons. When both the first and the last icon are active, which
    /// happens only when every icon is shown, the total text switches to FoulColor.
    /// </summary>
    public void SetFoulData(int _foulCnt) {
        if (isDisConnect) {
            return;
        }
        for(int i = 0; i < foulTexList.Length; i++) {
            foulTexList[i].SetActive(i < _foulCnt);
        }
        if (foulTexList.Length > 0 && foulTexList[0].activeSelf && foulTexList[foulTexList.Length - 1].activeSelf) {
            TotalScoreFrame.SetTextColor(TotalScoreFrame.FoulColor);
        }
    }

    /// <summary>
    /// One-way switch: there is no code path that clears isDisConnect, and the foul icons are
    /// hidden for good.
    /// </summary>
    public void SetDisConnectData() {
        isDisConnect = true;
        disConnectTex.SetActive(true);
        for (int i = 0; i < foulTexList.Length; i++) {
            foulTexList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Any running tween on this object is stopped first so pulses never stack. The current turn
    /// ping-pongs a value from 200 to 50 every second into ChangeBackColor; otherwise all cells
    /// return to white.
    /// </summary>
    public void SetNowTurnBackColor(bool _isNowTurn) {
        iTween.Stop(gameObject);
        if (_isNowTurn) {
            iTween.ValueTo(gameObject, iTween.Hash("looptype", iTween.LoopType.pingPong, "from", 200f, "to", 50f, "time", 1f, "onupdate", "ChangeBackColor", "onupdatetarget", gameObject));
        } else {
            for(int i = 0; i < ScoreFrameList.Length; i++) {
                ScoreFrameList[i].SetBackColor(Color.white);
            }
        }
        if (!_isNowTurn) {
            TotalScoreFrame.SetBackColor(Color.white);
        }
    }

    /// <summary>
    /// Called by name through iTween's onupdate. The tween value, which stays between 50 and 200,
    /// becomes the blue channel, so lower values give a stronger yellow.
    /// </summary>
    private void ChangeBackColor(float _value) {
        for (int i = 0; i < ScoreFrameList.Length; i++) {
            ScoreFrameList[i].SetBackColor(new Color32(255, 255, (byte)_value, 255));
        }
        TotalScoreFrame.SetBackColor(new Color32(255, 255, (byte)_value, 255));
    }

    /// <summary>
    /// Whites every cell, then stops the pulse that SetNowTurnBackColor started.
    /// </summary>
    public void ResetBackColor() {
        for (int i = 0; i < ScoreFrameList.Length; i++) {
            ScoreFrameList[i].SetBackColor(Color.white);
        }
        TotalScoreFrame.SetBackColor(Color.white);
        iTween.Stop(gameObject);
    }
}
